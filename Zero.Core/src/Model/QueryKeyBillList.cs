using System;

namespace Zero.Core.Model
{
    public class QueryKeyBillList
    {
        public string BusyType { get; set; }

        public DateTime EndDate { get; set; }

        public long IDAB { get; set; }

        public string No { get; set; }

        public string NoFrom { get; set; }

        public string NoTo { get; set; }

        public int Page { get; set; }

        public int Records { get; set; }

        public int RowNum { get; set; }

        public string ShowBE { get; set; }

        public DateTime StartDate { get; set; }

        public decimal Total { get; set; }
    }
}
