namespace Zero.Core.Model
{
    public class AccountLevel
    {
        public long IDAB { get; set; }

        public int IDAccountLevel { get; set; }

        public string Name { get; set; }

        public string NO { get; set; }
    }
}
