/*
 * Looks up users through stored procedures on the connection inherited from the base repository.
 * One call checks an email and password, and the other resolves a social-login user from name and
 * email. Each returns the first mapped row and keeps no other state.
 */
using Dapper;
using Microsoft.Extensions.Configuration;
using Jalrono.Data.Interfaces;
using Jalrono.Entities;
using Jalrono.Entities.ProductEntity;
using System.Data;
using System.Linq;

namespace Jalrono.Data
{
    public class AuthRepository : BaseRepository, IAuthRepository
    {
        public AuthRepository(IConfiguration configuration) : base(configuration)
        {

        }
        #region

        /// <summary>
        /// The username is sent as the email parameter. The placeholder entity is replaced by
        /// FirstOrDefault, so null comes back when the procedure yields no row.
        /// </summary>
        public UserEntity Authenticate(string username, string password)
        {
            UserEntity entity = new UserEntity();
            var parameters = new DynamicParameters();
            parameters.Add("@EmailID", username);
            parameters.Add("@Password", password);
            entity = con.Query<UserEntity>("[Users].[UserLogin]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
            return entity;
        }

        /// <summary>
        /// Only the name and email from the request are passed, with no token or provider field; an
        /// empty result gives null.
        /// </summary>
        public UserEntity SocialLoginAuth(SocialLoginRequest socialloginParam)
        {
            UserEntity entity = new UserEntity();
            var parameters = new DynamicParameters();
            parameters.Add("@FirstName", socialloginParam.FirstName);
            parameters.Add("@LastName", socialloginParam.LastName);
            parameters.Add("@EmailID", socialloginParam.EmailID);
            entity = con.Query<UserEntity>("[Users].[SocialLoginUser]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
            return entity;
        }

        #endregion
    }
}
