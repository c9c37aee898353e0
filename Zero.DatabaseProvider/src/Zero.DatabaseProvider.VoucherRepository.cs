/*
 * Reads vouchers from the bill table, keeping only rows whose bill type is Voucher and mapping
 * their columns into Voucher model objects; the single-id lookup reuses that filtered query.
 */
using System.Linq;
using Zero.Core.Infrastructure;
using Zero.Core.Repositories;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// Repository for getting and setting vouchers
    /// </summary>
    public partial class VoucherRepository : IVoucherRepository
    {
        private Entities entities = new Entities();

        public void Save(Core.Model.Voucher v)
        {
        }

        public Core.Model.Voucher GetVoucher(long id)
        {
            // Built on the filtered query, so the id of a bill of another type returns null, as
            // does an unknown id.
            return GetVouchers().FirstOrDefault(c => c.IDBill == id);
        }

        public IQueryable<Core.Model.Voucher> GetVouchers()
        {
            return entities.TBill.Where(c => c.FBillType == BusinessType.Voucher).Select(c => new Voucher
            {
                IDAB = c.FIDAB,
                IDBill = c.FIDBill,
                NoBill = c.FNoBill,
                VoucherType = c.FBillType,
                Date = c.FDate,
                Desc = c.FDesc,
                Cur = c.FCur,
                Rate = c.FRate
            });
        }
    }
}
