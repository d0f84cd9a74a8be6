/*
 * Declares consumer list queries: all consumers by an alphabet string, received cards by receiver
 * email, and sent cards by user Guid.
 */
using Rx.Entities.ConsumerEntity;
using System;
using System.Collections.Generic;

namespace Rx.Data.Interfaces
{
    public interface IConsumersRepository
    {
        List<AllConsumerResponse> GetAllConsumersList(string alphabet);
        List<ViewConsumerReceivedCard> GetAllConsumerReceivedCards(string receiverEmail);
        List<ViewConsumerSentCard> GetAllConsumerSentCards(Guid userID);
    }
}
