namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TAccountBookCPA (key FIDAB, store-generated)
    /// </summary>
    public class TAccountBookCPA
    {
        public long FIDAB { get; set; }

        public string FEmail { get; set; }

        public int FIsValid { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }

        public string FPassword { get; set; }
    }
}
