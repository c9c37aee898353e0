using System;

namespace Zero.Core.Model
{
    public class AccountBook
    {
        public string Address { get; set; }

        public string AdminName { get; set; }

        public string Contact { get; set; }

        public string ContactNO { get; set; }

        public string Country { get; set; }

        public string Cpafirm { get; set; }

        public string Email { get; set; }

        public string Fax { get; set; }

        public long IDAB { get; set; }

        public string Industry { get; set; }

        public int IsValid { get; set; }

        public DateTime JoinDate { get; set; }

        public string Logo { get; set; }

        public string Mobile { get; set; }

        public string Name { get; set; }

        public string NO { get; set; }

        public string Tel { get; set; }

        public short Type { get; set; }

        public string ValidCode { get; set; }

        public string WebSite { get; set; }
    }
}
