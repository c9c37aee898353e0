namespace Zero.Core.Model
{
    public class Account
    {
        public short DC { get; set; }

        public long IDAB { get; set; }

        public long IDAcct { get; set; }

        public short IsDefault { get; set; }

        public string Name { get; set; }

        public string NO { get; set; }

        public string NONature { get; set; }
    }
}
