namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TLocation (key FIDLocation, store-generated)
    /// </summary>
    public class TLocation
    {
        public long FIDLocation { get; set; }

        public long FIDAB { get; set; }

        public short FIsConsignment { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }
    }
}
