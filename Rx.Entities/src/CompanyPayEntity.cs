/*
 * Payment for one order, carrying its order request lines and the charge to apply.
 */
using System;
using System.Collections.Generic;

namespace Rx.Entities
{
    public class CompanyPayEntity
    {
        public Guid OrderID { get; set; }

        public List<ListOrderRequest> ListOrderRequest { get; set; }

        public ChargeEntity Charge { get; set; }
    }
}
