/*
 * Contract for listing products within a category, adding products in bulk, editing or deleting
 * one, fetching one by ID, and adding, editing and listing the sub-products under a product.
 */
using Rx.Entities;
using System;
using System.Collections.Generic;
using static Rx.Entities.ProductEntity;

namespace Rx.Data.Interfaces
{
    public interface IProductRepository
    {
        /// <summary>
        /// Platform is optional and defaults to null.
        /// </summary>
        List<GetProductListResponse> GetProductList(Guid categoryId, Guid excludeProductID, string Platform = null);
        /// <summary>
        /// Returns a status typed over AddProduct rather than the plain StatusEntity the other
        /// writes return.
        /// </summary>
        StatusEntity<AddProduct> AddMultipleProducts(List<AddProduct> requestList);
        StatusEntity EditOrDeleteProduct(EditOrDeleteProductRequest request);
        GetProductListResponse GetProductByProductId(Guid productId);
        StatusEntity AddSubProducts(List<AddSubProduct> requestList);
        StatusEntity EditSubProduct(EditSubProductRequest request);
        List<GetSubProductListResponse> GetSubProduct(Guid ProductID);
    }
}
