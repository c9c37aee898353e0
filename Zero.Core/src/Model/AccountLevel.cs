namespace Zero.Core.Model
{
    public class AccountLevel
    {
        public long IDAB { get; set; }

        public long IDAccountLevel { get; set; }

        public string Name { get; set; }

        public string NO { get; set; }
    }
}
