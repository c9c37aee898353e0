using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class PurchaseTransform : ITransformBill<Purchase>
    {
        public Bill TransformBill(Purchase entity)
        {
            entity.BillType = BusinessType.Purchase;
            return BillLines.Balance(entity, EntryDC.Debit, AccountNature.AccountsPayable, AccountNature.TaxReceivable);
        }
    }
}
