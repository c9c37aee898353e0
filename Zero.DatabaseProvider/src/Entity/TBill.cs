using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBill (key FIDBill, store-generated)
    /// </summary>
    public class TBill
    {
        public long FIDBill { get; set; }

        public long FIDAB { get; set; }

        public decimal FAmount { get; set; }

        public string FBEOrderNO { get; set; }

        public string FBillType { get; set; }

        public int FCreditTerm { get; set; }

        public string FCur { get; set; }

        public decimal FCurAmount { get; set; }

        public DateTime FDate { get; set; }

        public string FDeliveryNO { get; set; }

        public string FDesc { get; set; }

        public decimal FDisAmount { get; set; }

        public DateTime FEnd { get; set; }

        public string FFrequency { get; set; }

        public long FIDAcctBalance { get; set; }

        public long FIDBE { get; set; }

        public long FIDEmp { get; set; }

        public long FIDProj { get; set; }

        public long FIDRecurringBy { get; set; }

        public int FIsBalance { get; set; }

        public short FIsRecurring { get; set; }

        public string FNoBill { get; set; }

        public string FOrderNO { get; set; }

        public string FPackingListNO { get; set; }

        public decimal FPayAmount { get; set; }

        public string FPayStatus { get; set; }

        public decimal FRate { get; set; }

        public string FRecurringDesc { get; set; }

        public decimal FSettleAmount { get; set; }

        public DateTime FStart { get; set; }

        public decimal FTaxAmount { get; set; }

        public decimal FTaxRate { get; set; }

        public string FUserNo { get; set; }
    }
}
