using System;

namespace Zero.Core.Model
{
    public class BillEntryInv
    {
        public long AccountEntryID { get; set; }

        public decimal Amount { get; set; }

        public string BillType { get; set; }

        public decimal Cost { get; set; }

        public decimal CurAmount { get; set; }

        public DateTime Date { get; set; }

        public long DBAccountEntryID { get; set; }

        public string Desc { get; set; }

        public decimal DisAmount { get; set; }

        public decimal Discount { get; set; }

        public long EntryID { get; set; }

        public long IDAccount { get; set; }

        public long IDBillEntryInv { get; set; }

        public long IDInv { get; set; }

        public long IDLocation { get; set; }

        public long IDOrderEntryInv { get; set; }

        public long IDSupplier { get; set; }

        public int Inout { get; set; }

        public string InvImage { get; set; }

        public string InvName { get; set; }

        public string InvNO { get; set; }

        public int IsBalance { get; set; }

        public int IsConsignment { get; set; }

        public string Location { get; set; }

        public string NoBill { get; set; }

        public decimal Price { get; set; }

        public decimal Qty { get; set; }

        public decimal Rate { get; set; }

        public string RefNo { get; set; }

        public decimal ReturnAmount { get; set; }

        public long ReturnBillID { get; set; }

        public decimal ReturnCurAmount { get; set; }

        public long ReturnEntryID { get; set; }

        public decimal ReturnQty { get; set; }

        public decimal ReturnTax { get; set; }

        public string SettleType { get; set; }

        public decimal Tax { get; set; }

        public decimal TaxRate { get; set; }

        public decimal UnitCost { get; set; }
    }
}
