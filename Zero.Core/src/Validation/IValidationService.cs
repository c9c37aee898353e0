/*
 * Validates a model of any type through one generic method, returning a ValidationState.
 */
namespace Zero.Core.Validation
{
    public interface IValidationService
    {
        ValidationState Validate<T>(T model);
    }
}
