using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class AccountingInputTransform : ITransformBill<AccountingInput>
    {
        public Bill TransformBill(AccountingInput entity)
        {
            entity.BillType = BusinessType.Voucher;
            return BillLines.Voucher(entity, false);
        }
    }
}
