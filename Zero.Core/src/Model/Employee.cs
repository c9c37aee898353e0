using System;

namespace Zero.Core.Model
{
    public class Employee
    {
        public DateTime Birthday { get; set; }

        public short EmployeeType { get; set; }

        public long IDAB { get; set; }

        public long IDEmp { get; set; }

        public string Mobile { get; set; }

        public string Name { get; set; }

        public string NO { get; set; }

        public string Tel { get; set; }
    }
}
