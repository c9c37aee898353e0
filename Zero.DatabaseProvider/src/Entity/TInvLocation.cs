namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TInvLocation (key FIDInvLocation, store-generated)
    /// </summary>
    public class TInvLocation
    {
        public long FIDInvLocation { get; set; }

        public long FIDAB { get; set; }

        public long FIDInv { get; set; }

        public long FIDLocation { get; set; }

        public decimal FQty { get; set; }
    }
}
