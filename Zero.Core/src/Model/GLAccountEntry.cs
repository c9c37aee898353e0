using System;

namespace Zero.Core.Model
{
    public class GLAccountEntry
    {
        public string AccountLevelName { get; set; }

        public string AccountLevelNo { get; set; }

        public decimal Amount { get; set; }

        public long BillID { get; set; }

        public string BillNO { get; set; }

        public string BillType { get; set; }

        public DateTime Date { get; set; }

        public decimal DC { get; set; }

        public string Desc { get; set; }

        public int Entrytype { get; set; }

        public long IDAccountLevel { get; set; }

        public long IDAcct { get; set; }

        public string Name { get; set; }

        public string NO { get; set; }

        public string NONature { get; set; }
    }
}
