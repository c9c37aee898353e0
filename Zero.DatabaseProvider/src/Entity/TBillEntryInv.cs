using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBillEntryInv (key FIDBillEntryInv, store-generated)
    /// </summary>
    public class TBillEntryInv
    {
        public long FIDBillEntryInv { get; set; }

        public long FIDAB { get; set; }

        public long FAccountEntryID { get; set; }

        public decimal FAmount { get; set; }

        public string FBillType { get; set; }

        public decimal FCost { get; set; }

        public decimal FCostFIFO { get; set; }

        public decimal FCostLIFO { get; set; }

        public string FCur { get; set; }

        public decimal FCurAmount { get; set; }

        public DateTime FDate { get; set; }

        public string FDesc { get; set; }

        public decimal FDisAmount { get; set; }

        public decimal FDiscount { get; set; }

        public long FEntryID { get; set; }

        public long FIDBill { get; set; }

        public long FIDInv { get; set; }

        public long FIDLocation { get; set; }

        public long FIDOrderEntryInv { get; set; }

        public long FIDSupplier { get; set; }

        public int FInout { get; set; }

        public int FIsBalance { get; set; }

        public int FIsConsignment { get; set; }

        public string FLocation { get; set; }

        public string FNoBill { get; set; }

        public decimal FPrice { get; set; }

        public decimal FQty { get; set; }

        public decimal FRate { get; set; }

        public string FRefNo { get; set; }

        public decimal FReturnAmount { get; set; }

        public long FReturnBillID { get; set; }

        public decimal FReturnCurAmount { get; set; }

        public long FReturnEntryID { get; set; }

        public decimal FReturnQty { get; set; }

        public decimal FReturnTax { get; set; }

        public string FSettleType { get; set; }

        public decimal FTax { get; set; }

        public decimal FTaxRate { get; set; }

        public decimal FUnitCost { get; set; }

        public decimal FUnitCostFIFO { get; set; }

        public decimal FUnitCostLIFO { get; set; }
    }
}
