/*
 * One group in a company listing; Users is held as a single string rather than a collection.
 */
using System;

namespace Rx.Entities
{
    public class AllGroupResponse
    {
        public Guid GroupID { get; set; }
        public Guid CompanyID { get; set; }
        public string GroupName { get; set; }
        public string Description { get; set; }
        public string Users { get; set; }
        public DateTime CreatedDate { get; set; }
        public bool IsActive { get; set; }
    }
}
