/*
 * One product's details together with its used-transaction rows, in one response.
 */
using System.Collections.Generic;

namespace Rx.Entities
{
    public class UsedTransactionDetailResponse
    {
        public GetProductDetailsResponse ProductDetails { get; set; }

        public List<UsedTransactionDetailList> UsedTransactionDetailList { get; set; }
    }
}
