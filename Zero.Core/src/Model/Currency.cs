namespace Zero.Core.Model
{
    public class Currency
    {
        public string Cur { get; set; }

        public decimal Rate { get; set; }

        public long IDAB { get; set; }

        public long IDCurr { get; set; }

        public string Name { get; set; }

        public short Type { get; set; }
    }
}
