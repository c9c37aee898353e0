namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBillCategoryTotal (key FIDBillCategoryTotal, store-generated)
    /// </summary>
    public class TBillCategoryTotal
    {
        public long FIDBillCategoryTotal { get; set; }

        public long FIDAB { get; set; }

        public long FIDBillCategory { get; set; }

        public long FIDInv { get; set; }

        public short FInOut { get; set; }

        public decimal FQty { get; set; }
    }
}
