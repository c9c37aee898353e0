using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class SalesOrderTransform : ITransformOrder<SalesOrder>
    {
        public Order TransformOrder(SalesOrder entity)
        {
            entity.OrderType = BusinessType.Quotation;
            return BillLines.Order(entity, EntryDC.Credit);
        }
    }
}
