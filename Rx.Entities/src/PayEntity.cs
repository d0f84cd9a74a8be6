/*
 * Pairs receiver details with the charge for one payment.
 */
namespace Rx.Entities
{
    public class PayEntity
    {
        public CardReceiverDetailsRequest ReceiverDetails { get; set; }

        public ChargeEntity Charge { get; set; }
    }
}
