using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TAccountBookReseller (key FIDAB, store-generated)
    /// </summary>
    public class TAccountBookReseller
    {
        public long FIDAB { get; set; }

        public string FContact { get; set; }

        public string FContactNO { get; set; }

        public string FCountry { get; set; }

        public string FCpafirm { get; set; }

        public string FEmail { get; set; }

        public string FIndustry { get; set; }

        public short FIsValid { get; set; }

        public DateTime FJoinDate { get; set; }

        public string FMembershipNo { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }

        public string FOtherIndus { get; set; }

        public string FPASJ { get; set; }

        public string FPassword { get; set; }

        public string FPayEmail { get; set; }

        public string FValidCode { get; set; }
    }
}
