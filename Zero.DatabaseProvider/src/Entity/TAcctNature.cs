namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TAcctNature (key FIDAcctNature, store-generated)
    /// </summary>
    public class TAcctNature
    {
        public long FIDAcctNature { get; set; }

        public short FDC { get; set; }

        public string FNONature { get; set; }

        public string FName { get; set; }

        public int FSeq { get; set; }

        public string FType { get; set; }
    }
}
