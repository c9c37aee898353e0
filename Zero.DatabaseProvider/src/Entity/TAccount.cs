namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TAccount (key FIDAcct, store-generated)
    /// </summary>
    public class TAccount
    {
        public long FIDAcct { get; set; }

        public long FIDAB { get; set; }

        public short FDC { get; set; }

        public long FIDAccountLevel { get; set; }

        public short FIsDefault { get; set; }

        public string FNO { get; set; }

        public string FNONature { get; set; }

        public string FName { get; set; }
    }
}
