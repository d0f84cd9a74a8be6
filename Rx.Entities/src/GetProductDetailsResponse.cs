/*
 * Declares no members, so it serializes as an empty object.
 */
namespace Rx.Entities
{
    public class GetProductDetailsResponse
    {
    }
}
