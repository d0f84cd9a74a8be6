/*
 * Checks that gift cards one user sends through InsertCardReceiverDetails reach another user by
 * email address. The test signs in two fresh users, and the sender sends three cards. It then
 * reads back the receiver's wallet and received cards and both users' dashboard summaries and
 * compares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Rx.Entities;
using Xunit;

namespace Rx.Tests
{
    public class TransactionTests : IClassFixture<Api>
    {
        private readonly Api api;

        public TransactionTests(Api api)
        {
            this.api = api;
        }

        [Fact]
        public async Task SentCardsShowInTheReceiversWalletByPharmacyAndInBothDashboards()
        {
            var (_, sender) = await api.SignedIn();
            var (receiverUser, receiver) = await api.SignedIn();
            await Send(sender, receiverUser.EmailID, "b0000000-0000-0000-0000-000000000001", "d0000000-0000-0000-0000-000000000001", 25);
            // The address is upper-cased here, yet the card still lands with the receiver, so
            // matching on EmailID is expected to ignore case.
            await Send(sender, receiverUser.EmailID.ToUpperInvariant(), "b0000000-0000-0000-0000-000000000001", "d0000000-0000-0000-0000-000000000002", 50);
            await Send(sender, receiverUser.EmailID, "b0000000-0000-0000-0000-000000000002", "d0000000-0000-0000-0000-000000000003", 20);

            var wallet = await receiver.GetFromJsonAsync<List<ViewMyWalletResponse>>("api/Transaction/ViewMyWallet");
            var received = await receiver.GetFromJsonAsync<List<ViewMyReceivedCardsResponse>>("api/Transaction/ViewMyReceivedCards");

            // Wallet rows are totals per pharmacy. The two cards for the first product give
            // Walmart 25 + 50 = 75, and the card for the second product gives CVS 20. Rows are
            // expected in the order CVS, then Walmart.
            Assert.Equal(new[] { ("CVS", 20, "http://localhost/Images/Pharmacy\\CVS.png"), ("Walmart", 75, "http://localhost/Images/Pharmacy\\Walmart.png") },
                wallet.Select(w => (w.PharmacyName, w.TotalPrice, w.PharmacyLogoPath)));
            // ViewMyReceivedCards must agree with the wallet row for row on pharmacy id, total and
            // logo.
            Assert.Equal(wallet.Select(w => (w.PharmacyID, w.TotalPrice, w.PharmacyLogoPath)), received.Select(r => (r.PharmacyID, r.TotalPrice, r.PharmacyLogoPath)));
            var sent = await sender.GetFromJsonAsync<DashboardSummary>("api/Transaction/ViewDashboardSummary");
            var got = await receiver.GetFromJsonAsync<DashboardSummary>("api/Transaction/ViewDashboardSummary");
            // 95 = 25 + 50 + 20. The sender received nothing and the receiver sent nothing, so the
            // counts fall on opposite sides.
            Assert.Equal((3, 95m, 0, 0m), (sent.NoOfGiftCardsSent, sent.TotalSentValue, sent.NoOfGiftCardsReceived, sent.TotalReceivedValue));
            Assert.Equal((0, 0m, 3, 95m), (got.NoOfGiftCardsSent, got.TotalSentValue, got.NoOfGiftCardsReceived, got.TotalReceivedValue));
        }

        private static async Task Send(HttpClient sender, string emailId, string productId, string subProductId, decimal price)
        {
            var card = new CardReceiverDetailsRequest { EmailID = emailId, FirstName = "Bob", Message = "Get well", ProductID = Guid.Parse(productId), SubProductID = Guid.Parse(subProductId), Price = price };
            var status = await (await sender.PostAsJsonAsync("api/User/InsertCardReceiverDetails", card)).Content.ReadFromJsonAsync<StatusEntity>();
            Assert.True(status.Success);
            // A successful insert answers with a GUID in Message rather than with a text reply.
            Assert.True(Guid.TryParse(status.Message, out _));
        }
    }
}
