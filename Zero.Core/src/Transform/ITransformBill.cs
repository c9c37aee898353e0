/*
 * Converts an entity of type T into a Bill; each implementer chooses T as its source type.
 */
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public interface ITransformBill<T>
    {
        Bill TransformBill(T entity);
    }
}
