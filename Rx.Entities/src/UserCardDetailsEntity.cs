/*
 * Extends the card payment data with a record id, the owning user's id and a customer id.
 */
namespace Rx.Entities
{
    using System;

    public class UserCardDetailsEntity : PaymentCardDetailsEntity
    {
        public Guid UserCardDetailsId { get; set; }
        public Guid UserId { get; set; }
        public string CustomerId { get; set; }
    }
}
