using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class GeneralAccountingTransform : ITransformBill<GeneralAccounting>
    {
        public Bill TransformBill(GeneralAccounting entity)
        {
            entity.IDBE = -1;
            entity.BillType = BusinessType.QTVoucher;
            return BillLines.Voucher(entity, true);
        }
    }
}
