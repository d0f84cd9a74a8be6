/*
 * Checks the Charge action end to end. A signed-in user pays for two gift cards for the same
 * receiver, one with ToSaveCard set and one without. The test then reads back the saved cards and
 * the dashboard summary. These show that only the first card was kept and that both sends were
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Rx.Entities;
using Xunit;

namespace Rx.Tests
{
    public class PaymentTests : IClassFixture<Api>
    {
        private readonly Api api;

        public PaymentTests(Api api)
        {
            this.api = api;
        }

        [Fact]
        public async Task ChargeLogsThePaymentRecordsTheReceiverAndSavesTheCardOnlyWhenAsked()
        {
            var (_, client) = await api.SignedIn();
            var receiver = $"{Guid.NewGuid():N}@example.com";

            // The two charges use different last four digits, so the one saved card can be told
            // apart as the one asked to be saved.
            var saved = await Charge(client, receiver, toSaveCard: true, last4: "4242");
            var unsaved = await Charge(client, receiver, toSaveCard: false, last4: "1111");

            // The billing stand-in answers unpaid; the log's status comes back.
            Assert.Equal((true, "pending"), (saved.Success, saved.Message));
            Assert.Equal((true, "pending"), (unsaved.Success, unsaved.Message));
            // Assert.Single proves the unsaved charge added no card. The saved card keeps the
            // CardId, last four digits and expiry that were sent, plus a customer id from the
            // billing library's customer service.
            var card = Assert.Single(await client.GetFromJsonAsync<List<PaymentCardDetailsEntity>>("api/User/GetCardList"));
            Assert.Equal(("4242", "card_4242", 12, 2030), (card.Last4, card.CardId, card.ExpirationMonth, card.ExpirationYear));
            Assert.StartsWith("cus_", card.CustomerId);
            var summary = await client.GetFromJsonAsync<DashboardSummary>("api/Transaction/ViewDashboardSummary");
            // The summary adds up the receiver Price, not the charge Amount: 25 + 20 = 45 over 2
            // cards, although each charge asked for 20.
            Assert.Equal((2, 45m), (summary.NoOfGiftCardsSent, summary.TotalSentValue));
        }

        private static async Task<StatusEntity> Charge(System.Net.Http.HttpClient client, string receiver, bool toSaveCard, string last4)
        {
            var details = new PaymentCardDetailsEntity
            {
                Amount = 20,
                Currency = "usd",
                Token = "tok_" + last4,
                CardId = "card_" + last4,
                Last4 = last4,
                ExpirationMonth = 12,
                ExpirationYear = 2030,
                ToSaveCard = toSaveCard,
                ReceiverDetails = new CardReceiverDetailsRequest
                {
                    EmailID = receiver,
                    FirstName = "Bob",
                    ProductID = Guid.Parse("b0000000-0000-0000-0000-000000000002"),
                    SubProductID = Guid.Parse("d0000000-0000-0000-0000-000000000003"),
                    Price = toSaveCard ? 25 : 20
                }
            };
            return await (await client.PostAsJsonAsync("api/Payment/Charge", details)).Content.ReadFromJsonAsync<StatusEntity>();
        }
    }
}
