namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TInvCategory (key FIDInvCategory, store-generated)
    /// </summary>
    public class TInvCategory
    {
        public long FIDInvCategory { get; set; }

        public long FIDAB { get; set; }

        public int FIDCategory { get; set; }

        public long FIDInv { get; set; }

        public decimal FQty { get; set; }
    }
}
