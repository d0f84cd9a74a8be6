/*
 * Same shape as the company request, but keyed by GroupID.
 */
using System;

namespace Rx.Entities
{
    public class EnableDisableGroupRequest
    {
        public Guid GroupID { get; set; }

        public bool Value { get; set; }
    }
}
