/*
 * Declares employee lookups and changes; adding and editing report their outcome through an out
 * ValidationStateDictionary and an out Employee instead of a return value.
 */
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Validation;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface IEmployeeService
    {
        Employee GetEmployee(long id);

        Employee GetEmployee(long IDAB, string name);

        void AddEmployee(Employee employee, out ValidationStateDictionary validationState,out Employee newEmployee);

        void EditEmployee(Employee employee, out ValidationStateDictionary validationState, out Employee newEmployee);

        IList<Employee> GetEmployees(long IDAB);

        string GetEmployeeString(long IDAB);
    }
}
