using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TOrder (key FIDOrder, store-generated)
    /// </summary>
    public class TOrder
    {
        public long FIDOrder { get; set; }

        public long FIDAB { get; set; }

        public decimal FAmount { get; set; }

        public string FBEOrderNO { get; set; }

        public int FCreditTerm { get; set; }

        public string FCur { get; set; }

        public decimal FCurAmount { get; set; }

        public DateTime FDate { get; set; }

        public string FDesc { get; set; }

        public DateTime FEnd { get; set; }

        public string FFrequency { get; set; }

        public long FIDBE { get; set; }

        public long FIDEmp { get; set; }

        public long FIDProj { get; set; }

        public long FIDRecurringBy { get; set; }

        public int FIsRecurring { get; set; }

        public string FNoOrder { get; set; }

        public string FOrderType { get; set; }

        public decimal FRate { get; set; }

        public string FRecurringDesc { get; set; }

        public DateTime FStart { get; set; }

        public decimal FTaxAmount { get; set; }

        public decimal FTaxRate { get; set; }

        public string FUserNo { get; set; }
    }
}
