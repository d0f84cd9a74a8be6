/*
 * Runs stored procedures in the Transaction and Product schemas through Dapper, using the
 * connection inherited from the base repository, to read wallet, card and transaction data and to
 * transfer or redeem gift cards. Each method puts its arguments into a DynamicParameters set keyed
 * by the procedure's parameter names, runs one procedure, and maps the result rows to entity
 * types. The two detail methods instead run two procedures in order on the same parameter set.
 * List queries return every row as a List, single-result calls return the first row or null, and
 * any exception from Dapper or the database is rethrown to the caller.
 */
using Rx.Data.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Microsoft.Extensions.Configuration;
using System.Data;
using Rx.Entities;

namespace Rx.Data
{
    /// <summary>
    /// Holds no state of its own beyond what BaseRepository sets up from configuration, so every
    /// method is an independent round trip to the database.
    /// </summary>
    public class TransactionRepository : BaseRepository, ITransactionRepository
    {

        /// <summary>
        /// Passes the configuration straight to BaseRepository; nothing else is initialised here.
        /// </summary>
        public TransactionRepository(IConfiguration configuration) : base(configuration) { }

        /// <summary>
        /// Returns one ViewMyWalletResponse per row produced by the procedure for this user and
        /// email pair; an empty result gives an empty list, not null.
        /// </summary>
        public List<ViewMyWalletResponse> ViewMyWallet(Guid userId, string emailId)
        {
            List<ViewMyWalletResponse> viewMyWalletResponse = null;
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", userId);
                parameter.Add("@EmailID", emailId);
                // The positional arguments are the parameters, no transaction, buffered reading,
                // the default timeout and stored-procedure mode. Buffered means all rows are read
                // into memory before AsList returns, so the list stays usable after the reader
                // closes.
                viewMyWalletResponse = con.Query<ViewMyWalletResponse>("[Transaction].[ViewMyWallet]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).AsList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return viewMyWalletResponse;
        }

        public DashboardSummary ViewDashboardSummary(Guid userId, string emailId)
        {
            DashboardSummary dashboardSummary = null;
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", userId);
                parameter.Add("@EmailID", emailId);
                // FirstOrDefault keeps only the first row the procedure returns and yields null
                // when it returns none, so callers must handle a null summary.
                dashboardSummary = con.Query<DashboardSummary>("[Transaction].[DashboardSummary]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dashboardSummary;
        }

        /// <summary>
        /// Sends only the user id, while ViewReceivedCards below also sends the email, so the two
        /// procedures are filtered by different inputs.
        /// </summary>
        public List<ViewMyReceivedCardsResponse> ViewMyReceivedCards(Guid userId)
        {
            List<ViewMyReceivedCardsResponse> viewMyReceivedCardsResponse = null;
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", userId);
                viewMyReceivedCardsResponse = con.Query<ViewMyReceivedCardsResponse>("[Transaction].[ViewMyReceivedCards]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).AsList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return viewMyReceivedCardsResponse;
        }

        public List<ViewSentCardsResponse> ViewSentCards(Guid userId, string emailId)
        {
            List<ViewSentCardsResponse> viewSentCardsResponse = null;
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", userId);
                parameter.Add("@EmailID", emailId);
                viewSentCardsResponse = con.Query<ViewSentCardsResponse>("[Transaction].[ViewSentCards]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).AsList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return viewSentCardsResponse;
        }

        public List<ViewReceivedCardsResponse> ViewReceivedCards(Guid userId, string emailId)
        {
            List<ViewReceivedCardsResponse> viewReceivedCardsResponse = null;
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", userId);
                parameter.Add("@EmailID", emailId);
                viewReceivedCardsResponse = con.Query<ViewReceivedCardsResponse>("[Transaction].[ViewReceivedCards]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).AsList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return viewReceivedCardsResponse;
        }

        public List<MyWalletActiveResponse> MyWalletActive(Guid userId, string EmailID)
        {
            List<MyWalletActiveResponse> myWalletActiveResponse = null;
            try
            {
                var parameter = new DynamicParameters();
                // The order of Add calls does not matter here, because stored-procedure parameters
                // are matched by name rather than by position.
                parameter.Add("@EmailID", EmailID);
                parameter.Add("@UserID", userId);
                myWalletActiveResponse = con.Query<MyWalletActiveResponse>("[Transaction].[MyWalletActive]", parameter, null, true, null, CommandType.StoredProcedure).AsList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return myWalletActiveResponse;
        }

        public List<MyWalletUsedResponse> MyWalletUsed(Guid userId, string EmailID)
        {
            List<MyWalletUsedResponse> myWalletUsedResponse = null;
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@EmailID", EmailID);
                parameter.Add("@UserID", userId);
                myWalletUsedResponse = con.Query<MyWalletUsedResponse>("[Transaction].[MyWalletUsed]", parameter, null, true, null, CommandType.StoredProcedure).AsList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return myWalletUsedResponse;
        }

        /// <summary>
        /// Passes the source product, the target product and the amount to the transfer procedure
        /// and returns the status row it reports. The outcome is whatever that procedure decides;
        /// no checks are made here.
        /// </summary>
        public StatusEntity TransferRxGiftCard(TransferTxGiftCardRequest transferRequest)
        {
            StatusEntity statusEntity = null;
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", transferRequest.UserID);
                parameter.Add("@RxGiftProductID", transferRequest.RxGiftProductID);
                parameter.Add("@NewProductID", transferRequest.NewProductID);
                parameter.Add("@Amount", transferRequest.Amount);
                // A null StatusEntity comes back if the procedure produces no result row, so
                // callers cannot assume a status object exists.
                statusEntity = con.Query<StatusEntity>("[Transaction].[TransferRxGiftCard]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return statusEntity;
        }

        /// <summary>
        /// Same shape as TransferRxGiftCard, but it identifies the card by product and sub-product
        /// ids and calls the redeem procedure instead.
        /// </summary>
        public StatusEntity RedeemGiftCard(RedeemGiftCardRequest redeemRequest)
        {
            StatusEntity statusEntity = null;
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", redeemRequest.UserID);
                parameter.Add("@GiftCardProductID", redeemRequest.GiftCardProductID);
                parameter.Add("@GiftCardSubProductID", redeemRequest.GiftCardSubProductID);
                parameter.Add("@Amount", redeemRequest.Amount);
                statusEntity = con.Query<StatusEntity>("[Transaction].[RedeemGiftCard]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return statusEntity;
        }

        /// <summary>
        /// Combines two procedure results into one response. The transaction rows come first, then
        /// the product details in "Active" mode.
        /// </summary>
        public ActiveTransactionDetailResponse ViewActiveTransactionDetail(TransactionDetailRequest transactionDetailRequest)
        {
            // The response is created before any query runs, so the caller always gets a non-null
            // object when no exception occurs, even if both queries return nothing.
            ActiveTransactionDetailResponse activeTransactionDetailResponse = new ActiveTransactionDetailResponse();
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", transactionDetailRequest.UserID);
                parameter.Add("@ProductID", transactionDetailRequest.ProductID);
                activeTransactionDetailResponse.ActiveTransactionDetailList = con.Query<ActiveTransactionDetailList>("[Transaction].[ViewActiveTransactionDetail]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).AsList<ActiveTransactionDetailList>();
                // @Mode is added only after the first query has run, so
                // ViewActiveTransactionDetail receives just UserID and ProductID.
                // GetProductDetails receives all three, because it reuses the same parameter set.
                parameter.Add("@Mode", "Active");
                // ProductDetails stays null when GetProductDetails returns no row, while
                // ActiveTransactionDetailList is an empty list in the no-row case.
                activeTransactionDetailResponse.ProductDetails = con.Query<GetProductDetailsResponse>("[Product].[GetProductDetails]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return activeTransactionDetailResponse;
        }

        /// <summary>
        /// Mirrors ViewActiveTransactionDetail, reading used transactions and requesting product
        /// details in "Used" mode.
        /// </summary>
        public UsedTransactionDetailResponse ViewUsedTransactionDetail(TransactionDetailRequest transactionDetailRequest)
        {
            UsedTransactionDetailResponse usedTransactionDetailResponse = new UsedTransactionDetailResponse();
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", transactionDetailRequest.UserID);
                parameter.Add("@ProductID", transactionDetailRequest.ProductID);
                usedTransactionDetailResponse.UsedTransactionDetailList = con.Query<UsedTransactionDetailList>("[Transaction].[ViewUsedTransactionDetail]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).AsList<UsedTransactionDetailList>();
                // As in the active case, adding @Mode after the first query keeps it out of
                // ViewUsedTransactionDetail. Moving this line above that query would send Mode to
                // both procedures.
                parameter.Add("@Mode", "Used");
                // GetProductDetails is the same procedure the active view calls, and only the Mode
                // value differs. A missing row leaves ProductDetails null.
                usedTransactionDetailResponse.ProductDetails = con.Query<GetProductDetailsResponse>("[Product].[GetProductDetails]",
                                                            parameter, null, true,
                                                            null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return usedTransactionDetailResponse;
        }
    }
}
