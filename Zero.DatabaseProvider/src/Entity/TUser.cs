using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TUser (key FIDUser, store-generated)
    /// </summary>
    public class TUser
    {
        public long FIDUser { get; set; }

        public DateTime FBirthday { get; set; }

        public string FCity { get; set; }

        public string FCountry { get; set; }

        public string FDesc { get; set; }

        public string FEmail { get; set; }

        public int FFaceBookUserID { get; set; }

        public string FFristName { get; set; }

        public int FGender { get; set; }

        public string FLastName { get; set; }

        public string FMobile { get; set; }

        public string FNO { get; set; }

        public string FPassword { get; set; }

        public string FRemark { get; set; }

        public string FTel { get; set; }
    }
}
