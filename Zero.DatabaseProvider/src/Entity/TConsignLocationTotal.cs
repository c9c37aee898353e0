namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TConsignLocationTotal (key FIDBillLocationTotal, store-generated)
    /// </summary>
    public class TConsignLocationTotal
    {
        public long FIDBillLocationTotal { get; set; }

        public long FIDAB { get; set; }

        public long FIDBillLocation { get; set; }

        public long FIDInv { get; set; }

        public long FIDLocation { get; set; }

        public short FInOut { get; set; }

        public decimal FQty { get; set; }
    }
}
