namespace Zero.Core.Infrastructure
{
    // 分录类型: FEntryType
    public static class EntryType
    {
        public const short Common = 0;
        public const short Settle = 1;
        public const short ReturnCommon = 2;
        public const short Total = 3;       // 保存时生成的税与往来/余额分录 (不回到页面)
    }
}
