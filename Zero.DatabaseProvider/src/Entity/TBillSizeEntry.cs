namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBillSizeEntry (key FIDBillSizeEntry, store-generated)
    /// </summary>
    public class TBillSizeEntry
    {
        public long FIDBillSizeEntry { get; set; }

        public long FIDAB { get; set; }

        public long FIDBillSize { get; set; }

        public long FIDInv { get; set; }

        public long FIDSize { get; set; }

        public short FInOut { get; set; }

        public decimal FQty { get; set; }
    }
}
