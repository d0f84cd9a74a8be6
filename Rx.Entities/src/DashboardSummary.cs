/*
 * Counts and decimal value totals for cards sent and cards received.
 */
namespace Rx.Entities
{
    public class DashboardSummary
    {
        public int NoOfGiftCardsSent { get; set; }
        public decimal TotalSentValue { get; set; }
        public int NoOfGiftCardsReceived { get; set; }
        public decimal TotalReceivedValue { get; set; }
    }
}
