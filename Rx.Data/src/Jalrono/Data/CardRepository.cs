/*
 * Wraps four card stored procedures in the Users schema. Each method copies fields of a
 * UserDebitRequest into Dapper parameters and runs the procedure on the inherited con connection.
 * It returns the first result row, mapped by column name onto UserDebitResponse, or null when no
 * row comes back. The methods share only that connection, and the class itself imposes no order of
 * calls among them. Exceptions are rethrown to the caller.
 */
using Dapper;
using Microsoft.Extensions.Configuration;
using Jalrono.Data.Interfaces;
using Jalrono.Entities;
using System;
using System.Data;
using System.Linq;
using System.Security.Cryptography;

namespace Jalrono.Data
{
    public class CardRepository : BaseRepository, ICardRepository
    {

        /// <summary>
        /// Sends the card number and the amount along with the user, product and sub-product
        /// identifiers. The outcome is whatever the procedure's first row holds.
        /// </summary>
        public UserDebitResponse AddFundsToAccount(UserDebitRequest userDebitRequest)
        {


            UserDebitResponse response = null;
            try
            {
                var paraList = new DynamicParameters();

                paraList.Add("@UserID", userDebitRequest.UserID);
                paraList.Add("@ProductID", userDebitRequest.ProductID);
                paraList.Add("@SubProductID", userDebitRequest.SubProductID);
                paraList.Add("@CardNumber", userDebitRequest.CardNumber);
                paraList.Add("@Amount", userDebitRequest.Amount);
                response = con.Query<UserDebitResponse>("[Users].[AddFundsToAccount]",
                                   paraList,
                                   commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }

        /// <summary>
        /// Identifies the card by user, product, sub-product and card number, the same key
        /// AddFundsToAccount uses, but sends no amount.
        /// </summary>
        public UserDebitResponse CheckBalance(UserDebitRequest userDebitRequest)
        {
            UserDebitResponse response = null;
            try
            {
                var paraList = new DynamicParameters();

                paraList.Add("@UserID", userDebitRequest.UserID);
                paraList.Add("@ProductID", userDebitRequest.ProductID);
                paraList.Add("@SubProductID", userDebitRequest.SubProductID);
                paraList.Add("@CardNumber", userDebitRequest.CardNumber);


                response = con.Query<UserDebitResponse>("[Users].[CheckBalance]",
                                   paraList,
                                   commandType: CommandType.StoredProcedure).FirstOrDefault();



            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }

        /// <summary>
        /// Sends an amount but no card number, unlike the two calls above.
        /// </summary>
        public UserDebitResponse CreateAccount(UserDebitRequest userDebitRequest)
        {

            UserDebitResponse response = null;

            try
            {
                var paraList = new DynamicParameters();

                paraList.Add("@UserID", userDebitRequest.UserID);
                paraList.Add("@ProductID", userDebitRequest.ProductID);
                paraList.Add("@SubProductID", userDebitRequest.SubProductID);
                paraList.Add("@Amount", userDebitRequest.Amount);


                response = con.Query<UserDebitResponse>("[Users].[CreateDebitAccount]",
                                   paraList,
                                   commandType: CommandType.StoredProcedure).FirstOrDefault();

                // The PIN is drawn after the procedure returns and is set only on the returned
                // object, so the procedure never receives it. GetInt32(10000) yields 0 to 9999
                // from a cryptographic generator, and "D4" pads the result to four digits, so 42
                // becomes "0042". When no row comes back, no PIN is set and the caller gets null.
                if (response != null)
                    response.PIN = RandomNumberGenerator.GetInt32(10000).ToString("D4");

            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }

        /// <summary>
        /// Looks up by user, product and sub-product alone, with no card number or amount. It
        /// returns null when the procedure yields no row.
        /// </summary>
        public UserDebitResponse GetCardNumber(UserDebitRequest userDebitRequest)
        {
            UserDebitResponse response = null;

            try
            {
                var paraList = new DynamicParameters();

                paraList.Add("@UserID", userDebitRequest.UserID);
                paraList.Add("@ProductID", userDebitRequest.ProductID);
                paraList.Add("@SubProductID", userDebitRequest.SubProductID);


                response = con.Query<UserDebitResponse>("[Users].[GetCardNumber]",
                                   paraList,
                                   commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;

        }



        public CardRepository(IConfiguration configuration) : base(configuration)
        { }



    }

}
