/*
 * Targets one company by CompanyID with a single boolean Value to apply.
 */
using System;

namespace Rx.Entities
{
    public class EnableDisableCompanyRequest
    {
        public Guid CompanyID { get; set; }

        public bool Value { get; set; }
    }
}
