namespace Zero.Core.Model
{
    public class Inventory
    {
        public string Category { get; set; }

        public string Color { get; set; }

        public short Consignment { get; set; }

        public long IDAB { get; set; }

        public long IDCategory { get; set; }

        public long IDColor { get; set; }

        public long IDInv { get; set; }

        public long IDLocation { get; set; }

        public long IDSize { get; set; }

        public int Inout { get; set; }

        public string Location { get; set; }

        public string Name { get; set; }

        public string NO { get; set; }

        public string Size { get; set; }

        public string Spec { get; set; }

        public decimal TotalQty { get; set; }

        public string Unit { get; set; }
    }
}
