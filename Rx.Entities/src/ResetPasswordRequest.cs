/*
 * An e-mail, a new password and an e-mail temp key, all as text.
 */
namespace Rx.Entities
{
    public class ResetPasswordRequest
    {
        public string EmailID { get; set; }

        public string NewPassword { get; set; }

        public string EmailTempKey { get; set; }
    }
}
