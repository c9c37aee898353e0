namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBillColorEntry (key FIDBillColorEntry, store-generated)
    /// </summary>
    public class TBillColorEntry
    {
        public long FIDBillColorEntry { get; set; }

        public long FIDAB { get; set; }

        public long FIDBillColor { get; set; }

        public long FIDColor { get; set; }

        public long FIDInv { get; set; }

        public int FInOut { get; set; }

        public decimal FQty { get; set; }
    }
}
