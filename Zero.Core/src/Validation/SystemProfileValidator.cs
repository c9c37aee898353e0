using Zero.Core.Model;

namespace Zero.Core.Validation
{
    public class SystemProfileValidator : IValidator<SystemProfile>
    {
        public ValidationState Validate(SystemProfile entity)
        {
            ValidationState state = new ValidationState();
            if (string.IsNullOrEmpty(entity.SystemType))
            {
                state.Errors.Add("SystemType", "Please input the type.");
            }
            if (string.IsNullOrEmpty(entity.Key))
            {
                state.Errors.Add("Key", "Please input the key.");
            }
            return state;
        }
    }
}
