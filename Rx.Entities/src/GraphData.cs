/*
 * Chart data. GraphDataForToday is one period's quantity and value with a per-product list.
 * GraphData pairs a brief series of period quantities with a detailed series.
 */
using System.Collections.Generic;

namespace Rx.Entities
{
    public class GraphDataForToday
    {
       public int RowNumber { get; set; }
       public string Period { get; set; }
       public int Quantity { get; set; }
       public decimal Value { get; set; }      
       public List<ProductWiseDataForToday> ProductWiseData { get; set; }  
    }

    public class BriefData
    {
        public int RowNumber { get; set; }
        public string Period { get; set; }
        public int Quantity { get; set; }
    }
     public class GraphData
    {
       public List<BriefData> FirstDataList { get; set; } 
       public List<DetailedData> SecondDataList { get; set; } 
    }
}
