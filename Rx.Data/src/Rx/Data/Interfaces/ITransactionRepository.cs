/*
 * Contract for a user's gift-card views and actions: wallet, dashboard summary, sent and received
 * cards, active and used wallet entries, transfers, redemptions and the detail of one transaction.
 * Most reads take both a user ID and an email address; ViewMyReceivedCards takes only the user ID.
 */
using Rx.Entities;
using System;
using System.Collections.Generic;

namespace Rx.Data.Interfaces
{
    public interface ITransactionRepository
    {
        List<ViewMyWalletResponse> ViewMyWallet(Guid userId, string emailId);
        DashboardSummary ViewDashboardSummary(Guid userId, string emailId);
        List<ViewMyReceivedCardsResponse> ViewMyReceivedCards(Guid userId);
        List<ViewSentCardsResponse> ViewSentCards(Guid userId, string emailId);
        List<ViewReceivedCardsResponse> ViewReceivedCards(Guid userId, string emailId);
        List<MyWalletActiveResponse> MyWalletActive(Guid userId, string EmailID);
        List<MyWalletUsedResponse> MyWalletUsed(Guid userId, string EmailID);
        StatusEntity TransferRxGiftCard(TransferTxGiftCardRequest transferRequest);
        StatusEntity RedeemGiftCard(RedeemGiftCardRequest redeemRequest);
        /// <summary>
        /// Active and used detail take the same request type but return different response shapes.
        /// </summary>
        ActiveTransactionDetailResponse ViewActiveTransactionDetail(TransactionDetailRequest transactionDetailRequest);
        UsedTransactionDetailResponse ViewUsedTransactionDetail(TransactionDetailRequest transactionDetailRequest);
    }
}
