using System;

namespace Zero.Core.Model
{
    public class BillEntryAccount
    {
        public string AcctName { get; set; }

        public decimal Amount { get; set; }

        public string BillType { get; set; }

        public string Cur { get; set; }

        public decimal CurAmount { get; set; }

        public DateTime Date { get; set; }

        public long DBEntryID { get; set; }

        public short DC { get; set; }

        public string Desc { get; set; }

        public decimal DisAmount { get; set; }

        public decimal Discount { get; set; }

        public long EntryID { get; set; }

        public short EntryType { get; set; }

        public long IDAB { get; set; }

        public long IDAcct { get; set; }

        public long IDBill { get; set; }

        public long IDBillEntryAccount { get; set; }

        public long IDEntryAcctInv { get; set; }

        public long IDSettle { get; set; }

        public int IsBalance { get; set; }

        public string NoBill { get; set; }

        public string NoNature { get; set; }

        public decimal Rate { get; set; }

        public string RefNo { get; set; }

        public string SettleType { get; set; }

        public string VoucherNo { get; set; }
    }
}
