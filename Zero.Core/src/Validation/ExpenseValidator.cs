using System.Linq;
using Zero.Core.Model;

namespace Zero.Core.Validation
{
    public class ExpenseValidator : IValidator<Expense>
    {
        public ValidationState Validate(Expense entity)
        {
            ValidationState state = new ValidationState();
            if (string.IsNullOrEmpty(entity.NoBill))
            {
                state.Errors.Add("NoBill", "Please input the No.");
            }
            if (entity.AccountEntries == null || !entity.AccountEntries.Any())
            {
                state.Errors.Add("AccountEntries", "Please input the entries.");
            }
            return state;
        }
    }
}
