/*
 * Checks the pharmacy and product catalogue actions against fixed catalogue data. The pharmacy
 * list answers without sign-in, while the single pharmacy and the product list are read by a
 * freshly signed-in user. Logo URLs are the request host plus the pharmacy image folder, with a
 * backslash before the file name, as PharmacyImages spells out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Rx.Entities;
using Xunit;
using static Rx.Entities.ProductEntity;

namespace Rx.Tests
{
    public class CatalogueTests : IClassFixture<Api>
    {
        private const string PharmacyImages = "http://localhost/Images/Pharmacy\\";
        private const string WalmartCard = "b0000000-0000-0000-0000-000000000001";
        private readonly Api api;

        public CatalogueTests(Api api)
        {
            this.api = api;
        }

        [Fact]
        public async Task GetPharmacyListGivesEveryPharmacyWithItsLogoUrl()
        {
            var pharmacies = await api.CreateClient().GetFromJsonAsync<List<PharmacyEntity>>("api/Pharmacy/GetPharmacyList");

            Assert.Equal(new[] { "CVS", "Walgreens", "Walmart" }, pharmacies.Select(p => p.PharmacyName));
            // The last of the three pharmacies is Walmart, so its logo is expected as the folder
            // URL plus Walmart.png.
            Assert.Equal(PharmacyImages + "Walmart.png", pharmacies.Last().Logo);
        }

        [Fact]
        public async Task GetPharmacyGivesTheFirstPharmacy()
        {
            var (_, client) = await api.SignedIn();

            var pharmacy = await client.GetFromJsonAsync<PharmacyEntity>("api/Pharmacy/GetPharmacy");

            // Unlike the list, GetPharmacy returns the bare file name CVS.png as Logo, with no
            // folder URL in front.
            Assert.Equal(("CVS", "CVS.png"), (pharmacy.PharmacyName, pharmacy.Logo));
        }

        [Fact]
        public async Task GetProductListGivesProductsWithTheirSubProductsAndLogos()
        {
            var (_, client) = await api.SignedIn();

            var products = await client.GetFromJsonAsync<List<GetProductListResponse>>("api/Product/GetProductList");

            Assert.Equal(3, products.Count);
            var walmart = products.Single(p => p.ProductID == Guid.Parse(WalmartCard));
            Assert.Equal(new[] { "Walmart $25", "Walmart $50" }, walmart.SubProductList.Select(s => s.SubProductName));
            // Every sub-product must point back to the product it is listed under, so a join that
            // mixed sub-products across products fails here.
            Assert.All(products, p => Assert.All(p.SubProductList, s => Assert.Equal(p.ProductID, s.ProductID)));
            Assert.Equal((PharmacyImages + "Walmart_small.png", PharmacyImages + "Walmart_big.png"), (walmart.ProductLogoPath_Small, walmart.ProductLogoPath_Big));
        }

        [Fact]
        public async Task GetProductListFiltersByCategoryAndLeavesOutOneProduct()
        {
            var (_, client) = await api.SignedIn();

            // The two filters go in separate requests. The category filter leaves a single
            // product, and leaving out the WalmartCard product leaves the other two in the order
            // shown.
            var inCategory = await client.GetFromJsonAsync<List<GetProductListResponse>>("api/Product/GetProductList?categoryId=c0000000-0000-0000-0000-000000000002");
            var excluding = await client.GetFromJsonAsync<List<GetProductListResponse>>("api/Product/GetProductList?excludeProductID=" + WalmartCard);

            var wellness = Assert.Single(inCategory);
            Assert.Equal(("Walgreens Wellness Card", "Walgreens $20"), (wellness.ProductName, Assert.Single(wellness.SubProductList).SubProductName));
            Assert.Equal(new[] { "CVS Pharmacy Card", "Walgreens Wellness Card" }, excluding.Select(p => p.ProductName));
        }
    }
}
