/*
 * Adds card fields (expiry, last four digits, holder name, token, card id) to the inherited charge
 * data.
 */
namespace Rx.Entities
{
    public class PaymentCardDetailsEntity : ChargeEntity
    {
        /// <summary>
        /// Nullable, so a missing expiry stays null instead of becoming zero.
        /// </summary>
        public int? ExpirationMonth { get; set; }
        public int? ExpirationYear { get; set; }
        public string Last4 { get; set; }
        public string CardHolderName { get; set; }
        public bool ToSaveCard { get; set; }
        public CardReceiverDetailsRequest ReceiverDetails { get; set; }
        public string Token { get; set; }
        public string CardId { get; set; }
    }
}
