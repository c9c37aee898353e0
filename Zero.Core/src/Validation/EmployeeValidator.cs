using Zero.Core.Model;

namespace Zero.Core.Validation
{
    public class EmployeeValidator : IValidator<Employee>
    {
        public ValidationState Validate(Employee entity)
        {
            ValidationState state = new ValidationState();
            if (string.IsNullOrEmpty(entity.NO))
            {
                state.Errors.Add("NO", "Please input the No.");
            }
            if (string.IsNullOrEmpty(entity.Name))
            {
                state.Errors.Add("Name", "Please input the name.");
            }
            return state;
        }
    }
}
