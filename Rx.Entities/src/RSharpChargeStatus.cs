/*
 * Charge result with status, paid flag, messages, amount, currency, id, receipt number and outcome
 * fields, largely parallel to PaymentLogEntity's payment fields under PascalCase names.
 */
namespace Rx.Entities
{
    public class RSharpChargeStatus
    {
		public string Status { get; set; }

		public bool Paid { get; set; } // true or false

		public string FailureMessage { get; set; }

		public string SellerMessage { get; set; }

		public string Currency { get; set; } // currency

		public decimal Amount { get; set; } // amount

		public string Id { get; set; }

		public string ReceiptNumber { get; set; } // payment receipt number

		public string NetworkStatus { get; set; }

		public string RiskLevel { get; set; }

		public string Type { get; set; }
    }
}
