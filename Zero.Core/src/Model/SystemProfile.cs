namespace Zero.Core.Model
{
    public class SystemProfile
    {
        public long IDAB { get; set; }

        public string Key { get; set; }

        public string SystemType { get; set; }

        public string Value { get; set; }
    }
}
