/*
 * Two request shapes that pair receiver details with card data and differ only in CardDetail's
 * type: CardPointPayEntiy or CardPointPayUsingProfileEntity.
 */
namespace Rx.Entities
{
    public class CardPointPaySendCardRequest
    {
        public CardPointPayEntiy CardDetail { get; set; }

        public CardReceiverDetailsRequest ReceiverDetails { get; set; }
    }

    public class CardPointPaySendCardUsingProfileRequest
    {
        public CardPointPayUsingProfileEntity CardDetail { get; set; }

        public CardReceiverDetailsRequest ReceiverDetails { get; set; }
    }
}
