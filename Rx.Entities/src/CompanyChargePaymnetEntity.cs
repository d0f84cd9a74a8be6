/*
 * Company card payment with the same card, token, charge and save flag as ChargePaymnetEntity, but
 * no receiver details; it is tied to an order, purchase order and invoice instead.
 */
using System;

namespace Rx.Entities
{
    public class CompanyChargePaymnetEntity
    {
        public CardDetailsEntity CardDetails { get; set; }

        public bool ToSaveCard { get; set; }

        public ChargeEntity Charge { get; set; }

        public CardTokenEntity Card { get; set; }

        public Guid OrderID { get; set; }

        public string PurchaseOrderNumber { get; set; }

        public string InvoiceNumber { get; set; }

        /// <summary>
        /// CompanyID is a string here, unlike the Guid company identifiers used elsewhere.
        /// </summary>
        public string CompanyID { get; set; }

        public string CreatedBy { get; set; }
    }
}
