namespace Zero.Core.Infrastructure
{
    // 订阅类型: TSubscribe.FType
    public static class SubscribeType
    {
        public const string ReportAll = "All Analysis Reports";
        public const string ReportVarious = "Various Analysis Reports";
        public const string ReportSales = "Sales Analysis Reports";
        public const string ReportPur = "Purchases Analysis Reports";
        public const string FunctionZone = "Functions Zone";
        public const string User = "User";
        public const string PremiumServices = "Premium Services";
    }
}
