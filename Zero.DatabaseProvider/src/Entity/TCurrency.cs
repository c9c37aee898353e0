namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TCurrency (key FIDCurr, store-generated)
    /// </summary>
    public class TCurrency
    {
        public long FIDCurr { get; set; }

        public long FIDAB { get; set; }

        public string FCur { get; set; }

        public string FName { get; set; }

        public decimal FRate { get; set; }

        public short FType { get; set; }
    }
}
