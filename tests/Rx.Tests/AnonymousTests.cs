/*
 * Checks which API actions answer a client that carries no bearer token: the two user test actions
 * and the pharmacy image URL answer, while the wallet action refuses. Each test builds its own
 * client from the shared Api fixture.
 */
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace Rx.Tests
{
    public class AnonymousTests : IClassFixture<Api>
    {
        private readonly Api api;

        public AnonymousTests(Api api)
        {
            this.api = api;
        }

        [Fact]
        public async Task TestActionsAnswerWithoutSignIn()
        {
            var client = api.CreateClient();
            Assert.Equal("string", await client.GetStringAsync("api/User/Test"));
            Assert.Equal("Success", await client.GetStringAsync("api/User/Test2?TestParam1=x"));
        }

        [Fact]
        public async Task ImageUrlPointsUnderThePharmacyImageFolder()
        {
            var url = await api.CreateClient().GetStringAsync("api/Pharmacy/GetImageURL");
            Assert.StartsWith("http://localhost/Images/Pharmacy", url);
            Assert.EndsWith("Walmart.png", url);
        }

        [Fact]
        public async Task SignedInActionRefusesARequestWithoutToken()
        {
            var response = await api.CreateClient().GetAsync("api/Transaction/ViewMyWallet");
            // Only the status code is checked; the body of the refusal is not read.
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }
    }
}
