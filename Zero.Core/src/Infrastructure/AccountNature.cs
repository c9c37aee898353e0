namespace Zero.Core.Infrastructure
{
    // 账户性质: TAccount.FNONature / TAcctNature 的编号
    public static class AccountNature
    {
        public const string AccountsPayable = "AccountsPayable";
        public const string AccountsReceivable = "AccountsReceivable";
        public const string AccruedExpenses = "AccruedExpenses";
        public const string AccumulatedDepreciation = "AccumulatedDepreciation";
        public const string Bank = "Bank";
        public const string Cash = "Cash";
        public const string COGS = "COGS";
        public const string CurrentAssets = "CurrentAssets";
        public const string CurrentLiabilities = "CurrentLiabilities";
        public const string Equity = "Equity";
        public const string Expenses = "Expenses";
        public const string FixedAssets = "FixedAssets";
        public const string Inventory = "Inventory";
        public const string NonCurrentAssets = "NonCurrentAssets";
        public const string NonCurrentLiabilities = "NonCurrentLiabilities";
        public const string OtherExpenses = "OtherExpenses";
        public const string OtherIncome = "OtherIncome";
        public const string ProvisionForBadDebt = "ProvisionForBadDebt";
        public const string PurchasesReturn = "PurchasesReturn";
        public const string RetainedEarnings = "RetainedEarnings";
        public const string Revenue = "Revenue";
        public const string SalesReturn = "SalesReturn";
        public const string TaxPayable = "TaxPayable";
        public const string TaxReceivable = "TaxReceivable";
    }
}
