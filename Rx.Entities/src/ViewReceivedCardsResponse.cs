/*
 * A received-cards response class with no members, so its JSON is empty.
 */
namespace Rx.Entities
{
    public class ViewReceivedCardsResponse
    {
    }
}
