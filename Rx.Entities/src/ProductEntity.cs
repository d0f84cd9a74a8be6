/*
 * Nests the product and sub-product request and response shapes inside ProductEntity, which has no
 * members of its own and only scopes their names, as in ProductEntity.AddProduct. A listed product
 * holds its sub-products inline, and the edit requests inherit the add shapes, adding only the
 * fields that pick the record and the action.
 */
using System;
using System.Collections.Generic;

namespace Rx.Entities
{
    public class ProductEntity
    {
        public class GetProductListResponse
        {
            public Guid ProductID { get; set; }
            public Guid CategoryID { get; set; }
            public string ProductName { get; set; }
            public string ProductDescription { get; set; }
            public decimal MinimumPrice { get; set; }
            public decimal MaximumPrice { get; set; }
            public string ProductLogoName_Small { get; set; }
            public string ProductLogoName_Big { get; set; }
            public string ProductLogoPath_Small { get; set; }
            public string ProductLogoPath_Big { get; set; }
            /// <summary>
            /// There is one list per product, so a response carries each product together with its
            /// sub-products.
            /// </summary>
            public List<GetSubProductListResponse> SubProductList { get; set; }
        }

        public class GetSubProductListResponse
        {
            public Guid SubProductID { get; set; }
            public Guid ProductID { get; set; }
            public string SubProductName { get; set; }
        }

        public class AddProduct
        {
            public Guid UserID { get; set; }
            public Guid CategoryID { get; set; }
            public string ProductName { get; set; }
            public string ProductDescription { get; set; }
            public decimal MinimumPrice { get; set; }
            public decimal MaximumPrice { get; set; }
            public string ProductImage { get; set; }
        }

        /// <summary>
        /// Holds every AddProduct field plus ProductID and Action; which Action texts are accepted
        /// is not checked here.
        /// </summary>
        public class EditOrDeleteProductRequest : AddProduct
        {
            public Guid ProductID { get; set; }
            public string Action { get; set; }
        }

        public class AddSubProduct
        {
            public Guid SubProductID { get; set; }
            public Guid ProductID { get; set; }
            public string SubProductName { get; set; }
            public bool IsActive { get; set; }
            public Guid UserID { get; set; }
        }

        /// <summary>
        /// Adds nothing, so an edit has the same fields as an add, SubProductID and IsActive
        /// included.
        /// </summary>
        public class EditSubProductRequest : AddSubProduct
        {
        }
    }
}
