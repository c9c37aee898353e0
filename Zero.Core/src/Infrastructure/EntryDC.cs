namespace Zero.Core.Infrastructure
{
    // 借贷方向: FDC
    public static class EntryDC
    {
        public const short Debit = 1;
        public const short Credit = -1;
    }
}
