namespace Zero.Core.Infrastructure
{
    // Session 键名
    public static class SessionName
    {
        public const string CompanyName = "CompanyName";
        public const string CountryName = "CountryName";
        public const string CurrencyName = "CurrencyName";
        public const string Email = "Email";
        public const string IDAB = "IDAB";
        public const string IDABCPA = "IDABCPA";
        public const string IDABReseller = "IDABReseller";
        public const string IDUser = "IDUser";
        public const string IsAdmin = "IsAdmin";
        public const string LoginTime = "LoginTime";
        public const string UserName = "UserName";
        public const string UserNO = "UserNO";
        public const string ExpenseEntries = "ExpenseEntries";
        public const string GeneralAccountingEntries = "GeneralAccountingEntries";
        public const string PaymentDeEntries = "PaymentDeEntries";
        public const string PaymentEntries = "PaymentEntries";
        public const string PaymentExpDeEntries = "PaymentExpDeEntries";
        public const string PaymentExpEntries = "PaymentExpEntries";
        public const string PaymentInvEntries = "PaymentInvEntries";
        public const string PaymentInvEntriesOld = "PaymentInvEntriesOld";
        public const string PurchaseEntries = "PurchaseEntries";
        public const string PurchaseInvEntries = "PurchaseInvEntries";
        public const string PurchaseOrderEntries = "PurchaseOrderEntries";
        public const string PurchaseOrderInvEntries = "PurchaseOrderInvEntries";
        public const string ReceiptDeEntries = "ReceiptDeEntries";
        public const string ReceiptEntries = "ReceiptEntries";
        public const string ReceiptInvEntries = "ReceiptInvEntries";
        public const string ReceiptInvEntriesOld = "ReceiptInvEntriesOld";
        public const string SalesEntries = "SalesEntries";
        public const string SalesInvEntries = "SalesInvEntries";
        public const string SalesOrderEntries = "SalesOrderEntries";
        public const string SalesOrderInvEntries = "SalesOrderInvEntries";
        public const string VoucherEntries = "VoucherEntries";
    }
}
