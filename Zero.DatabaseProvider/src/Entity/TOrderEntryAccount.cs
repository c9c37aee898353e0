using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TOrderEntryAccount (key FIDOrderEntryAccount, store-generated)
    /// </summary>
    public class TOrderEntryAccount
    {
        public long FIDOrderEntryAccount { get; set; }

        public long FIDAB { get; set; }

        public decimal FAmount { get; set; }

        public string FCur { get; set; }

        public decimal FCurAmount { get; set; }

        public short FDC { get; set; }

        public DateTime FDate { get; set; }

        public string FDesc { get; set; }

        public decimal FDisAmount { get; set; }

        public decimal FDiscount { get; set; }

        public long FEntryID { get; set; }

        public int FEntryType { get; set; }

        public long FIDAcct { get; set; }

        public long FIDOrder { get; set; }

        public string FNoNature { get; set; }

        public string FNoOrder { get; set; }

        public string FOrderType { get; set; }

        public decimal FRate { get; set; }
    }
}
