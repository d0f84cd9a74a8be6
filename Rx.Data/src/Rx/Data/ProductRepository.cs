/*
 * Reads and writes products and sub-products through Dapper stored procedures on the inherited
 * connection `con`. GetProductList runs two queries and attaches sub-products to their products in
 * memory by ProductID. The bulk add methods loop over their request list and make one procedure
 * call per item. AddMultipleProducts and EditOrDeleteProduct share
 * [Product].[AddEditAndDeleteProduct], and only the edit path sends @Action. Every method except
 * GetProductByProductId wraps its work in a catch that rethrows.
 */
using Dapper;
using Microsoft.Extensions.Configuration;
using Rx.Data.Interfaces;
using Rx.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Rx.Data
{
    public class ProductRepository : BaseRepository, IProductRepository
    {
        public ProductRepository(IConfiguration configuration)
               : base(configuration)
        {

        }

        public List<ProductEntity.GetProductListResponse> GetProductList(Guid categoryId, Guid excludeProductID, string Platform=null)
        {
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@CategoryID", categoryId);
                parameter.Add("@ExcludeProductID", excludeProductID);
                // The sub-product query runs before @Platform is added, so it receives only
                // @CategoryID and @ExcludeProductID. Moving the next line above this one would
                // also send @Platform to GetSubProductList.
                List<ProductEntity.GetSubProductListResponse> subProductList = con.Query<ProductEntity.GetSubProductListResponse>("[Product].[GetSubProductList]", parameter, commandType: CommandType.StoredProcedure).ToList();
                // Reuses the same parameter set, so the product list procedure gets the two
                // earlier values plus @Platform. When Platform is null, a null value is sent.
                parameter.Add("@Platform", Platform);
                List<ProductEntity.GetProductListResponse> productList = con.Query<ProductEntity.GetProductListResponse>("[Product].[GetProductList]", parameter, commandType: CommandType.StoredProcedure).ToList();
                // Every product gets a new, non-null SubProductList, even when nothing matches.
                // For example, products A and B with sub-product rows (A,x), (B,y), (A,z) end up
                // with A=[x,z] and B=[y]. The cost is products times sub-products comparisons.
                foreach (var item in productList)
                {
                    item.SubProductList = new List<ProductEntity.GetSubProductListResponse>();
                    foreach (var item2 in subProductList)
                    {
                        if (item2.ProductID == item.ProductID)
                        {
                            item.SubProductList.Add(item2);

                        }
                    }
                }

                return productList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Inserts products one call at a time and collects the ones the procedure rejects. The
        /// returned status always has Success false and an empty message. Its Result holds the
        /// failed items, and that list is empty when every insert succeeded.
        /// </summary>
        public StatusEntity<ProductEntity.AddProduct> AddMultipleProducts(List<ProductEntity.AddProduct> requestList)
        {
            StatusEntity<ProductEntity.AddProduct> statusEntity = new StatusEntity<ProductEntity.AddProduct>(false, "", null);
            List<ProductEntity.AddProduct> productErrorList = new List<ProductEntity.AddProduct>();
            try
            {
                foreach (var item in requestList)
                {
                    var parameter = new DynamicParameters();
                    parameter.Add("@UserID", item.UserID);
                    parameter.Add("@CategoryID", item.CategoryID);
                    parameter.Add("@ProductName", item.ProductName);
                    parameter.Add("@ProductDescription", item.ProductDescription);
                    parameter.Add("@MinimumPrice", item.MinimumPrice);
                    parameter.Add("@MaximumPrice", item.MaximumPrice);
                    parameter.Add("@ProductImage", item.ProductImage);
                    // No @ProductID or @Action is sent here, unlike EditOrDeleteProduct, which
                    // calls the same procedure.
                    IEnumerable<StatusEntity> data = con.Query<StatusEntity>("[Product].[AddEditAndDeleteProduct]", parameter, commandType: CommandType.StoredProcedure);
                    StatusEntity result = data.FirstOrDefault();
                    // If the procedure returns no row, result is null and this line throws
                    // NullReferenceException.
                    if (!result.Success)
                    {
                        // Builds a new AddProduct copy for the error list. UserID is not copied
                        // into it.
                        productErrorList.Add(new ProductEntity.AddProduct { CategoryID = item.CategoryID, ProductName = item.ProductName, ProductDescription = item.ProductDescription, MinimumPrice = item.MinimumPrice, MaximumPrice = item.MaximumPrice, ProductImage = item.ProductImage });
                    }
                }
                statusEntity.Result = productErrorList;
                return statusEntity;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public StatusEntity EditOrDeleteProduct(ProductEntity.EditOrDeleteProductRequest request)
        {
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", request.UserID);
                parameter.Add("@CategoryID", request.CategoryID);
                parameter.Add("@ProductID", request.ProductID);
                parameter.Add("@ProductName", request.ProductName);
                parameter.Add("@ProductDescription", request.ProductDescription);
                parameter.Add("@MinimumPrice", request.MinimumPrice);
                parameter.Add("@MaximumPrice", request.MaximumPrice);
                parameter.Add("@ProductImage", request.ProductImage);
                parameter.Add("@Action", request.Action);
                IEnumerable<StatusEntity> data = con.Query<StatusEntity>("[Product].[AddEditAndDeleteProduct]", parameter, commandType: CommandType.StoredProcedure);
                return data.FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the sub-products for one product. The list is empty when none exist.
        /// </summary>
        public List<ProductEntity.GetSubProductListResponse> GetSubProduct(Guid ProductID)
        {
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@ProductID", ProductID);
                return con.Query<ProductEntity.GetSubProductListResponse>("[Product].[GetSubProduct]", parameter, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes each sub-product in turn and returns only the status of the last call. For
        /// example, with three items where the second fails and the third succeeds, the caller sees
        /// success. An empty list returns the initial status of false with an empty message.
        /// </summary>
        public StatusEntity AddSubProducts(List<ProductEntity.AddSubProduct> requestList)
        {
            StatusEntity status = new StatusEntity(false, "");
            try
            {
                foreach (var item in requestList)
                {
                    var parameter = new DynamicParameters();
                    parameter.Add("@SubProductID", item.SubProductID);
                    parameter.Add("@ProductID", item.ProductID);
                    // This procedure takes the name as @Name, whereas EditSubProduct sends
                    // @SubProductName to its own procedure.
                    parameter.Add("@Name", item.SubProductName);
                    parameter.Add("@IsActive", item.IsActive);
                    parameter.Add("@UserID", item.UserID);
                   
                    status = con.Query<StatusEntity>("[Product].[AddAndUpdateSubProduct]", parameter, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
                return status;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    


        /// <summary>
        /// Updates one sub-product and returns the first status row, or null if the procedure
        /// returns none.
        /// </summary>
        public StatusEntity EditSubProduct(ProductEntity.EditSubProductRequest request)
        {
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@UserID", request.UserID);
                parameter.Add("@ProductID", request.ProductID);
                parameter.Add("@SubProductID", request.SubProductID);
                parameter.Add("@SubProductName", request.SubProductName);
                parameter.Add("@IsActive", request.IsActive);
                IEnumerable<StatusEntity> data = con.Query<StatusEntity>("[Product].[EditSubProduct]", parameter, commandType: CommandType.StoredProcedure);
                return data.FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The placeholder object created first is replaced by FirstOrDefault, so an unknown id
        /// returns null, not an empty product. SubProductList is not filled here, unlike in
        /// GetProductList.
        /// </summary>
        public ProductEntity.GetProductListResponse GetProductByProductId(Guid productId)
        {
            ProductEntity.GetProductListResponse product = new ProductEntity.GetProductListResponse();
            try
            {
                var parameter = new DynamicParameters();
                parameter.Add("@productId", productId);
                product = con.Query<ProductEntity.GetProductListResponse>("[product].[GetProductById]",parameter, commandType: CommandType.StoredProcedure).FirstOrDefault();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return product;
        }
    }
}
