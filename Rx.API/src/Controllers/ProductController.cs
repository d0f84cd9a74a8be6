/*
 * Serves a product list over HTTP GET for signed-in users. It fetches rows from the repository,
 * filtered by a category and an excluded product, then fills in each row's small and big logo
 * paths. Each path joins the app base URL, the configured image folder and the row's own logo file
 * name. Any exception is logged with the controller and action names, then rethrown.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Rx.API.Logging;
using Rx.API.Middleware;
using Rx.Data.Interfaces;
using Rx.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using static Rx.Entities.ProductEntity;

namespace Rx.API.Controllers
{
    /// <summary>
    /// Every action here needs a signed-in user.
    /// </summary>
    [Authorize]
    public class ProductController : BaseController
    {
        private readonly IProductRepository _productRepository;
        private readonly IConfiguration _configuration;

        public ProductController(IProductRepository productRepository, IConfiguration configuration)
        {
            _productRepository = productRepository;
            this._configuration = configuration;
        }
        #region Home
        [HttpGet("GetProductList")]
        public async Task<List<GetProductListResponse>> GetProductList(Guid categoryId, Guid excludeProductID)
        {
            // The base URL is read once, before the loop, so every row gets the same prefix.
            string appBaseUrl = MyHttpContext.AppBaseUrl;
            try
            {
                // Empty categoryId or excludeProductID values are passed to the repository
                // unchanged.
                List<GetProductListResponse> productList = _productRepository.GetProductList(categoryId, excludeProductID);
                foreach (var product in productList)
                {
                    product.ProductLogoPath_Small = Path.Combine(appBaseUrl, _configuration.GetValue<string>("Images:PharmacyImageFolder")) + "\\" + product.ProductLogoName_Small;
                    product.ProductLogoPath_Big = Path.Combine(appBaseUrl, _configuration.GetValue<string>("Images:PharmacyImageFolder")) + "\\" + product.ProductLogoName_Big;
                }
                // Rows are changed in place, so the list the repository returned is the one sent
                // back.
                return productList;
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("ProductController", "GetProductList", ex);
                // "throw ex" resets the stack trace to this line.
                throw ex;
            }
        }

        #endregion
    }
}
