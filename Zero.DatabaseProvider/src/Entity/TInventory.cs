using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TInventory (key FIDInv, store-generated)
    /// </summary>
    public class TInventory
    {
        public long FIDInv { get; set; }

        public long FIDAB { get; set; }

        public string FColour { get; set; }

        public short FConsignment { get; set; }

        public long FIDCategory { get; set; }

        public long FIDColor { get; set; }

        public long FIDLocation { get; set; }

        public long FIDSize { get; set; }

        public string FImage { get; set; }

        public decimal FMinQty { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }

        public DateTime FPeriodFrom { get; set; }

        public DateTime FPeriodTo { get; set; }

        public string FSize { get; set; }

        public string FSpec { get; set; }

        public string FStatus { get; set; }

        public string FUnit { get; set; }
    }
}
