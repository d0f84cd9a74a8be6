/*
 * Reads consumer data through stored procedures on the inherited con connection. The consumer list
 * query is followed by one summary query per returned consumer, and each summary is attached to
 * its consumer before the list is returned. The received-card and sent-card lookups are single
 * queries, keyed by receiver email and by sender user ID. Exceptions are rethrown to the caller.
 */
using Dapper;
using Microsoft.Extensions.Configuration;
using Jalrono.Data.Interfaces;
using Jalrono.Entities;
using Jalrono.Entities.ConsumerEntity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Jalrono.Data
{
    public class ConsumersRepository : BaseRepository, IConsumersRepository
    {
        public ConsumersRepository(IConfiguration configuration) : base(configuration)
        {
        }

        public List<AllConsumerResponse> GetAllConsumersList(string alphabet)
        {
            try
            {
                var paraList = new DynamicParameters();
                // A null or empty filter leaves @Alphabet out of the call entirely rather than
                // sending an empty string or null.
                if (!string.IsNullOrEmpty(alphabet))
                {
                    paraList.Add("@Alphabet", alphabet);
                }

                var response = con.Query<AllConsumerResponse>("[Users].[AllConsumersList]", paraList, commandType: CommandType.StoredProcedure).ToList();
                DynamicParameters cardParaList = null;
                DashboardSummary cardDetails = null;
                // Each consumer costs one more round trip, run one after another on the same
                // connection: a list of 50 consumers makes 51 procedure calls in total. Both the
                // user ID and the email are sent for each summary. ConsumerSummary stays null for
                // a consumer whose summary returns no row.
                foreach (AllConsumerResponse card in response)
                {
                    cardParaList = new DynamicParameters();
                    cardParaList.Add("@UserID", card.UserID);
                    cardParaList.Add("@EmailID", card.EmailID);

                    // Call SP to get Card Summary Information
                    cardDetails = con.Query<DashboardSummary>("[Transaction].[DashboardSummary]", cardParaList,
                                 commandType: CommandType.StoredProcedure).FirstOrDefault();

                    // Assgin Card Summary for respective Consumer
                    card.ConsumerSummary = cardDetails;

                }
                return response;
            }
            catch (Exception lErrorException)
            {
                throw lErrorException;
            }
        }

        /// <summary>
        /// Matches cards by the receiver's email address, while GetAllConsumerSentCards matches by
        /// the sender's user ID. Both return an empty list when nothing matches.
        /// </summary>
        public List<ViewConsumerReceivedCard> GetAllConsumerReceivedCards(string receiverEmail)
        {
            try
            {

                var paraList = new DynamicParameters();
                paraList.Add("@ReceiverEmailID", receiverEmail);

                var response = con.Query<ViewConsumerReceivedCard>("[Transaction].[ViewAllReceiveCardsConsumer]", paraList,
                                   commandType: CommandType.StoredProcedure).ToList();

                return response;

            }
            catch (Exception ex) { throw ex; }
        }

        public List<ViewConsumerSentCard> GetAllConsumerSentCards(Guid userID)
        {
            try
            {
                var paraList = new DynamicParameters();
                paraList.Add("@SenderUserID", userID);
                var response = con.Query<ViewConsumerSentCard>("[Transaction].[ViewAllSendCardsConsumer]", paraList,
                                   commandType: CommandType.StoredProcedure).ToList();

                return response;
            }
            catch (Exception ex) { throw ex; }
        }
    }
}
