using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TFixedAssets (key FIDFixedAssets, store-generated)
    /// </summary>
    public class TFixedAssets
    {
        public long FIDFixedAssets { get; set; }

        public long FIDAB { get; set; }

        public decimal FAcquireCost { get; set; }

        public DateTime FAcquireDate { get; set; }

        public string FAssetsCode { get; set; }

        public string FDescription { get; set; }

        public string FNatureCode { get; set; }

        public decimal FRate { get; set; }
    }
}
