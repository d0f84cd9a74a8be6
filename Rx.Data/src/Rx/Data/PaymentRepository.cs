/*
 * Stores and reads users' card and payment records through Dapper on the inherited connection
 * `con`. Most methods copy entity fields into a DynamicParameters set, run a stored procedure and
 * map the first row to StatusEntity. IsSavedCardExist instead runs inline text SQL that counts
 * rows. Each method catches and rethrows, so database errors reach the caller. The methods share
 * no state beyond `con` and can be called in any order.
 */
using Dapper;
using Microsoft.Extensions.Configuration;
using Rx.Data.Interfaces;
using Rx.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Rx.Data
{
    public class PaymentRepository : BaseRepository, IPaymentRepository
    {
        public PaymentRepository(IConfiguration configuration)
               : base(configuration)
        {

        }
        /// <summary>
        /// Reads from three nested objects (Charge, Card, CardDetails), so a null one throws
        /// NullReferenceException before any database call. QueryFirst throws
        /// InvalidOperationException if the procedure returns no row rather than returning null.
        /// </summary>
        public StatusEntity UpdateUserCardDetails(ChargePaymnetEntity userDetails, Guid userId)
        {
            try
            {
                DynamicParameters parameter = new DynamicParameters();
                parameter.Add("@UserId", userId);
                parameter.Add("@CustomerId", userDetails.Charge.CustomerId);
                parameter.Add("@CardId", userDetails.Card.CardId);
                parameter.Add("@Last4", userDetails.CardDetails.Last4);
                parameter.Add("@ExpirationMonth", userDetails.CardDetails.ExpirationMonth);
                parameter.Add("@ExpirationYear", userDetails.CardDetails.ExpirationYear);
                parameter.Add("@CardHolderName", userDetails.CardDetails.CardHolderName);
                // The caller's ToSaveCard choice is sent as @IsSavedCard, so this one call both
                // records the card and says whether it is kept for reuse.
                parameter.Add("@IsSavedCard", userDetails.ToSaveCard);
                return con.QueryFirst<StatusEntity>("[Payment].[UpdateUserCardDetails]", parameter, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        public StatusEntity InsertPaymentLog(PaymentLogEntity payment)
        {
            try
            {
                DynamicParameters parameter = new DynamicParameters();
                parameter.Add("@UserId", payment.UserId);
                parameter.Add("@Status", payment.Status);
                parameter.Add("@Paid", payment.Paid);
                parameter.Add("@FailureMessage", payment.FailureMessage);
                parameter.Add("@seller_message", payment.seller_message);
                parameter.Add("@Amount", payment.Amount);
                parameter.Add("@Refunded", payment.Refunded);
                parameter.Add("@Currency", payment.Currency);
                parameter.Add("@ReceiverID", payment.ReceiverID);
                parameter.Add("@RefID", payment.RefID);
                parameter.Add("@outcome_network_status", payment.outcome_network_status);
                parameter.Add("@outcome_risk_level", payment.outcome_risk_level);
                parameter.Add("@outcome_type", payment.outcome_type);
                return con.QueryFirst<StatusEntity>("[Payment].[InsertPaymentLog]", parameter, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Works like UpdateUserCardDetails but takes a flat entity that carries its own UserId. It
        /// sends no card holder name and no saved-card flag.
        /// </summary>
        public StatusEntity UpdateStripeCustomerID(UserCardDetailsEntity userCardDetails)
        {
            try
            {
                DynamicParameters parameter = new DynamicParameters();
                parameter.Add("@UserId", userCardDetails.UserId);
                parameter.Add("@CustomerId", userCardDetails.CustomerId);
                parameter.Add("@CardId", userCardDetails.CardId);
                parameter.Add("@Last4", userCardDetails.Last4);
                parameter.Add("@ExpirationMonth", userCardDetails.ExpirationMonth);
                parameter.Add("@ExpirationYear", userCardDetails.ExpirationYear);
                return con.QueryFirst<StatusEntity>("[Payment].[UpdateStripeCustomerID]", parameter, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Calls a procedure in the Users schema, not Payment. A user with no cards gets an empty
        /// list, not null.
        /// </summary>
        public List<CardListEntity> GetSavedCardDetails(Guid UserId)
        {
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserId", UserId);
                IEnumerable<CardListEntity> list = con.Query<CardListEntity>("[Users].[GetSavedCardDetails]", parameter, commandType: CommandType.StoredProcedure);
                // ToList turns Dapper's IEnumerable result into the List type the method promises.
                return list.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The card is identified by user and customer id together. No card id is passed.
        /// </summary>
        public StatusEntity DeleteSavedCard(string customerId, Guid userId)
        {
            try
            {
                DynamicParameters parameter = new DynamicParameters();
                parameter.Add("@UserId", userId);
                parameter.Add("@customerId", customerId);
                return con.QueryFirst<StatusEntity>("[Payment].[DeleteSavedCard]", parameter, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Returns true when the user has at least one row with isactive=1. For example, a count of
        /// 2 gives true, and a count of 0 gives false.
        /// </summary>
        public bool IsSavedCardExist(Guid userId)
        {
            try
            {
                bool result = false;
                DynamicParameters parameter = new DynamicParameters();
                parameter.Add("@UserId", userId);
                // The user id is bound as @UserId rather than written into the SQL text. count(*)
                // always returns one row, so QueryFirst does not throw for a user with no cards.
                int savedCard = con.QueryFirst<int>("Select count(*) from  [Payment].[UserCardDetails] where userId=@UserId and isactive=1", parameter, commandType: CommandType.Text);
                if (savedCard > 0)
                {
                    result = true;
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
