/*
 * Declares employee access by id alone or by IDAB plus name, a composable per-IDAB list, and save.
 */
using System.Linq;
using Zero.Core.Model;

namespace Zero.Core.Repositories
{
    public interface IEmployeeRepository
    {
        Employee GetEmployee(long id);

        Employee GetEmployee(long IDAB, string name);

        IQueryable<Employee> GetEmployees(long IDAB);

        void Save(Employee employee);
    }
}
