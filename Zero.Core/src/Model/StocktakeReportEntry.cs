namespace Zero.Core.Model
{
    public class StocktakeReportEntry
    {
        public string Category { get; set; }

        public decimal Cost { get; set; }

        public decimal CostFIFO { get; set; }

        public decimal CostLIFO { get; set; }

        public long InvID { get; set; }

        public string InvName { get; set; }

        public string InvNo { get; set; }

        public string Location { get; set; }

        public decimal Qty { get; set; }
    }
}
