/*
 * Input for creating a user: name, e-mail, password, mobile number and a company id.
 */
using System;

namespace Rx.Entities
{
    public class AddUserRequest
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string EmailID { get; set; }

        public string Password { get; set; }

        public string MobileNumber { get; set; }

        public Guid CompanyId { get; set; }
    }
}
