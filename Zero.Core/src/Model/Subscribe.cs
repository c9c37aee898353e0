using System;

namespace Zero.Core.Model
{
    public class Subscribe
    {
        public decimal Amount { get; set; }

        public string Cur { get; set; }

        public long IDAB { get; set; }

        public short IsPaid { get; set; }

        public int NO { get; set; }

        public DateTime PayDate { get; set; }

        public int Period { get; set; }

        public int RefNO { get; set; }

        public DateTime SubscribeDate { get; set; }

        public string Type { get; set; }

        public int UserAccount { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime ExpiredDate { get; set; }
    }
}
