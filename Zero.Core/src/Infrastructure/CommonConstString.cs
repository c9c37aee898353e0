namespace Zero.Core.Infrastructure
{
    public static class CommonConstString
    {
        // 寄售出库仓位名称的后缀
        public const string ConsignOut = "-ConsignOut";
    }
}
