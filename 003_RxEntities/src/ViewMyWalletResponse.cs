namespace Rx.Entities
{
    using System;

    public class ViewMyWalletResponse
    {
        public Guid UserID { get; set; }
        public Guid PharmacyID { get; set; }
        public string PharmacyName { get; set; }
        public int TotalPrice { get; set; }
        public string PharmacyLogo { get; set; }
        public string PharmacyLogoPath { get; set; }
    }
}
