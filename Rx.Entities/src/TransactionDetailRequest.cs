/*
 * Asks for one user's transactions on one product, by their ids.
 */
using System;

namespace Rx.Entities
{
    public class TransactionDetailRequest
    {
        public Guid UserID { get; set; }

        public Guid ProductID { get; set; }
    }
}
