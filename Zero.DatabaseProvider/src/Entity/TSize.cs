namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TSize (key FIDSize, store-generated)
    /// </summary>
    public class TSize
    {
        public long FIDSize { get; set; }

        public long FIDAB { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }
    }
}
