using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBankRAddRows (key FIDBankRAddRows, store-generated)
    /// </summary>
    public class TBankRAddRows
    {
        public long FIDBankRAddRows { get; set; }

        public long FIDAB { get; set; }

        public decimal FAmount { get; set; }

        public DateTime FBRDate { get; set; }

        public string FBigAcct { get; set; }

        public string FBillType { get; set; }

        public DateTime FDate { get; set; }

        public string FDesc { get; set; }

        public long FIDAcct { get; set; }

        public string FName { get; set; }
    }
}
