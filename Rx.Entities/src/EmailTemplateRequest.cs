/*
 * A company email template's name, body in Data and active flag, with the identifier of the
 * requesting user.
 */
using System;

namespace Rx.Entities
{
    public class EmailTemplateRequest
    {
        public Guid CompanyEmailTempID { get; set; }

        public Guid CompanyID { get; set; }

        public string TemplateName { get; set; }

        public string Data { get; set; }

        public bool IsActive { get; set; }

        public Guid UserID { get; set; }
    }
}
