/*
 * Runs the API in-process for tests and hands out HTTP clients, registered users and the mails the
 * API sends. Register posts a new user through the AddUser action, and SignedIn asserts that it
 * worked and pairs it with a client from As. As signs a bearer token with the same secret the API
 * reads from its configuration, so the API accepts that client as the user. MailsTo reads the mail
 * folder so that a test can follow a link the API mailed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Rx.Entities;
using Xunit;

namespace Rx.Tests
{
    /// <summary>
    /// The API in-process, on the stand-ins that stubs/start.sh runs, with signed-in clients.
    /// </summary>
    public class Api : WebApplicationFactory<Program>
    {
        /// <summary>
        /// Read once when the class loads: the RX_STANDINS environment variable when it is set,
        /// else /tmp/rx-standins. MailsTo scans every file here, whoever it is addressed to.
        /// </summary>
        public static readonly string MailFolder = Path.Combine(Environment.GetEnvironmentVariable("RX_STANDINS") ?? "/tmp/rx-standins", "mail", "new");

        public HttpClient As(Guid userId, string emailId)
        {
            var secret = Services.GetRequiredService<IConfiguration>()["AppSettings:Secret"];
            var client = CreateClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", SignIn.BearerToken.Issue(secret, userId, emailId));
            return client;
        }

        public async Task<AddUserResponse> Register(string emailId = null, string password = "first password")
        {
            // By default the address is built from a new GUID, so each call registers a fresh
            // user. A test passes emailId only to try an address again.
            var user = new AddUserRequest { FirstName = "Ann", LastName = "Lee", EmailID = emailId ?? $"{Guid.NewGuid():N}@example.com", Password = password, MobileNumber = "555-0101" };
            var response = await CreateClient().PostAsJsonAsync("api/User/AddUser", user);
            return await response.Content.ReadFromJsonAsync<AddUserResponse>();
        }

        public async Task<(AddUserResponse User, HttpClient Client)> SignedIn()
        {
            var user = await Register();
            Assert.True(user.Success);
            return (user, As(user.UserID, user.EmailID));
        }

        // The decoded bodies of the mails addressed to emailId.
        public static string[] MailsTo(string emailId)
        {
            // A mail counts when its text holds "To: " plus the address, ignoring case.
            // Quoted-printable soft line breaks (= at a line end) are removed and =3D is turned
            // back into =, so an href comes out whole.
            return Directory.GetFiles(MailFolder).Select(File.ReadAllText)
                .Where(mail => mail.Contains("To: " + emailId, StringComparison.OrdinalIgnoreCase))
                .Select(mail => Regex.Replace(mail, "=\r?\n", "").Replace("=3D", "="))
                .ToArray();
        }
    }
}
