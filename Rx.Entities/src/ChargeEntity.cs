/*
 * Amount, currency and customer for one charge; Amount is nullable.
 */
namespace Rx.Entities
{
    public class ChargeEntity
    {
        public decimal? Amount { get; set; }

        public string Currency { get; set; }

        public string CustomerId { get; set; }
    }
}
