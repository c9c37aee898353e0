namespace Zero.Core.Model
{
    public class ReportAccount
    {
        public decimal CurAmount1 { get; set; }

        public decimal CurAmount2 { get; set; }

        public short DC { get; set; }

        public long IDAB { get; set; }

        public long IDAcct { get; set; }

        public string Name { get; set; }

        public string NO { get; set; }

        public string NONature { get; set; }
    }
}
