using System;

namespace Zero.Core.Model
{
    public class User
    {
        public DateTime Birthday { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Desc { get; set; }

        public string Email { get; set; }

        public string FristName { get; set; }

        public int Gender { get; set; }

        public long IDAB { get; set; }

        public long IDUser { get; set; }

        public int IsAdmin { get; set; }

        public string LastName { get; set; }

        public string Mobile { get; set; }

        public string NO { get; set; }

        public string Password { get; set; }

        public string Remark { get; set; }

        public string Tel { get; set; }
    }
}
