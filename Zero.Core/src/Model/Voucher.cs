using System;
using System.Collections.Generic;

namespace Zero.Core.Model
{
    public class Voucher
    {
        public string Cur { get; set; }

        public DateTime Date { get; set; }

        public string Desc { get; set; }

        public string EmpName { get; set; }

        public List<BillEntryAccount> Entries { get; set; }

        public long IDAB { get; set; }

        public long IDBill { get; set; }

        public string NoBill { get; set; }

        public string NoVoucher { get; set; }

        public string ProjName { get; set; }

        public decimal Rate { get; set; }

        public string VoucherType { get; set; }
    }
}
