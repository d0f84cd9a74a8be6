/*
 * A pharmacy's id, its name and its logo, the logo held as text.
 */
using System;

namespace Rx.Entities
{
    public class PharmacyEntity
    {
        public Guid PharmacyID { get; set; }

        public string PharmacyName { get; set; }

        public string Logo { get; set; }
    }
}
