/*
 * Result of saving card receiver details: sender and receiver names and emails, plus the product's
 * name, image and price, along with StatusEntity fields.
 */
namespace Rx.Entities
{
    public class InsertCardReceiverDetails : StatusEntity
    {
        /// <summary>
        /// Price is kept as a string, not a decimal.
        /// </summary>
        public string Price { get; set; }

        public string ReceiverEmailID { get; set; }

        public string SenderMailID { get; set; }

        public string FullName { get; set; }

        public string ProductImage { get; set; }

        public string ProductName { get; set; }

        public string ReceiverFirstName { get; set; }

        public string SenderFullName { get; set; }

        public InsertCardReceiverDetails() : base(false, "") { }
    }
}
