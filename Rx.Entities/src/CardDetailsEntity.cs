/*
 * Card fields for display; expiry month and year are nullable, so either may be absent.
 */
namespace Rx.Entities
{
    public class CardDetailsEntity
    {
        public int? ExpirationMonth { get; set; }

        public int? ExpirationYear { get; set; }

        public string Last4 { get; set; }

        public string CardHolderName { get; set; }
    }
}
