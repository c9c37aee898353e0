namespace Zero.Core.Infrastructure
{
    // 分录类型: FEntryType (GetPPL 以 3 取一般分录; 保存时生成的分录不是这三种, 不回到页面)
    public static class EntryType
    {
        public const short Total = 0;       // 保存时生成的税与往来/余额分录
        public const short Settle = 1;
        public const short ReturnCommon = 2;
        public const short Common = 3;
    }
}
