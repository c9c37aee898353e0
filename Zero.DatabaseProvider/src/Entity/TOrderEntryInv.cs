using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TOrderEntryInv (key FIDOrderEntryInv, store-generated)
    /// </summary>
    public class TOrderEntryInv
    {
        public long FIDOrderEntryInv { get; set; }

        public long FIDAB { get; set; }

        public long FAccountEntryID { get; set; }

        public decimal FAmount { get; set; }

        public decimal FCurAmount { get; set; }

        public DateTime FDate { get; set; }

        public string FDesc { get; set; }

        public decimal FDisAmount { get; set; }

        public decimal FDiscount { get; set; }

        public long FEntryID { get; set; }

        public long FIDInv { get; set; }

        public long FIDLocation { get; set; }

        public long FIDOrder { get; set; }

        public int FInout { get; set; }

        public string FLocation { get; set; }

        public string FNoOrder { get; set; }

        public string FOrderType { get; set; }

        public decimal FPrice { get; set; }

        public decimal FQty { get; set; }

        public decimal FRate { get; set; }

        public decimal FTax { get; set; }

        public decimal FTaxRate { get; set; }
    }
}
