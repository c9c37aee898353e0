using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBillCategory (key FIDBillCategory, store-generated)
    /// </summary>
    public class TBillCategory
    {
        public long FIDBillCategory { get; set; }

        public long FIDAB { get; set; }

        public string FBillNo { get; set; }

        public DateTime FDate { get; set; }
    }
}
