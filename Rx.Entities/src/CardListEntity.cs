/*
 * One entry in a list of saved cards: the same display fields as CardDetailsEntity, plus customer,
 * profile and account identifiers and a string expiry.
 */
namespace Rx.Entities
{
    public class CardListEntity
    {
        public int? ExpirationMonth { get; set; }

        public int? ExpirationYear { get; set; }

        public string Last4 { get; set; }

        public string CardHolderName { get; set; }

        public string CustomerId { get; set; }

        public string ProfileId { get; set; }

        public string AcctId { get; set; }

        public string Expiry { get; set; }
    }
}
