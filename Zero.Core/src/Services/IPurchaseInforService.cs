/*
 * Service contract with the same save and two lookups as IPurchaseInforRepository.
 */
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface IPurchaseInforService
    {
        long Save(PurchaseInfor purchaseInfor);

        PurchaseInfor Get(string serialNO);

        PurchaseInfor Get(long ID);
    }
}
