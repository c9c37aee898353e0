using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class PaymentTransform : ITransformBill<Payment>
    {
        public Bill TransformBill(Payment entity)
        {
            entity.BillType = BusinessType.Payment;
            return BillLines.Lines(entity, EntryDC.Debit);
        }
    }
}
