/*
 * A user id, the card's product and sub-product ids, and a decimal amount.
 */
using System;

namespace Rx.Entities
{
    public class RedeemGiftCardRequest
    {
        public Guid UserID { get; set; }

        public Guid GiftCardProductID { get; set; }

        public Guid GiftCardSubProductID { get; set; }

        public decimal Amount { get; set; }
    }
}
