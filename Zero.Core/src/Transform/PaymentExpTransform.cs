using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class PaymentExpTransform : ITransformBill<PaymentExp>
    {
        public Bill TransformBill(PaymentExp entity)
        {
            entity.BillType = BusinessType.PaymentExp;
            return BillLines.Lines(entity, EntryDC.Debit);
        }
    }
}
