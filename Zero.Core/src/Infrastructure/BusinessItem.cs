namespace Zero.Core.Infrastructure
{
    // 系统设置项: TSystemProfile.FKey
    public static class BusinessItem
    {
        public const string LastNo = "LastNo";
        public const string TaxRate = "TaxRate";
        public const string DeliveryNO = "DeliveryNO";
        public const string PackingListNO = "PackingListNO";
    }
}
