/*
 * Declares inventory lookups, saving, and queries that return inventories with totals as of a
 * given date.
 */
using System;
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Validation;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface IInventoryService
    {
        Inventory GetInventory(long IDAB, long id);

        Inventory GetInventory(long IDAB, string name);

        IList<Inventory> GetInventories(long IDAB);

        string GetInventoriesString(long IDAB);

        void Save(Inventory inventory);

        IList<Inventory> GetInventoriesWithTotal(long IDAB, DateTime date);

        /// <summary>
        /// Each consignment variant adds a BillID to the IDAB and date. It pairs with a variant
        /// that takes only IDAB and date, and the pairs cover the plain, category, color and size
        /// forms.
        /// </summary>
        IList<Inventory> GetInventoriesConsignmentWithTotal(long IDAB,long BillID, DateTime date);

        IList<Inventory> GetInventoriesConsignmentWithTotalCategory(long IDAB, long BillID, DateTime date);

        IList<Inventory> GetInventoriesWithTotalCategory(long IDAB, DateTime date);

        IList<Inventory> GetInventoriesConsignmentWithTotalColor(long IDAB, long BillID, DateTime date);

        IList<Inventory> GetInventoriesWithTotalColor(long IDAB, DateTime date);

        IList<Inventory> GetInventoriesConsignmentWithTotalSize(long IDAB, long BillID, DateTime date);

        IList<Inventory> GetInventoriesWithTotalSize(long IDAB, DateTime date);
    }
}
