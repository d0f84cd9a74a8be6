/*
 * Pairs a user and a pharmacy with the pharmacy's name, logo fields and a total price.
 */
namespace Rx.Entities
{
    using System;

    public class ViewMyReceivedCardsResponse
    {
        public Guid UserID { get; set; }
        public Guid PharmacyID { get; set; }
        public string PharmacyName { get; set; }
        /// <summary>
        /// A whole number, so a fractional amount cannot be held.
        /// </summary>
        public int TotalPrice { get; set; }
        public string PharmacyLogo { get; set; }
        public string PharmacyLogoPath { get; set; }
    }
}
