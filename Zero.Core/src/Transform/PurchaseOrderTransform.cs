using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class PurchaseOrderTransform : ITransformOrder<PurchaseOrder>
    {
        public Order TransformOrder(PurchaseOrder entity)
        {
            entity.OrderType = BusinessType.PurchaseOrder;
            return BillLines.Order(entity, EntryDC.Debit);
        }
    }
}
