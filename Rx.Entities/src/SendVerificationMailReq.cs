/*
 * Everything needed to send a verification e-mail in one object: the recipient, the sender address
 * and password, the subject, the SMTP host and port, a template path, a display name and a link.
 */
using System;

namespace Rx.Entities
{
    public class SendVerificationMailReq
    {
        public Guid UserID { get; set; }

        public string ToEmailID { get; set; }

        public string FromMail { get; set; }

        public string Subject { get; set; }

        public string MailPwd { get; set; }

        public string SmtpHost { get; set; }

        public int SmtpPort { get; set; }

        public string MailTempPath { get; set; }

        public string DisplayNameForVerify { get; set; }

        public string VerifyMailLink { get; set; }
    }
}
