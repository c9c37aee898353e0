namespace Zero.Core.Infrastructure
{
    // 分录类型: FEntryType
    public static class EntryType
    {
        public const short Common = 0;
        public const short Settle = 1;
        public const short ReturnCommon = 2;
    }
}
