using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class PurchaseInforService : IPurchaseInforService
    {
        private readonly IPurchaseInforRepository repository;

        public PurchaseInforService(IPurchaseInforRepository repository)
        {
            this.repository = repository;
        }

        public long Save(PurchaseInfor purchaseInfor)
        {
            return repository.Save(purchaseInfor);
        }

        public PurchaseInfor Get(string serialNO)
        {
            return repository.Get(serialNO);
        }

        public PurchaseInfor Get(long ID)
        {
            return repository.Get(ID);
        }
    }
}
