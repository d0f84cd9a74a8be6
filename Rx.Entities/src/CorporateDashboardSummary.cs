/*
 * Headline figures for a corporate dashboard: employee, order and gift card counts, with total
 * order and inventory values as decimals.
 */
namespace Rx.Entities
{
    public class CorporateDashboardSummary
    {
        public int NoOfEmployeesCount { get; set; }
        public int TotalCorporateOrders { get; set; }
        public decimal TotalOrderValue { get; set; }
        public int NoOfGiftCardsSent { get; set; }
        public int BalanceNoOfGiftCards { get; set; }
        public decimal TotalInventoryValue { get; set; }
    }
}
