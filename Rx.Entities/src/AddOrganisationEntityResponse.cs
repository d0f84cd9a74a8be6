/*
 * Response shape for adding an organisation, extending StatusEntity with the new user's and
 * company's identifiers, email, email template key and company image.
 */
using System;

namespace Rx.Entities
{
    public class AddOrganisationEntityResponse : StatusEntity
    {
        public Guid UserID { get; set; }

        public string EmailID { get; set; }

        public string EmailTempKey { get; set; }

        public Guid CompanyId { get; set; }

        public string CompanyImage { get; set; }

        public AddOrganisationEntityResponse() : base(false, "") { }
    }
}
