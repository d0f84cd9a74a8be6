/*
 * Card details held on a CardConnect profile, with ToSaveCard marking whether the card should be
 * kept, and Expiry held as one string.
 */
namespace Rx.Entities
{
    public class CardConnectCardSaveEntity
    {
        public string Name { get; set; }

        public bool ToSaveCard { get; set; }

        public string MerchantId { get; set; }

        public string ProfileId { get; set; }

        public string Expiry { get; set; }

        public string Last4 { get; set; }

        public string CardId { get; set; }

        public string AcctId { get; set; }
    }
}
