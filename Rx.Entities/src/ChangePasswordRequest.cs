/*
 * Carries a user id with the old and new password.
 */
using System;

namespace Rx.Entities
{
    public class ChangePasswordRequest
    {
        public Guid UserID { get; set; }

        public string OldPassword { get; set; }

        public string NewPassword { get; set; }
    }
}
