using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBillSize (key FIDBillSize, store-generated)
    /// </summary>
    public class TBillSize
    {
        public long FIDBillSize { get; set; }

        public long FIDAB { get; set; }

        public string FBillNo { get; set; }

        public DateTime FDate { get; set; }
    }
}
