/*
 * An empty class with no properties, so nothing is returned in it.
 */
namespace Rx.Entities
{
    public class ReSendMailResponse
    {
    }
}
