using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TConsignEntryAccount (key FIDBillEntryAccount, store-generated)
    /// </summary>
    public class TConsignEntryAccount
    {
        public long FIDBillEntryAccount { get; set; }

        public long FIDAB { get; set; }

        public decimal FAmount { get; set; }

        public string FBillType { get; set; }

        public string FCur { get; set; }

        public decimal FCurAmount { get; set; }

        public short FDC { get; set; }

        public DateTime FDate { get; set; }

        public string FDesc { get; set; }

        public decimal FDisAmount { get; set; }

        public decimal FDiscount { get; set; }

        public long FEntryID { get; set; }

        public short FEntryType { get; set; }

        public long FIDAcct { get; set; }

        public long FIDBill { get; set; }

        public long FIDSettle { get; set; }

        public int FIsBalance { get; set; }

        public string FNoBill { get; set; }

        public string FNoNature { get; set; }

        public decimal FRate { get; set; }

        public string FRefNo { get; set; }

        public string FSettleType { get; set; }

        public string FVoucherNo { get; set; }
    }
}
