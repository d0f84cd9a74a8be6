/*
 * A member-less response class, so its JSON form is empty.
 */
namespace Rx.Entities
{
    public class MyWalletUsedResponse
    {
    }
}
