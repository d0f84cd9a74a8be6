/*
 * A sent-cards response class with no members, so it carries no data.
 */
namespace Rx.Entities
{
    public class ViewSentCardsResponse
    {
    }
}
