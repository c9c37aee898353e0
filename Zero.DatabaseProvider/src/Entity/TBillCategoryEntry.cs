namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBillCategoryEntry (key FIDBillCategoryEntry, store-generated)
    /// </summary>
    public class TBillCategoryEntry
    {
        public long FIDBillCategoryEntry { get; set; }

        public long FIDAB { get; set; }

        public long FIDBillCategory { get; set; }

        public long FIDCategory { get; set; }

        public long FIDInv { get; set; }

        public int FInOut { get; set; }

        public decimal FQty { get; set; }
    }
}
