namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TAccountLevel (key FIDAccountLevel, store-generated)
    /// </summary>
    public class TAccountLevel
    {
        public long FIDAccountLevel { get; set; }

        public long FIDAB { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }

        public int FType { get; set; }
    }
}
