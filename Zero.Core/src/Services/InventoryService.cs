using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class InventoryService : IInventoryService
    {
        private readonly IInventoryRepository repository;

        public InventoryService(IInventoryRepository repository)
        {
            this.repository = repository;
        }

        public Inventory GetInventory(long IDAB, long id)
        {
            return repository.GetInventory(IDAB, id);
        }

        public Inventory GetInventory(long IDAB, string name)
        {
            return repository.GetInventories(IDAB).FirstOrDefault(c => c.Name == name);
        }

        public IList<Inventory> GetInventories(long IDAB)
        {
            return repository.GetInventories(IDAB).ToList();
        }

        //下拉框数据 "id:编号 名称;id:编号 名称"
        public string GetInventoriesString(long IDAB)
        {
            return string.Join(";", GetInventories(IDAB).Select(c => c.IDInv + ":" + c.NO + " " + c.Name));
        }

        public void Save(Inventory inventory)
        {
            repository.Save(inventory);
        }

        public IList<Inventory> GetInventoriesWithTotal(long IDAB, DateTime date)
        {
            return repository.GetInventoriesWithTotal(IDAB, date);
        }

        public IList<Inventory> GetInventoriesConsignmentWithTotal(long IDAB,long BillID, DateTime date)
        {
            return repository.GetInventoriesConsignmentWithTotal(IDAB, BillID, date);
        }

        public IList<Inventory> GetInventoriesConsignmentWithTotalCategory(long IDAB, long BillID, DateTime date)
        {
            return repository.GetInventoriesConsignmentWithTotalCategory(IDAB, BillID, date);
        }

        public IList<Inventory> GetInventoriesWithTotalCategory(long IDAB, DateTime date)
        {
            return repository.GetInventoriesWithTotalCategory(IDAB, date);
        }

        public IList<Inventory> GetInventoriesConsignmentWithTotalColor(long IDAB, long BillID, DateTime date)
        {
            return repository.GetInventoriesConsignmentWithTotalColor(IDAB, BillID, date);
        }

        public IList<Inventory> GetInventoriesWithTotalColor(long IDAB, DateTime date)
        {
            return repository.GetInventoriesWithTotalColor(IDAB, date);
        }

        public IList<Inventory> GetInventoriesConsignmentWithTotalSize(long IDAB, long BillID, DateTime date)
        {
            return repository.GetInventoriesConsignmentWithTotalSize(IDAB, BillID, date);
        }

        public IList<Inventory> GetInventoriesWithTotalSize(long IDAB, DateTime date)
        {
            return repository.GetInventoriesWithTotalSize(IDAB, date);
        }
    }
}
