using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;
using Zero.Core.Validation;

namespace Zero.Core.Services
{
    public class EmployeeService : IEmployeeService
    {
        private readonly IEmployeeRepository repository;

        private readonly IValidationService validationService;

        public EmployeeService(IEmployeeRepository repository, IValidationService validationService)
        {
            this.repository = repository;
            this.validationService = validationService;
        }

        public Employee GetEmployee(long id)
        {
            return repository.GetEmployee(id);
        }

        public Employee GetEmployee(long IDAB, string name)
        {
            return repository.GetEmployee(IDAB, name);
        }

        public void AddEmployee(Employee employee, out ValidationStateDictionary validationState, out Employee newEmployee)
        {
            EditEmployee(employee, out validationState, out newEmployee);
        }

        public void EditEmployee(Employee employee, out ValidationStateDictionary validationState, out Employee newEmployee)
        {
            validationState = new ValidationStateDictionary();
            validationState.Add(typeof(Employee), validationService.Validate(employee));
            newEmployee = null;
            if (validationState.IsValid)
            {
                repository.Save(employee);
                newEmployee = repository.GetEmployee(employee.IDAB, employee.Name);
            }
        }

        public IList<Employee> GetEmployees(long IDAB)
        {
            return repository.GetEmployees(IDAB).ToList();
        }

        //下拉框数据 "id:编号 名称;id:编号 名称"
        public string GetEmployeeString(long IDAB)
        {
            return string.Join(";", GetEmployees(IDAB).Select(c => c.IDEmp + ":" + c.NO + " " + c.Name));
        }
    }
}
