namespace Zero.Core.Infrastructure
{
    // TEmployee.FType
    public enum EmployeeType : short
    {
        Salesman = 1,
        Purchaser = 2
    }
}
