/*
 * Declares saving purchase information, which returns a long, and fetching it by serial number or
 * by ID.
 */
using Zero.Core.Model;
using System.Transactions;

namespace Zero.Core.Repositories
{
    public interface IPurchaseInforRepository
    {
        long Save(PurchaseInfor purchaseInfor);

        PurchaseInfor Get(string serialNO);

        PurchaseInfor Get(long ID);
    }
}
