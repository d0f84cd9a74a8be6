/*
 * Declares a public class whose only member is an empty parameterless constructor, so creating one
 * sets no state.
 */
using Microsoft.Extensions.Configuration;
using Rx.API.Logging;
using Rx.Entities;
using SendGrid;
using SendGrid.Helpers.Mail;
using System.Net.Mail;
using System.Net.Mime;

namespace Rx.API.Helper
{
    public class SendEmail
    {
       

        public SendEmail()
        {
           

        }
    }
}
