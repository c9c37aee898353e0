namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TSalesCust (key FIDSalesCust, store-generated)
    /// </summary>
    public class TSalesCust
    {
        public long FIDSalesCust { get; set; }

        public long FIDAB { get; set; }

        public int FIDBE { get; set; }

        public long FIDEmp { get; set; }

        public decimal FRate { get; set; }
    }
}
