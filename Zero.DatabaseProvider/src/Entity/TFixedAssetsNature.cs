namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TFixedAssetsNature (key FIDFixedAssetsNature, store-generated)
    /// </summary>
    public class TFixedAssetsNature
    {
        public long FIDFixedAssetsNature { get; set; }

        public long FIDAB { get; set; }

        public int FIsUse { get; set; }

        public string FName { get; set; }

        public string FNatureCode { get; set; }

        public decimal FUldRate { get; set; }
    }
}
