using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class InvoiceTransform : ITransformBill<Invoice>
    {
        public Bill TransformBill(Invoice entity)
        {
            entity.BillType = BusinessType.Invoice;
            return entity;
        }
    }
}
