/*
 * A response type without members, so its instances hold no data.
 */
namespace Rx.Entities
{
    public class MyWalletActiveResponse
    {
    }
}
