namespace Zero.Core.Infrastructure
{
    public class MessageJson
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public string ControlName { get; set; }

        public string returnId { get; set; }
    }
}
