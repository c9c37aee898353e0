/*
 * Reads and writes employee records through the Entities context, turning TEmployee rows into
 * Employee models. Each repository instance creates its own context, and Save applies changes
 * through that context.
 */
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;


namespace Zero.DatabaseProvider
{
    public class EmployeeRepository : IEmployeeRepository
    {
        private Entities entities = new Entities();

        public Employee GetEmployee(long id)
        {
            // ToList loads every TEmployee row before the FIDEmp filter runs in memory; an unknown
            // id returns null.
            return (entities.TEmployee.ToList().Where(a => a.FIDEmp == id).Select(a => ProjectEmployee(a))).FirstOrDefault();
        }

        /// <summary>
        /// Returns an unexecuted query of one IDAB's employees sorted by FNO, with only IDAB,
        /// IDEmp, NO and Name filled in.
        /// </summary>
        public IQueryable<Employee> GetEmployees(long IDAB)
        {
            return (from c in entities.TEmployee
                    where c.FIDAB == IDAB
                    orderby c.FNO
                    select new Employee
                    {
                        IDAB = c.FIDAB,
                        IDEmp = c.FIDEmp,
                        NO = c.FNO,
                        Name = c.FName
                    });
        }

        public void Save(Employee employee)
        {
            TEmployee tEmployee = null;

            // An IDEmp of zero or less means a new employee; a positive id that is not found under
            // the same IDAB also falls through to an insert.
            if (employee.IDEmp > 0)
            {
                tEmployee = entities.TEmployee.ToList().Where(a => a.FIDAB == employee.IDAB && a.FIDEmp == employee.IDEmp).FirstOrDefault();
            }

            if (tEmployee == null)
            {
                tEmployee = new TEmployee();
                // Birthday is written only when the row is created, so an update keeps the stored
                // value.
                tEmployee.FBirthday = employee.Birthday;
                entities.AddToTEmployee(tEmployee);
            }
            tEmployee.FIDAB = employee.IDAB;
            tEmployee.FMobile = employee.Mobile;
            tEmployee.FName = employee.Name;
            tEmployee.FNO = employee.NO;
            tEmployee.FTel = employee.Tel;

            entities.SaveChanges();
        }

        protected Employee ProjectEmployee(TEmployee employee)
        {
            return new Employee()
            {
                IDAB = employee.FIDAB,
                IDEmp = employee.FIDEmp,
                NO = employee.FNO,
                Name = employee.FName,
                EmployeeType = employee.FType,
                Tel = employee.FTel,
                Mobile = employee.FMobile,
                Birthday = employee.FBirthday
            };
        }


        /// <summary>
        /// Returns the first match for IDAB and the exact name, or null; only IDEmp, IDAB and Name
        /// are filled in.
        /// </summary>
        public Employee GetEmployee(long IDAB, string name)
        {
            return (from c in entities.TEmployee
                    where c.FIDAB == IDAB && c.FName == name
                    select new Employee
                    {
                        IDEmp = c.FIDEmp,
                        IDAB = c.FIDAB,
                        Name = c.FName,
                    }).FirstOrDefault();
        }
    }
}
