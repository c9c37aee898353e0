/*
 * Declares voucher access by id, save, and a parameterless composable voucher query.
 */
using System.Linq;
using Zero.Core.Model;

namespace Zero.Core.Repositories
{
    public interface IVoucherRepository
    {
        Voucher GetVoucher(long id);

        void Save(Voucher v);

        IQueryable<Voucher> GetVouchers();
    }
}
