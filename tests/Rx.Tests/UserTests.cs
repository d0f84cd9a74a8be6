/*
 * Exercises the user account actions through the Api fixture: registration and its verification
 * mail, duplicate emails, unknown verification keys, profile update, password change and profile
 * image upload. Each test registers its own user with a fresh address, so tests that share the
 * fixture do not see each other's accounts. Mail is found by reading the folder the API writes to.
 * The image tests also read and delete the stored files under the content root.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Rx.Entities;
using Xunit;

namespace Rx.Tests
{
    public class UserTests : IClassFixture<Api>
    {
        private readonly Api api;

        public UserTests(Api api)
        {
            this.api = api;
        }

        [Fact]
        public async Task AddUserMailsAVerificationLinkThatVerifies()
        {
            var user = await api.Register();

            Assert.True(user.Success);
            Assert.NotEqual(Guid.Empty, user.UserID);
            // Exactly one mail must reach the new address. The link is the first href in its
            // decoded body.
            var mail = Assert.Single(Api.MailsTo(user.EmailID));
            var link = Regex.Match(mail, "href=\"([^\"]+)\"").Groups[1].Value;
            // The link must carry the same EmailTempKey that AddUser returned, so the key in the
            // mail and the key in the response agree.
            Assert.EndsWith("/api/User/VerificationMailID?EmailTempKey=" + user.EmailTempKey, link);
            // Only the path and query are requested, because the client from CreateClient talks to
            // the in-process server whatever host the mailed link names.
            var verified = await api.CreateClient().GetFromJsonAsync<StatusEntity>(new Uri(link).PathAndQuery);
            Assert.True(verified.Success);
        }

        [Fact]
        public async Task AddUserRefusesARegisteredEmailAndSendsNoMail()
        {
            var first = await api.Register();

            // The same address in upper case must still be refused. MailsTo also matches the
            // address ignoring case, so a mail sent for this second attempt would raise the count
            // above one.
            var again = await api.Register(first.EmailID.ToUpperInvariant());

            Assert.False(again.Success);
            Assert.Single(Api.MailsTo(first.EmailID));
        }

        [Fact]
        public async Task VerificationMailIDRefusesAnUnknownKey()
        {
            var status = await api.CreateClient().GetFromJsonAsync<StatusEntity>("api/User/VerificationMailID?EmailTempKey=unknown");

            Assert.False(status.Success);
        }

        [Fact]
        public async Task UpdateUserByUserIdChangesWhatGetUserByUserIdShows()
        {
            var (user, client) = await api.SignedIn();
            var before = await client.GetFromJsonAsync<UserEntity>("api/User/GetUserByUserId");
            Assert.Equal(user.EmailID, before.EmailID);

            // No EmailID or Id is sent, so the user to change comes from the bearer token. The
            // check below shows that the Id stays that of the registered user.
            var changes = new UserEntity { FirstName = "Anne", LastName = "Lee", MobileNumber = "555-0199", Gender = "F", DOB = new DateTime(1990, 4, 5) };
            var status = await (await client.PostAsJsonAsync("api/User/UpdateUserByUserId", changes)).Content.ReadFromJsonAsync<StatusEntity>();

            Assert.True(status.Success);
            var after = await client.GetFromJsonAsync<UserEntity>("api/User/GetUserByUserId");
            Assert.Equal((user.UserID, "Anne", "555-0199", "F", new DateTime(1990, 4, 5)), (after.Id, after.FirstName, after.MobileNumber, after.Gender, after.DOB));
        }

        [Fact]
        public async Task ChangePasswordNeedsTheOldPassword()
        {
            var (_, client) = await api.SignedIn();

            var wrong = new ChangePasswordRequest { OldPassword = "not it", NewPassword = "second password" };
            Assert.False((await (await client.PostAsJsonAsync("api/User/ChangePassword", wrong)).Content.ReadFromJsonAsync<StatusEntity>()).Success);
            var right = new ChangePasswordRequest { OldPassword = "first password", NewPassword = "second password" };
            Assert.True((await (await client.PostAsJsonAsync("api/User/ChangePassword", right)).Content.ReadFromJsonAsync<StatusEntity>()).Success);
            // Repeating the same request fails because the old password is now "second password".
            // Register's default password was "first password".
            Assert.False((await (await client.PostAsJsonAsync("api/User/ChangePassword", right)).Content.ReadFromJsonAsync<StatusEntity>()).Success);
        }

        [Fact]
        public async Task ProfileImageIsStoredAndShownOnTheUser()
        {
            var (_, client) = await api.SignedIn();
            var image = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            var form = new MultipartFormDataContent { { new ByteArrayContent(image), "file", "me.jpg" } };

            var status = await (await client.PostAsync("api/User/ProfileImage", form)).Content.ReadFromJsonAsync<StatusEntity>();

            Assert.True(status.Success);
            // The returned URL separates folders with backslashes, so the file name is the part
            // after the last backslash. It names a file under ContentRootPath/ProfileImages.
            var name = status.Message.Split('\\').Last();
            Assert.StartsWith("http://localhost/ProfileImages", status.Message);
            var file = Path.Combine(api.Services.GetRequiredService<IWebHostEnvironment>().ContentRootPath, "ProfileImages", name);
            try
            {
                Assert.Equal(image, File.ReadAllBytes(file));
                // Fetching the URL with forward slashes must serve the same bytes the file holds.
                Assert.Equal(image, await client.GetByteArrayAsync(status.Message.Replace('\\', '/')));
                Assert.Equal(status.Message, (await client.GetFromJsonAsync<UserEntity>("api/User/GetUserByUserId")).ProfileImage);
            }
            finally
            {
                // Clean-up runs even when an assertion fails. The folder is removed only when this
                // upload left it empty, so files from other tests stay in place.
                File.Delete(file);
                if (!Directory.EnumerateFileSystemEntries(Path.GetDirectoryName(file)).Any())
                    Directory.Delete(Path.GetDirectoryName(file));
            }
        }

        [Fact]
        public async Task ProfileImagesUploadedTogetherByTwoUsersStayApart()
        {
            var clients = new[] { (await api.SignedIn()).Client, (await api.SignedIn()).Client };
            var images = new[] { new byte[] { 0xFF, 0xD8, 1 }, new byte[] { 0xFF, 0xD8, 2 } };

            // Both uploads start before either is awaited, so the two requests may be handled at
            // the same time. Each still needs its own URL and its own bytes.
            var uploads = await Task.WhenAll(clients.Select((client, i) => client.PostAsync("api/User/ProfileImage", new MultipartFormDataContent { { new ByteArrayContent(images[i]), "file", "me.jpg" } })));
            var urls = await Task.WhenAll(uploads.Select(async upload => (await upload.Content.ReadFromJsonAsync<StatusEntity>()).Message.Replace('\\', '/')));

            try
            {
                Assert.NotEqual(urls[0], urls[1]);
                Assert.Equal(images[0], await clients[0].GetByteArrayAsync(urls[0]));
                Assert.Equal(images[1], await clients[1].GetByteArrayAsync(urls[1]));
            }
            finally
            {
                // Only the two uploaded files are deleted; the ProfileImages folder is left in
                // place.
                var folder = Path.Combine(api.Services.GetRequiredService<IWebHostEnvironment>().ContentRootPath, "ProfileImages");
                foreach (var url in urls)
                    File.Delete(Path.Combine(folder, url.Split('/').Last()));
            }
        }
    }
}
