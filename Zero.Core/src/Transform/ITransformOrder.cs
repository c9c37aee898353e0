/*
 * Converts an entity of type T into an Order; each implementer chooses T as its source type.
 */
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public interface ITransformOrder<T>
    {
        Order TransformOrder(T entity);
    }
}
