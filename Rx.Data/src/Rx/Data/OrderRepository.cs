/*
 * Reads a company's orders, invoices and inventory, and updates an order's status, by calling SQL
 * Server stored procedures through Dapper on the connection `con` inherited from BaseRepository.
 * The order and invoice readers receive flat rows, one per product line, with the header columns
 * repeated on each row. They group those rows by OrderID or InvoiceID, copy the header fields from
 * the first row of each group, and attach a Product list built from every row in that group. The
 * inventory and invoice-detail readers return the rows as they come, and the two update methods
 * return the first status row the procedure produces.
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
    /// <summary>
    /// Order Record
    /// </summary>
    public class OrderRepository : BaseRepository, IOrderRepository
    {

        /// <summary>
        /// Only passes the configuration to BaseRepository; every query below uses the `con`
        /// connection that the base class provides.
        /// </summary>
        public OrderRepository(IConfiguration configuration) : base(configuration)
        {

        }
        #region CRUD Methods
        /// <summary>
        /// Get Orders list
        /// </summary>
        /// <param name="CompanyID"></param>
        /// <returns></returns>
        public List<OrderResponse> getOrders(Guid CompanyID)
        {

            // To hold the return result
            List<OrderResponse> ret = new List<OrderResponse>();
            // Receives one grouped OrderResponse per distinct OrderID; this list is what the
            // caller gets back.
            List<OrderResponse> retorders = new List<OrderResponse>();
            // Replaced with a fresh list for each order group below, so no two orders share one
            // product list.
            List<Product> products = new List<Product>();
            try
            {
                var values = new DynamicParameters();
                values.Add("@CompanyID", CompanyID);
                // Dapper's positional arguments here are: no transaction, buffered results (true),
                // the default command timeout (null) and CommandType.StoredProcedure. Buffering
                // reads all rows into memory, and the grouping below then scans them several
                // times.
                ret = con.Query<OrderResponse>("[Organisation].[GetOrders]", values, null, true, null, CommandType.StoredProcedure).ToList();

             
                // GroupBy keeps groups in the order each OrderID first appears, and every header
                // value comes from that group's first row. TotalOrder is derived rather than read:
                // for example, GrandTotal 110 and AdminFee 10 give TotalOrder 100.
                foreach (var item in ret.GroupBy(x => new {x.OrderID}).Select(x => new OrderResponse { OrderID = x.Key.OrderID, PurchaseOrderID = x.FirstOrDefault().PurchaseOrderID, Status = x.FirstOrDefault().Status, FirstName = x.FirstOrDefault().FirstName, LastName = x.FirstOrDefault().LastName, EmailID = x.FirstOrDefault().EmailID, TotalAmount = x.FirstOrDefault().TotalAmount, OrderdDate = x.FirstOrDefault().OrderdDate, ProductLogo = x.FirstOrDefault().ProductLogo,  TotalOrder = x.FirstOrDefault().GrandTotal - x.FirstOrDefault().AdminFee , AdminFee = x.FirstOrDefault().AdminFee, GrandTotal = x.FirstOrDefault().GrandTotal, ReferenceNumber = x.FirstOrDefault().ReferenceNumber, PaymentMethod = x.FirstOrDefault().PaymentMethod, CardNumber = x.FirstOrDefault().CardNumber }).ToList())
                {
                    // Scans every row again for each group, so the cost grows with orders times
                    // rows. For example, rows with OrderIDs A, A, B give two groups; A collects
                    // two rows and B collects one.
                    List<OrderResponse> vals = ret.Where(x => x.OrderID == item.OrderID).ToList();
                    products = new List<Product>();
                    foreach (OrderResponse prod in vals)
                    {
                        // Each row becomes one product line carrying its own price, quantity and
                        // IDs; LogoPath is always set to an empty string here.
                        products.Add(new Product { ProductName = prod.ProductName , subproductId = prod.SubProductID,  productId = prod.ProductID, PurchaseOrderID = prod.PurchaseOrderID, UnitPrice = prod.UnitPrice, Quantity = prod.Quantity, TotalAmount = prod.TotalAmount, ProductLogo = prod.ProductLogo, LogoPath = "" });
                    }
                    // Builds the returned order from the grouped header and attaches the product
                    // list built for this group only.
                    retorders.Add(new OrderResponse { OrderID = item.OrderID, Status = item.Status, TotalAmount = item.TotalAmount, PurchaseOrderID = item.PurchaseOrderID, InvoiceNumber = item.InvoiceNumber, CompanyID = item.CompanyID, OrderdDate = item.OrderdDate, product = products, FirstName = item.FirstName, LastName = item.LastName, EmailID = item.EmailID, TotalOrder = item.TotalOrder, AdminFee = item.AdminFee, GrandTotal = item.GrandTotal, ReferenceNumber = item.ReferenceNumber, PaymentMethod = item.PaymentMethod, CardNumber = item.CardNumber });                 
                }


            }
            catch (Exception ex)
            {
                // Nothing is handled here; any database or mapping exception goes to the caller,
                // and no partial list is returned.
                throw ex;
            }
            // If the procedure returns no rows, the caller gets an empty list, not null.
            return retorders;
        }

        /// <summary>
        /// Return the Invoice Group
        /// </summary>
        /// <param name="CompanyID"></param>
        /// <returns></returns>
        public List<Invoice> GetInvoice(Guid CompanyID)
        {
            GroupInvoiceWithAddressDetails reb = new GroupInvoiceWithAddressDetails();
            List<Invoice> ret = new List<Invoice>();
            List<Invoice> vats = new List<Invoice>();
            List<Product> products = new List<Product>();
            
            try
            {
                var values = new DynamicParameters();
                values.Add("@CompanyID", CompanyID);
                // Each returned row is one product line of an invoice, with the invoice header and
                // billing address repeated on every row.
                ret = con.Query<Invoice>("[Organisation].[GetInvoice]", values, null, true, null, CommandType.StoredProcedure).ToList();

                // Groups by InvoiceID and takes every header and address field from the group's
                // first row. Unlike getOrders, GrandTotal and AdminFee are copied as they are, and
                // nothing is derived from them.
                foreach (var item in ret.GroupBy(x => new {x.InvoiceID}).Select(x => new Invoice { InvoiceID = x.Key.InvoiceID, PurchaseOrderID = x.FirstOrDefault().PurchaseOrderID,  InvoiceNumber = x.FirstOrDefault().InvoiceNumber, ProductName = x.FirstOrDefault().ProductName, ProductLogo = x.FirstOrDefault().ProductLogo, InvoiceDate = x.FirstOrDefault().InvoiceDate, Paid = x.FirstOrDefault().Paid, GrandTotal = x.FirstOrDefault().GrandTotal,  AdminFee = x.FirstOrDefault().AdminFee, Amount = x.FirstOrDefault().Amount, TotalAmount = x.FirstOrDefault().TotalAmount, UnitPrice = x.FirstOrDefault().UnitPrice, OrderCreatedBy = x.FirstOrDefault().OrderCreatedBy, CompanyName = x.FirstOrDefault().CompanyName, Street1 = x.FirstOrDefault().Street1, Street2 = x.FirstOrDefault().Street2, City = x.FirstOrDefault().City, State = x.FirstOrDefault().State, Zip = x.FirstOrDefault().Zip, ReferenceNumber = x.FirstOrDefault().ReferenceNumber, PaymentMethod = x.FirstOrDefault().PaymentMethod, CardNumber = x.FirstOrDefault().CardNumber }).ToList())
                {
                    // Collects every row that shares this InvoiceID; each one becomes a product
                    // line of the invoice.
                    List<Invoice> vals = ret.Where(x => x.InvoiceID == item.InvoiceID).ToList();
                    products = new List<Product>();
                    foreach (Invoice prod in vals)
                    {
                        // These invoice product lines set no product or sub-product IDs, only
                        // name, price, quantity, total and logo.
                        products.Add(new Product { ProductName = prod.ProductName, PurchaseOrderID = prod.PurchaseOrderID, UnitPrice = prod.UnitPrice, Quantity = prod.Quantity, TotalAmount = prod.TotalAmount, ProductLogo = prod.ProductLogo, LogoPath = "" });
                    }
                    // One Invoice per distinct InvoiceID is added, in first-appearance order, each
                    // with its own product list.
                    vats.Add(new Invoice { InvoiceID = item.InvoiceID, PurchaseOrderID = item.PurchaseOrderID,  InvoiceNumber = item.InvoiceNumber, ProductName = item.ProductName, ProductLogo = item.ProductLogo, InvoiceDate = item.InvoiceDate, Paid = item.Paid, Amount = item.Amount, product = products,  GrandTotal = item.GrandTotal,  AdminFee = item.AdminFee , OrderCreatedBy = item.OrderCreatedBy, CompanyName = item.CompanyName, Street1 = item.Street1, Street2 = item.Street2, City = item.City, State = item.State, Zip = item.Zip, ReferenceNumber = item.ReferenceNumber, PaymentMethod = item.PaymentMethod, CardNumber = item.CardNumber });
                }
                
               
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Returns an empty list when the procedure yields no rows.
            return vats;
        }

       
        /// <summary>
        /// Get Inventory
        /// </summary>
        /// <param name="CompanyID"></param>
        /// <returns></returns>
        public List<Inventory> GetInventory(Guid CompanyID)
        {

            // To hold the return result
            List<Inventory> ret = new List<Inventory>();
            try
            {
                var values = new DynamicParameters();
                values.Add("@CompanyID", CompanyID);
                // Rows are returned as the procedure produces them, with no grouping or derived
                // values.
                ret = con.Query<Inventory>("[Organisation].[GetInventory]", values, null, true, null, CommandType.StoredProcedure).ToList();
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// The alphabet value and the company ID are passed straight to the procedure, which does
        /// the filtering. The rows are then grouped by OrderID in the same way as getOrders.
        /// </summary>
        public List<AllOrderResponse> GetOrderList(string alphabet, Guid companyID)
        {

            // To hold the return result
            List<AllOrderResponse> ret = new List<AllOrderResponse>();
            List<AllOrderResponse> retorders = new List<AllOrderResponse>();
            List<Product> products = new List<Product>();
            try
            {
                var values = new DynamicParameters();
                values.Add("@Alphabet", alphabet);
                values.Add("@CompanyID", companyID);
                // Uses the procedure in the Transaction schema, while getOrders reads from the
                // Organisation schema.
                ret = con.Query<AllOrderResponse>("[Transaction].[GetOrdersList]", values, null, true, null, CommandType.StoredProcedure).ToList();


                // GrandTotal is set to 0 here and computed only when the returned order is built.
                // TotalOrder and AdminFee are read from the first row, not derived.
                foreach (var item in ret.GroupBy(x => new { x.OrderID }).Select(x => new AllOrderResponse { OrderID = x.Key.OrderID, PurchaseOrderID = x.FirstOrDefault().PurchaseOrderID, CompanyName = x.FirstOrDefault().CompanyName, Status = x.FirstOrDefault().Status, FirstName = x.FirstOrDefault().FirstName, LastName = x.FirstOrDefault().LastName, EmailID = x.FirstOrDefault().EmailID, TotalAmount = x.FirstOrDefault().TotalAmount, OrderDate = x.FirstOrDefault().OrderDate, CreatedDate = x.FirstOrDefault().CreatedDate, ProductLogo = x.FirstOrDefault().ProductLogo, TotalOrder = x.FirstOrDefault().TotalOrder, AdminFee = x.FirstOrDefault().AdminFee, GrandTotal = 0 }).ToList())
                {
                    List<AllOrderResponse> vals = ret.Where(x => x.OrderID == item.OrderID).ToList();
                    products = new List<Product>();
                    foreach (AllOrderResponse prod in vals)
                    {
                        // Each row of the group becomes one product line with its product and
                        // sub-product IDs.
                        products.Add(new Product { ProductName = prod.ProductName, subproductId = prod.SubProductID, productId = prod.ProductID, PurchaseOrderID = prod.PurchaseOrderID, UnitPrice = prod.UnitPrice, Quantity = prod.Quantity, TotalAmount = prod.TotalAmount, ProductLogo = prod.ProductLogo, LogoPath = "" });
                    }
                    // GrandTotal is derived the opposite way from getOrders: TotalOrder 100 plus
                    // AdminFee 10 gives GrandTotal 110.
                    retorders.Add(new AllOrderResponse { OrderID = item.OrderID, Status = item.Status, CompanyName = item.CompanyName, TotalAmount = item.TotalAmount, PurchaseOrderID = item.PurchaseOrderID, InvoiceNumber = item.InvoiceNumber, CompanyID = item.CompanyID, OrderDate = item.OrderDate, product = products, FirstName = item.FirstName, LastName = item.LastName, EmailID = item.EmailID, TotalOrder = item.TotalOrder, AdminFee = item.AdminFee, GrandTotal = item.TotalOrder + item.AdminFee });
                }


            }
            catch (Exception ex)
            {
                // Exceptions go to the caller unchanged in meaning; no partial list is returned.
                throw ex;
            }
            return retorders;
        }


        /// <summary>
        /// Return the Invoice Group
        /// </summary>
        /// <param name="companyID"></param>
        /// <returns></returns>
        public List<Invoice> GetInvoiceList(Guid companyID)
        {
            GroupInvoiceWithAddressDetails reb = new GroupInvoiceWithAddressDetails();
            List<Invoice> ret = new List<Invoice>();
            List<Invoice> vats = new List<Invoice>();
            List<Product> products = new List<Product>();

            try
            {
                var values = new DynamicParameters();
                values.Add("@CompanyID", companyID);
                // Same grouping as GetInvoice, but the rows come from the Transaction-schema
                // procedure.
                ret = con.Query<Invoice>("[Transaction].[GetInvoiceList]", values, null, true, null, CommandType.StoredProcedure).ToList();

                // Every header and address field comes from the first row that has this InvoiceID.
                foreach (var item in ret.GroupBy(x => new { x.InvoiceID }).Select(x => new Invoice { InvoiceID = x.Key.InvoiceID, PurchaseOrderID = x.FirstOrDefault().PurchaseOrderID, InvoiceNumber = x.FirstOrDefault().InvoiceNumber, ProductName = x.FirstOrDefault().ProductName, ProductLogo = x.FirstOrDefault().ProductLogo, InvoiceDate = x.FirstOrDefault().InvoiceDate, Paid = x.FirstOrDefault().Paid,GrandTotal = x.FirstOrDefault().GrandTotal,AdminFee = x.FirstOrDefault().AdminFee, Amount = x.FirstOrDefault().Amount, TotalAmount = x.FirstOrDefault().TotalAmount, UnitPrice = x.FirstOrDefault().UnitPrice, OrderCreatedBy = x.FirstOrDefault().OrderCreatedBy, CompanyName = x.FirstOrDefault().CompanyName, Street1 = x.FirstOrDefault().Street1, Street2 = x.FirstOrDefault().Street2, City = x.FirstOrDefault().City, State = x.FirstOrDefault().State, Zip = x.FirstOrDefault().Zip, ReferenceNumber = x.FirstOrDefault().ReferenceNumber, PaymentMethod = x.FirstOrDefault().PaymentMethod, CardNumber = x.FirstOrDefault().CardNumber }).ToList())
                {
                    // Gathers the product-line rows of this invoice from the full result set.
                    List<Invoice> vals = ret.Where(x => x.InvoiceID == item.InvoiceID).ToList();
                    products = new List<Product>();
                    foreach (Invoice prod in vals)
                    {
                      // Product lines carry no IDs, matching GetInvoice.
                      products.Add(new Product { ProductName = prod.ProductName, PurchaseOrderID = prod.PurchaseOrderID , UnitPrice= prod.UnitPrice, Quantity = prod.Quantity , TotalAmount = prod.TotalAmount , ProductLogo = prod.ProductLogo, LogoPath = "" });
                    }
                    // Adds one Invoice per distinct InvoiceID, with its own product list.
                    vats.Add(new Invoice { InvoiceID = item.InvoiceID, PurchaseOrderID = item.PurchaseOrderID, InvoiceNumber = item.InvoiceNumber, ProductName = item.ProductName, ProductLogo = item.ProductLogo, InvoiceDate = item.InvoiceDate, Paid = item.Paid, Amount = item.Amount, product = products, GrandTotal = item.GrandTotal, AdminFee = item.AdminFee, OrderCreatedBy = item.OrderCreatedBy, CompanyName = item.CompanyName, Street1 = item.Street1, Street2 = item.Street2, City = item.City, State = item.State, Zip = item.Zip, ReferenceNumber = item.ReferenceNumber, PaymentMethod = item.PaymentMethod, CardNumber = item.CardNumber });
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return vats;
        }

        /// <summary>
        /// Return the order details
        /// </summary>
        /// <param name="OrderID"></param>
        /// <returns></returns>
        public AllOrderResponse GetConfirmedOrders(Guid OrderID)
        {

            // To hold the return result 
            List<AllOrderResponse> ret = new List<AllOrderResponse>();
            // Starts as an empty object, so the method returns a default-valued AllOrderResponse
            // rather than null when the procedure returns no rows.
            AllOrderResponse retorders = new AllOrderResponse();
            List<Product> products = new List<Product>();
            try
            {
                var values = new DynamicParameters();
                values.Add("@OrderID", OrderID);
                // The procedure is keyed by a single OrderID, so the rows are expected to belong
                // to one order.
                ret = con.Query<AllOrderResponse>("[Organisation].[GetConfirmedOrders]", values, null, true, null, CommandType.StoredProcedure).ToList();


                // Besides the header, this projection reads MinPrice, MaxPrice and ProdSubID.
                // TotalOrder is derived as GrandTotal minus AdminFee; for example, 250 minus 15
                // gives 235.
                foreach (var item in ret.GroupBy(x => new { x.OrderID }).Select(x => new AllOrderResponse { OrderID = x.Key.OrderID, PurchaseOrderID = x.FirstOrDefault().PurchaseOrderID, CompanyName = x.FirstOrDefault().CompanyName, Status = x.FirstOrDefault().Status, TotalAmount = x.FirstOrDefault().TotalAmount, OrderDate = x.FirstOrDefault().OrderDate, CreatedDate = x.FirstOrDefault().CreatedDate, ProductLogo = x.FirstOrDefault().ProductLogo, TotalOrder = x.FirstOrDefault().GrandTotal - x.FirstOrDefault().AdminFee, AdminFee = x.FirstOrDefault().AdminFee, GrandTotal = x.FirstOrDefault().GrandTotal, MinPrice = x.FirstOrDefault().MinPrice, MaxPrice = x.FirstOrDefault().MaxPrice, ProdSubID = x.FirstOrDefault().ProdSubID }).ToList())
                {
                    List<AllOrderResponse> vals = ret.Where(x => x.OrderID == item.OrderID).ToList();
                    products = new List<Product>();
                    foreach (AllOrderResponse prod in vals)
                    {
                        // Each product line also carries the MinPrice, MaxPrice and ProdSubID
                        // values from its own row.
                        products.Add(new Product { ProductName = prod.ProductName, subproductId = prod.SubProductID, productId = prod.ProductID, PurchaseOrderID = prod.PurchaseOrderID, UnitPrice = prod.UnitPrice, Quantity = prod.Quantity, TotalAmount = prod.TotalAmount, ProductLogo = prod.ProductLogo, LogoPath = "", MinPrice = prod.MinPrice, MaxPrice = prod.MaxPrice, ProdSubID = prod.ProdSubID });
                    }
                    // Replaces retorders on each pass, so if the rows held more than one OrderID,
                    // the group seen last would be the one returned. TotalOrder is derived again
                    // from the grouped item's GrandTotal and AdminFee.
                    retorders = new AllOrderResponse { OrderID = item.OrderID, Status = item.Status, CompanyName = item.CompanyName, TotalAmount = item.TotalAmount, PurchaseOrderID = item.PurchaseOrderID, InvoiceNumber = item.InvoiceNumber, CompanyID = item.CompanyID, OrderDate = item.OrderDate, product = products, FirstName = item.FirstName, LastName = item.LastName, EmailID = item.EmailID, ProductLogo = item.ProductLogo, TotalOrder = item.GrandTotal - item.AdminFee, AdminFee = item.AdminFee, GrandTotal = item.GrandTotal };
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return retorders;
        }
        /// <summary>
        /// Update Order Status
        /// </summary>
        /// <param name="OrderID"></param>
        /// <param name="PurchaseOrderNumber"></param>
        /// <param name="InvoiceNumber"></param>
        /// <returns></returns>
        public StatusEntity UpdateOrderStatus(Guid OrderID, string PurchaseOrderNumber, string InvoiceNumber, Guid CompanyID, Guid UserId)
        {
            // This placeholder is overwritten by the query result below. If the procedure returns
            // no row, FirstOrDefault yields the default of StatusEntity, not this (false, "")
            // instance.
            StatusEntity status = new StatusEntity(false, "");
            try
            {
                var values = new DynamicParameters();
                values.Add("@OrderID", OrderID);
                values.Add("@PurchaseOrderNumber", PurchaseOrderNumber);
                values.Add("@InvoiceNumber", InvoiceNumber);
                values.Add("@CompanyID", CompanyID);
                // The acting user is sent as the procedure's @CreatedBy parameter.
                values.Add("@CreatedBy", UserId);
                // Only the first row of the procedure's result is used as the outcome.
                status = con.Query<StatusEntity>("[Organisation].[UpdateOrderStatus]", values, null, true, null, CommandType.StoredProcedure).FirstOrDefault();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
        /// <summary>
        /// Update Order Status RS
        /// </summary>
        /// <param name="updateOrderRequest"></param>
        /// <returns></returns>
        public StatusEntity UpdateOrderStatusRs(UpdateOrderRequest updateOrderRequest)
        {
            StatusEntity status = new StatusEntity(false, "");
            try
            {
                // Reads every value from the request object, so a null request throws before the
                // database is called.
                var values = new DynamicParameters();
                values.Add("@OrderID", updateOrderRequest.OrderID);
                values.Add("@CompanyID", updateOrderRequest.CompanyID);
                values.Add("@CreatedBy", updateOrderRequest.UserId);
                // Sends the payment reference, method and card number instead of the purchase
                // order and invoice numbers that UpdateOrderStatus sends.
                values.Add("@RetRef", updateOrderRequest.RetRef);
                values.Add("@PaymentMethod", updateOrderRequest.PaymentMethod);               
                values.Add("@CardNumber", updateOrderRequest.CardNumber);
                // Calls the same procedure as UpdateOrderStatus, but with this different parameter
                // set. The first returned row becomes the status, and no row gives the type's
                // default.
                status = con.Query<StatusEntity>("[Organisation].[UpdateOrderStatus]", values, null, true, null, CommandType.StoredProcedure).FirstOrDefault();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Returns invoice-detail rows for one order without grouping them, one Invoice per row as
        /// the procedure returns them.
        /// </summary>
        public List<Invoice> GetSendInvoiceEmail(Guid OrderID)
        {
            // To hold the return result
            List<Invoice> ret = new List<Invoice>();
            try
            {
                var values = new DynamicParameters();
                values.Add("@OrderID", OrderID);
                // The lookup is by OrderID, not by InvoiceID or CompanyID as in the other invoice
                // readers.
                ret = con.Query<Invoice>("[Organisation].[GetInvoiceDetail]", values, null, true, null, CommandType.StoredProcedure).ToList();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            // An order with no detail rows gives an empty list.
            return ret;
        }
        #endregion
    }
}
