using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TSubscribe (key FIDSubscribe, store-generated)
    /// </summary>
    public class TSubscribe
    {
        public long FIDSubscribe { get; set; }

        public long FIDAB { get; set; }

        public decimal FAmount { get; set; }

        public string FCur { get; set; }

        public short FIsPaid { get; set; }

        public int FNO { get; set; }

        public DateTime FPayDate { get; set; }

        public int FPeriod { get; set; }

        public int FRefNO { get; set; }

        public DateTime FSubscribeDate { get; set; }

        public string FType { get; set; }

        public int FUserAccount { get; set; }
    }
}
