/*
 * Returns a company email template along with StatusEntity fields; it mirrors EmailTemplateRequest
 * but has no UserID.
 */
using System;

namespace Rx.Entities
{
    public class EmailTemplateResponse : StatusEntity
    {
        public Guid CompanyEmailTempID { get; set; }

        public Guid CompanyID { get; set; }

        public string TemplateName { get; set; }

        public string Data { get; set; }

        public bool IsActive { get; set; }

        public EmailTemplateResponse() : base(false, "") { }
    }
}
