/*
 * A row type for used transactions; it declares no members.
 */
namespace Rx.Entities
{
    public class UsedTransactionDetailList
    {
    }
}
