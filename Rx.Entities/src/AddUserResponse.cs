/*
 * The result of adding a user; it starts unsuccessful with an empty message until set.
 */
using System;

namespace Rx.Entities
{
    public class AddUserResponse : StatusEntity
    {
        public Guid UserID { get; set; }

        public string EmailID { get; set; }

        public string EmailTempKey { get; set; }

        public AddUserResponse() : base(false, "") { }
    }
}
