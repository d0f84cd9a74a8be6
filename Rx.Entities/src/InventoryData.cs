/*
 * Inventory reports at two levels: per-period rows with purchased, allocated and balance
 * quantities and their value, and per-product rows with the same figures plus the product's logo.
 * The ForToday classes and the plain classes have identical members and differ only in type name,
 * so a field added to one pair does not appear in the other on its own.
 */
using System.Collections.Generic;

namespace Rx.Entities
{
    public class InventoryDataForToday
    {
       public int RowNumber { get; set; }
       public string Period { get; set; }
       public int TotalQuantityPurchased { get; set; }
       public int QuantityAllocated { get; set; }
       /// <summary>
       /// No code here ties BalanceQuantity to TotalQuantityPurchased and QuantityAllocated; any
       /// such relation depends on whoever fills these rows.
       /// </summary>
       public int BalanceQuantity { get; set; }
       /// <summary>
       /// The period row names its total TotalValue, while product rows call theirs Value; neither
       /// is computed here.
       /// </summary>
       public decimal TotalValue { get; set; }      
       public List<InventoryProductWiseDataForToday> ProductWiseData { get; set; }      
    }

    public class InventoryProductWiseDataForToday
    {
       public int RowNumber { get; set; }
       public string Period { get; set; }
       public string ProductName { get; set; }
       public int TotalQuantityPurchased { get; set; }
       public int QuantityAllocated { get; set; }
       public int BalanceQuantity { get; set; }
       public decimal Value { get; set; }
       /// <summary>
       /// The logo file name and its full path are carried as two separate strings.
       /// </summary>
       public string ProductLogoName { get; set; }
       public string ProductLogoFullPath { get; set; }
    }

    /// <summary>
    /// Same members as InventoryDataForToday, except that its breakdown list holds
    /// InventoryProductWiseData.
    /// </summary>
    public class InventoryData
    {
       public int RowNumber { get; set; }
       public string Period { get; set; }
       public int TotalQuantityPurchased { get; set; }
       public int QuantityAllocated { get; set; }
       public int BalanceQuantity { get; set; }
       public decimal TotalValue { get; set; }      
       public List<InventoryProductWiseData> ProductWiseData { get; set; }      
    }

    /// <summary>
    /// Member-for-member copy of InventoryProductWiseDataForToday.
    /// </summary>
    public class InventoryProductWiseData
    {
       public int RowNumber { get; set; }
       public string Period { get; set; }
       public string ProductName { get; set; }
       public int TotalQuantityPurchased { get; set; }
       public int QuantityAllocated { get; set; }
       public int BalanceQuantity { get; set; }
       public decimal Value { get; set; }
       public string ProductLogoName { get; set; }
       public string ProductLogoFullPath { get; set; }
    }
}
