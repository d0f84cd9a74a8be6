/*
 * Plain data holder with settable properties and no logic, pairing a product identifier with
 * integer counts and an amount.
 */
using System;

namespace Rx.Entities
{
    public class CorporateGraphData
    {
        public int RowNumber { get; set; }
        public string Category { get; set; }
        public Guid ProductID { get; set; }
        public string ProductName { get; set;}
        public int NoOfEmployeesAllocated { get; set; }
        public int QuantityAllocated { get; set; }
        /// <summary>
        /// Decimal keeps exact base-10 values, unlike double.
        /// </summary>
        public Decimal AmountAllocated { get; set; }
    }
}
