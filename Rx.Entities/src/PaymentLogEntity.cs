/*
 * Log record of one payment attempt: status, paid flag, failure and seller messages, amount,
 * currency, refund state, receipt and outcome details, linked to a receiver and a user.
 */
using System;

namespace Rx.Entities
{
    public class PaymentLogEntity
    {
        public Guid PaymentLogID { get; set; }

        public string RefID { get; set; }

        public Guid ReceiverID { get; set; }

        public string Status { get; set; }

        public bool Paid { get; set; }

        public string FailureMessage { get; set; }

        /// <summary>
        /// Renaming these snake_case properties changes the member names seen by any serializer or
        /// name-based mapping.
        /// </summary>
        public string seller_message { get; set; }

        public string Currency { get; set; }

        public decimal Amount { get; set; }

        /// <summary>
        /// Refunded is a string, not a bool.
        /// </summary>
        public string Refunded { get; set; }

        public Guid UserId { get; set; }

        public string ReceiptNumber { get; set; }

        public string outcome_network_status { get; set; }

        public string outcome_risk_level { get; set; }

        public string outcome_type { get; set; }
    }
}
