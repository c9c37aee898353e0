namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBillLocationEntry (key FIDBillLocationEntry, store-generated)
    /// </summary>
    public class TBillLocationEntry
    {
        public long FIDBillLocationEntry { get; set; }

        public long FIDAB { get; set; }

        public long FIDBillLocation { get; set; }

        public long FIDInv { get; set; }

        public long FIDLocation { get; set; }

        public short FInOut { get; set; }

        public short FIsConsignment { get; set; }

        public decimal FQty { get; set; }
    }
}
