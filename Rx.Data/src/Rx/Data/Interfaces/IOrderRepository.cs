/*
 * Declares company order data access: order, invoice and inventory lists keyed by company Guid,
 * single-order lookup, status updates, and invoices fetched by order.
 */
using Rx.Entities;
using System;
using System.Collections.Generic;

namespace Rx.Data.Interfaces
{
    public interface IOrderRepository
    {
        List<OrderResponse> getOrders(Guid CompanyID);
        List<Invoice> GetInvoice(Guid CompanyID);
        List<Inventory> GetInventory(Guid CompanyID);
        List<AllOrderResponse> GetOrderList(string alphabet, Guid companyID);
        List<Invoice> GetInvoiceList(Guid companyID);
        AllOrderResponse GetConfirmedOrders(Guid OrderID);
        /// <summary>
        /// Two status-update forms exist: this one takes separate values, while the next takes a
        /// single UpdateOrderRequest.
        /// </summary>
        StatusEntity UpdateOrderStatus(Guid OrderID, string PurchaseOrderNumber, string InvoiceNumber, Guid CompanyID, Guid UserId);
        StatusEntity UpdateOrderStatusRs(UpdateOrderRequest updateOrderRequest);
        List<Invoice> GetSendInvoiceEmail(Guid OrderID);
    }
}
