/*
 * Contract for storing a user's card details and payment-provider customer ID, logging payments,
 * listing and deleting saved cards, and checking whether a user has any saved card.
 */
using Rx.Entities;
using System;
using System.Collections.Generic;

namespace Rx.Data.Interfaces
{
    public interface IPaymentRepository
    {
        StatusEntity UpdateUserCardDetails(ChargePaymnetEntity userDetails, Guid userId);

        StatusEntity InsertPaymentLog (PaymentLogEntity payment);

        StatusEntity UpdateStripeCustomerID(UserCardDetailsEntity userCardDetails);

        List<CardListEntity> GetSavedCardDetails(Guid UserId);

        StatusEntity DeleteSavedCard(string customerId, Guid userId);

        bool IsSavedCardExist(Guid userId);
    }
}
