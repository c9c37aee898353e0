/*
 * Five string properties for a return-inventory bill view, holding title, business type, entries
 * and two dropdown contents, with no logic.
 */
namespace Zero.WebHelper.ViewModels
{
    public class ReturnInvModel
    {
        public string BillTitle { get; set; }
        public string AccountDropDownList { get; set; }
        public string InventoryDropDownList { get; set; }
        public string BusinessType { get; set; }
        public string ReturnInvEntries { get; set; }
    }
}
