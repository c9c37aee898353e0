namespace Zero.Core.Model
{
    // 退货时原单据的存货分录
    public class ReturnInventory
    {
        public long IDBill { get; set; }

        public long IDBillEntryInv { get; set; }

        public decimal OldQty { get; set; }

        public decimal Qty { get; set; }
    }
}
