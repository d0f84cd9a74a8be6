/*
 * A request naming a card's receiver (name, e-mail and mobile), a message, the sending user's id,
 * a product and sub-product, and a price.
 */
using System;

namespace Rx.Entities
{
    public class CardReceiverDetailsRequest
    {
        public string EmailID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MobileNumber { get; set; }

        public string Message { get; set; }

        public Guid SentBy { get; set; }

        public Guid ProductID { get; set; }

        public Guid SubProductID { get; set; }

        public decimal Price { get; set; }
    }
}
