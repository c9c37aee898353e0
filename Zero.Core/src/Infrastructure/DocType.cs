namespace Zero.Core.Infrastructure
{
    public static class DocType
    {
        public const string PayEntry = "pay";
        public const string RecEntry = "recpt";
    }
}
