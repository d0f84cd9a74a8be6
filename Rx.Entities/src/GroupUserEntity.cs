using System;

namespace Rx.Entities
{
    /// <summary>
    /// Mutable data carrier with no validation; unset properties keep type defaults, such as null
    /// and false.
    /// </summary>
    public class GroupUserEntity 
    {
        public Guid groupId { get; set; }
        public string alphabet { get; set; }
        public bool AllOrActiveUser { get; set; }
    }
}
