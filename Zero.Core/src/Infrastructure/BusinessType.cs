namespace Zero.Core.Infrastructure
{
    // 单据类型: TBill.FBillType / TOrder.FOrderType; 往来单位类型: TBusinessEntity.FType (客户 -1)
    public static class BusinessType
    {
        public const string Base = "base";
        public const string Invoice = "inv";
        public const string Purchase = "pur";
        public const string Receipt = "recpt";
        public const string Payment = "pay";
        public const string Expenses = "exp";
        public const string PaymentExp = "payexp";
        public const string ReceiptDe = "recptde";
        public const string PaymentDe = "payde";
        public const string PaymentExpDe = "payexpde";
        public const string Voucher = "vou";
        public const string QTVoucher = "qtvou";
        public const string Quotation = "so";
        public const string PurchaseOrder = "po";

        public const short Supplier = 1;

        public const short Vendor = 2;
    }
}
