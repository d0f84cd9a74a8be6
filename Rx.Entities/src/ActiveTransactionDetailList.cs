/*
 * A list-row type with no members, so each element holds nothing.
 */
namespace Rx.Entities
{
    public class ActiveTransactionDetailList
    {
    }
}
