using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TAccountBook (key FIDAB, store-generated)
    /// </summary>
    public class TAccountBook
    {
        public long FIDAB { get; set; }

        public string FAddress { get; set; }

        public string FContact { get; set; }

        public string FContactNO { get; set; }

        public string FCountry { get; set; }

        public string FCpafirm { get; set; }

        public string FEmail { get; set; }

        public string FFax { get; set; }

        public string FIndustry { get; set; }

        public int FIsValid { get; set; }

        public DateTime FJoinDate { get; set; }

        public string FLogo { get; set; }

        public string FMobile { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }

        public string FOtherIndus { get; set; }

        public string FRegistType { get; set; }

        public string FTel { get; set; }

        public short FType { get; set; }

        public string FURL { get; set; }

        public string FValidCode { get; set; }

        public string FWebSite { get; set; }
    }
}
