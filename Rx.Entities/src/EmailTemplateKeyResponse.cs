/*
 * One email template key: its integer identifier, its value and an active flag.
 */
namespace Rx.Entities
{
    public class EmailTemplateKeyResponse
    {
        public int EmailTempKeyID { get; set; }

        public string EmailTempKeyValue { get; set; }

        public bool IsActive { get; set; }
    }
}
