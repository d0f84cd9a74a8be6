/*
 * A user's profile: id, names, e-mail, mobile number, gender, profile image name, and a birth date
 * that may be null.
 */
using System;

namespace Rx.Entities
{
    public class UserEntity
    {
        public Guid Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string EmailID { get; set; }

        public string MobileNumber { get; set; }

        public string Gender { get; set; }

        public DateTime? DOB { get; set; }

        public string ProfileImage { get; set; }
    }
}
