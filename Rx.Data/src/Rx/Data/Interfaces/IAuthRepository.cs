/*
 * Contract for finding a user by username and password or by a social-login request.
 */
using Rx.Entities;

namespace Rx.Data.Interfaces
{
    public interface IAuthRepository
    {
        UserEntity Authenticate(string username, string password);
        UserEntity SocialLoginAuth(SocialLoginRequest socialloginParam);
    }
}
