namespace Zero.Core.Infrastructure
{
    public static class SubscribeString
    {
        public const string FunctionZoneDetail = "Stock Allocation / Consignment / Recurring Documents & Multi-Currency";
    }
}
