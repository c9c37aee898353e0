using System;

namespace Zero.Core.Model
{
    public class PurchaseInfor
    {
        public string Address { get; set; }

        public decimal Amount { get; set; }

        public string ContactNO { get; set; }

        public string ContactPerson { get; set; }

        public string Country { get; set; }

        public string CPANo { get; set; }

        public string Cur { get; set; }

        public DateTime Date { get; set; }

        public string Edition { get; set; }

        public string Email { get; set; }

        public long IDCustomer { get; set; }

        public short IsCPA { get; set; }

        public string MachineNO { get; set; }

        public string Name { get; set; }

        public string OrderNo { get; set; }

        public string SerialNumber { get; set; }

        public int UserCount { get; set; }
    }
}
