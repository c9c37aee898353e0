using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    public class ExpenseTransform : ITransformBill<Expense>
    {
        public Bill TransformBill(Expense entity)
        {
            entity.BillType = BusinessType.Expenses;
            return BillLines.Balance(entity, EntryDC.Debit, AccountNature.AccruedExpenses, AccountNature.TaxReceivable);
        }
    }
}
