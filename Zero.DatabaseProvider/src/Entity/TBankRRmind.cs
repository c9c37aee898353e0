using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBankRRmind (key FIDBankRRmind, store-generated)
    /// </summary>
    public class TBankRRmind
    {
        public long FIDBankRRmind { get; set; }

        public long FIDAB { get; set; }

        public decimal FAmount { get; set; }

        public DateTime FBRDate { get; set; }

        public string FDesc { get; set; }

        public long FIDAcct { get; set; }

        public long FIDBill { get; set; }

        public long FIDBillEntryAccount { get; set; }
    }
}
