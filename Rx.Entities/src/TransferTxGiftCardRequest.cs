/*
 * A user id, the source and target product ids, and the amount to move.
 */
using System;

namespace Rx.Entities
{
    public class TransferTxGiftCardRequest
    {
        public Guid UserID { get; set; }

        public Guid RxGiftProductID { get; set; }

        public Guid NewProductID { get; set; }

        public decimal Amount { get; set; }
    }
}
