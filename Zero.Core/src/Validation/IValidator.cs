/*
 * Validates entities of one type T, fixed per implementation, returning a ValidationState.
 */
namespace Zero.Core.Validation
{
    public interface IValidator<T>
    {
        ValidationState Validate(T entity);
    }
}
