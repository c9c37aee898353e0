using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBillLocation (key FIDBillLocation, store-generated)
    /// </summary>
    public class TBillLocation
    {
        public long FIDBillLocation { get; set; }

        public long FIDAB { get; set; }

        public string FBillNo { get; set; }

        public DateTime FDate { get; set; }
    }
}
