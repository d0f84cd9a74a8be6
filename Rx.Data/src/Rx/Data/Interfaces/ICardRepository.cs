/*
 * Declares debit card account access: creation, funding, balance, transactions and card number,
 * all taking a UserDebitRequest and returning a UserDebitResponse.
 */
using Rx.Entities;

namespace Rx.Data.Interfaces
{
    public interface ICardRepository
    {
        UserDebitResponse CreateAccount(UserDebitRequest userDebitRequest);
        UserDebitResponse AddFundsToAccount(UserDebitRequest userDebitRequest);
        UserDebitResponse CheckBalance(UserDebitRequest userDebitRequest);
        UserDebitResponse GetTransactions(UserDebitRequest userDebitRequest);
        UserDebitResponse GetCardNumber(UserDebitRequest userDebitRequest);
    }
}
