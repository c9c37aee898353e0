using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBillColor (key FIDBillColor, store-generated)
    /// </summary>
    public class TBillColor
    {
        public long FIDBillColor { get; set; }

        public long FIDAB { get; set; }

        public string FBillNo { get; set; }

        public DateTime FDate { get; set; }
    }
}
