namespace Zero.Core.Infrastructure
{
    // 借贷方向, 同 EntryDC
    public enum DC : short
    {
        D = EntryDC.Debit,
        C = EntryDC.Credit
    }
}
