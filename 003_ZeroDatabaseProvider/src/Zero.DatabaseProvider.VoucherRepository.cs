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
    }
}
