using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class InvoiceTransform : ITransformBill<Invoice>
    {
        public Bill TransformBill(Invoice entity)
        {
            entity.BillType = BusinessType.Invoice;
            return BillLines.Balance(entity, EntryDC.Credit, AccountNature.AccountsReceivable, AccountNature.TaxPayable);
        }
    }
}
