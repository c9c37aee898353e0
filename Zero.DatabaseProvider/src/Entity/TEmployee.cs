using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TEmployee (key FIDEmp, store-generated)
    /// </summary>
    public class TEmployee
    {
        public long FIDEmp { get; set; }

        public long FIDAB { get; set; }

        public DateTime FBirthday { get; set; }

        public string FMobile { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }

        public string FTel { get; set; }

        public short FType { get; set; }
    }
}
