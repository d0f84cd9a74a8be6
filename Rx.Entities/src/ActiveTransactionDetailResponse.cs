/*
 * Pairs one product's details with its active-transaction rows in one response.
 */
using System.Collections.Generic;

namespace Rx.Entities
{
    public class ActiveTransactionDetailResponse
    {
        public GetProductDetailsResponse ProductDetails { get; set; }

        public List<ActiveTransactionDetailList> ActiveTransactionDetailList { get; set; }
    }
}
