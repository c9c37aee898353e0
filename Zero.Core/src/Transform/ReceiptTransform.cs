using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class ReceiptTransform : ITransformBill<Receipt>
    {
        public Bill TransformBill(Receipt entity)
        {
            entity.BillType = BusinessType.Receipt;
            return BillLines.Lines(entity, EntryDC.Credit);
        }
    }
}
