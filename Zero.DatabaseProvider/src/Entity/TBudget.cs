namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBudget (key FIDBudget, store-generated)
    /// </summary>
    public class TBudget
    {
        public long FIDBudget { get; set; }

        public long FIDAB { get; set; }

        public decimal FAmount { get; set; }

        public long FIDAcct { get; set; }

        public int FMonth { get; set; }

        public int FYear { get; set; }
    }
}
