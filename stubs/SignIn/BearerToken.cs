// Stand-in for the sign-in service, which is not part of this program: prints a bearer token for
// a user id and e-mail, signed with AppSettings:Secret of the API's appsettings.json, carrying
// the claims BaseController reads. The tests mint their tokens with the same code.
using System;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using Microsoft.IdentityModel.Tokens;

namespace SignIn
{
    public static class BearerToken
    {
        public static string Issue(string secret, Guid userId, string emailId)
        {
            var descriptor = new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(new[]
                {
                    new Claim(ClaimTypes.NameIdentifier, userId.ToString()),
                    new Claim(ClaimTypes.Email, emailId)
                }),
                Expires = DateTime.UtcNow.AddDays(1),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.ASCII.GetBytes(secret)), SecurityAlgorithms.HmacSha256Signature)
            };
            var handler = new JwtSecurityTokenHandler();
            return handler.WriteToken(handler.CreateToken(descriptor));
        }

        // Usage: SignIn <user id> <e-mail> [path of the API's appsettings.json]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SignIn <user id> <e-mail> [appsettings.json]");
                return 2;
            }
            var settings = args.Length > 2 ? args[2] : Path.Combine("Rx.API", "appsettings.json");
            using var json = JsonDocument.Parse(File.ReadAllText(settings));
            var secret = json.RootElement.GetProperty("AppSettings").GetProperty("Secret").GetString();
            Console.WriteLine(Issue(secret, Guid.Parse(args[0]), args[1]));
            return 0;
        }
    }
}
