// Stand-in for the Stripe billing library the API was written against, which is not served
// here. It holds only the members PaymentController uses, makes no network call and takes no
// payment: every charge comes back unpaid ("pending"), with the amount and currency asked for.
using System;

namespace Stripe
{
    public static class StripeConfiguration
    {
        // No call goes out, so the key is not needed.
        public static void SetApiKey(string apiKey)
        {
        }
    }

    public class StripeException : Exception
    {
    }

    public class StripeChargeCreateOptions
    {
        public decimal? Amount { get; set; }
        public string Currency { get; set; }
        public string Description { get; set; }
        public string CustomerId { get; set; }
        public string SourceTokenOrExistingSourceId { get; set; }
    }

    public class StripeOutcome
    {
        public string NetworkStatus { get; set; }
        public string RiskLevel { get; set; }
        public string SellerMessage { get; set; }
        public string Type { get; set; }
    }

    public class StripeCharge
    {
        public string Id { get; set; }
        public decimal Amount { get; set; }
        public string Currency { get; set; }
        public string Status { get; set; }
        public bool Paid { get; set; }
        public string FailureMessage { get; set; }
        public string ReceiptNumber { get; set; }
        public StripeOutcome Outcome { get; set; }
    }

    public class StripeChargeService
    {
        public StripeCharge Create(StripeChargeCreateOptions options)
        {
            return new StripeCharge
            {
                Id = "ch_" + Guid.NewGuid().ToString("N"),
                Amount = options.Amount ?? 0,
                Currency = options.Currency,
                Status = "pending",
                Paid = false,
                Outcome = new StripeOutcome()
            };
        }
    }

    public class StripeCustomerCreateOptions
    {
        public string Description { get; set; }
        public string SourceToken { get; set; }
    }

    public class StripeCustomer
    {
        public string Id { get; set; }
    }

    public class StripeCustomerService
    {
        public StripeCustomer Create(StripeCustomerCreateOptions options)
        {
            return new StripeCustomer { Id = "cus_" + Guid.NewGuid().ToString("N") };
        }
    }
}
