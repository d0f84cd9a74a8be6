/*
 * Holds nothing, because the class defines no properties or fields.
 */
namespace Rx.Entities
{
    public class VerifyEmailResponse
    {
    }
}
