/*
 * One employee-count range option, with both bounds held as strings.
 */
namespace Rx.Entities
{
    public class NoOfCompanyEmployeeDropDownResponse
    {
        public int NoOfCompanyEmployeeID { get; set; }
        public string Minimum { get; set; }
        public string Maximum { get; set; }
    }
}
