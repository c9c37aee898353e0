/*
 * Declares inventory storage and totals reporting: single and per-IDAB fetches, save, and lists
 * with totals as of a given DateTime. The totals methods come in plain and consignment forms, the
 * consignment ones also taking a BillID. Each form is further split into per-category, per-color
 * and per-size variants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using System.Transactions;

namespace Zero.Core.Repositories
{
    public interface IInventoryRepository
    {
        Inventory GetInventory(long IDAB, long id);

        IQueryable<Inventory> GetInventories(long IDAB);

        void Save(Inventory inventory);

        IList<Inventory> GetInventoriesWithTotal(long IDAB, DateTime date);

        /// <summary>
        /// Consignment totals are narrowed by BillID as well as IDAB and date.
        /// </summary>
        IList<Inventory> GetInventoriesConsignmentWithTotal(long IDAB,long BillID, DateTime date);

        IList<Inventory> GetInventoriesConsignmentWithTotalCategory(long IDAB, long BillID, DateTime date);

        IList<Inventory> GetInventoriesWithTotalCategory(long IDAB,  DateTime date);

        IList<Inventory> GetInventoriesConsignmentWithTotalColor(long IDAB, long BillID, DateTime date);

        IList<Inventory> GetInventoriesWithTotalColor(long IDAB,  DateTime date);

        IList<Inventory> GetInventoriesConsignmentWithTotalSize(long IDAB, long BillID, DateTime date);

        IList<Inventory> GetInventoriesWithTotalSize(long IDAB,  DateTime date);
    }
}
