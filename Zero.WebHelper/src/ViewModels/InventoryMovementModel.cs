/*
 * Plain view models that only carry data and have no behavior. One class extends TInventory with
 * six text properties. Five bill models share one shape: two bounding dates, a number string, a
 * date, a long id, one dimension's records, two Inventory lists and a list of entries. They differ
 * only in the dimension list's element type and the Zero.DatabaseProvider entry type. Nothing here
 * sets up the lists, so each stays null until a caller assigns it.
 */
using Zero.Core.Model;
using Zero.DatabaseProvider;
using System;
using System.Collections.Generic;
using System.Web;


namespace Zero.WebHelper.ViewModels
{
    /// <summary>
    /// Adds six string properties to the members inherited from TInventory. None of them is
    /// computed here, so the code that builds the model must set each one.
    /// </summary>
    public class InventoryModel : TInventory
    {
        public string Location { get; set; }
        public string Category { get; set; }
        public string Supplier { get; set; }
        public string Customer { get; set; }
        public string Size { get; set; }
        public string Color { get; set; }

    }

    /// <summary>
    /// Pairs a list of Location records with entries of type TBillLocationEntry.
    /// </summary>
    public class LocationBillModel
    {

        public DateTime BillStartDate { get; set; }
        public DateTime BillEndDate { get; set; }
        public string NO { get; set; }
        public DateTime Date { get; set; }
        public long IDBill { get; set; }
        public List<Location> Locations { get; set; }
        public List<Inventory> Inventories { get; set; }
        public List<Inventory> ConsignmentInventories { get; set; }
        public List<DatabaseProvider.TBillLocationEntry> BillEntries { get; set; }

    }

    /// <summary>
    /// Matches LocationBillModel member for member, except that BillEntries holds
    /// TConsignLocationEntry records.
    /// </summary>
    public class ConsignLocationBillModel
    {

        public DateTime BillStartDate { get; set; }
        public DateTime BillEndDate { get; set; }
        public string NO { get; set; }
        public DateTime Date { get; set; }
        public long IDBill { get; set; }
        public List<Location> Locations { get; set; }
        public List<Inventory> Inventories { get; set; }
        public List<Inventory> ConsignmentInventories { get; set; }
        public List<DatabaseProvider.TConsignLocationEntry> BillEntries { get; set; }

    }

    /// <summary>
    /// Pairs a list of Category records with entries of type TBillCategoryEntry.
    /// </summary>
    public class CategoryBillModel
    {

        public DateTime BillStartDate { get; set; }
        public DateTime BillEndDate { get; set; }
        public string NO { get; set; }
        public DateTime Date { get; set; }
        public long IDBill { get; set; }
        public List<Category> Categorys { get; set; }
        public List<Inventory> Inventories { get; set; }
        public List<Inventory> ConsignmentInventories { get; set; }
        public List<DatabaseProvider.TBillCategoryEntry> BillEntries { get; set; }

    }

    public class ColorBillModel
    {

        public DateTime BillStartDate { get; set; }
        public DateTime BillEndDate { get; set; }
        public string NO { get; set; }
        public DateTime Date { get; set; }
        public long IDBill { get; set; }
        /// <summary>
        /// This model and SizeBillModel hold TColor and TSize records, not the Location or Category
        /// types used above.
        /// </summary>
        public List<TColor> Colors { get; set; }
        public List<Inventory> Inventories { get; set; }
        public List<Inventory> ConsignmentInventories { get; set; }
        public List<DatabaseProvider.TBillColorEntry> BillEntries { get; set; }

    }

    public class SizeBillModel
    {

        public DateTime BillStartDate { get; set; }
        public DateTime BillEndDate { get; set; }
        public string NO { get; set; }
        public DateTime Date { get; set; }
        public long IDBill { get; set; }
        public List<TSize> Sizes { get; set; }
        public List<Inventory> Inventories { get; set; }
        public List<Inventory> ConsignmentInventories { get; set; }
        public List<DatabaseProvider.TBillSizeEntry> BillEntries { get; set; }

    }
}
