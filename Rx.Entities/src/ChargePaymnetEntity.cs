/*
 * Everything for one card payment: display details, tokenised card, charge, receiver details and
 * whether to save the card.
 */
namespace Rx.Entities
{
    public class ChargePaymnetEntity
    {
        public CardDetailsEntity CardDetails { get; set; }

        public bool ToSaveCard { get; set; }

        public CardReceiverDetailsRequest ReceiverDetails { get; set; }

        public ChargeEntity Charge { get; set; }

        public CardTokenEntity Card { get; set; }
    }
}
