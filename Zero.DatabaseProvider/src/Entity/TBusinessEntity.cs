namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TBusinessEntity (key FIDBE, store-generated)
    /// </summary>
    public class TBusinessEntity
    {
        public long FIDBE { get; set; }

        public long FIDAB { get; set; }

        public string FContact { get; set; }

        public string FCorrAddress { get; set; }

        public string FCorrAddress2 { get; set; }

        public string FCorrAddress3 { get; set; }

        public string FCorrAddress4 { get; set; }

        public int FCreditLimit { get; set; }

        public int FCreditTerm { get; set; }

        public string FDeliAddress { get; set; }

        public string FDeliAddress2 { get; set; }

        public string FDeliAddress3 { get; set; }

        public string FDeliAddress4 { get; set; }

        public string FEmail { get; set; }

        public string FFax { get; set; }

        public long FIDGroup { get; set; }

        public long FIDReturnAccount { get; set; }

        public string FMobile { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }

        public string FTel { get; set; }

        public short FType { get; set; }
    }
}
