namespace Zero.Core.Model
{
    public class QueryKeyBillSettlement
    {
        public string Cur { get; set; }

        public long IDAB { get; set; }

        public long IDBE { get; set; }

        public long IDBill { get; set; }

        public string SettleType { get; set; }
    }
}
