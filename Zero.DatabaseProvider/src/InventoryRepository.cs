/*
 * Reads and writes inventory items for a given IDAB through one Entities context that every method
 * shares. The single lookup and the IQueryable list map TInventory rows onto Core.Model.Inventory,
 * and Save inserts or updates a row and commits at once. The WithTotal methods pair each item with
 * a quantity. That quantity is either a running sum of bill entries up to a date, with each FQty
 * multiplied by FInout, or a figure stored in TBillCategoryTotal for one bill. While walking the
 * result, each of those methods fills display names for location, category, color or size with one
 * extra query per item.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;
using Zero.Core.Repositories;
using Zero.Core.Model;
namespace Zero.DatabaseProvider {
    /// <summary>
    /// Each instance creates its own Entities context in the field initializer, and every method of
    /// the instance runs against that context.
    /// </summary>
    public class InventoryRepository : IInventoryRepository {
        /// <summary>
        /// The context lives as long as the repository, so rows loaded by one call stay tracked for
        /// later calls. SaveChanges in Save commits whatever changes the context holds at that
        /// moment.
        /// </summary>
        private Entities entities = new Entities();
        /// <summary>
        /// Matches on both IDAB and id and returns null when no row matches. Only the identity,
        /// number, name and location id are filled, so Spec, Unit, Category and the totals stay at
        /// their defaults.
        /// </summary>
        public Zero.Core.Model.Inventory GetInventory(long IDAB,long id) {
            var result = (from c in entities.TInventory
                         where  c.FIDAB == IDAB && c.FIDInv == id
                         select new Zero.Core.Model.Inventory {
                             IDAB = c.FIDAB,
                             IDInv = c.FIDInv,
                             NO = c.FNO,
                             Name = c.FName,
                             IDLocation = c.FIDLocation
                         }).FirstOrDefault();
            return result;
        }
        /// <summary>
        /// The query is returned without being run. It executes each time the caller enumerates it,
        /// so the context must still be alive then.
        /// </summary>
        public IQueryable<Core.Model.Inventory> GetInventories(long IDAB) {
            var invs= from c in entities.TInventory
                      where c.FIDAB == IDAB
                      select c;
            var tls= from c in entities.TLocation
                     where c.FIDAB==IDAB
                     select c;

            // The group join on the pair (FIDAB, FIDLocation) keeps every inventory row, like a
            // left join, and an item whose location has no TLocation row gets an empty group.
            // Anonymous types compare by member names and values, so both sides must use the same
            // names, k1 and k2.
            var result = from c in invs
                         join locs in tls
                         on new{k1=c.FIDAB,k2=c.FIDLocation} equals new{k1=locs.FIDAB,k2=locs.FIDLocation} into Locations
                         select new Core.Model.Inventory {
                             // Location falls back to an empty string when no location matches,
                             // and if several match, the first one's name is used. Category is not
                             // set by this query.
                             IDAB = c.FIDAB,
                             IDInv = c.FIDInv,
                             NO = c.FNO,
                             Name = c.FName,
                             Spec = c.FSpec,
                             Consignment = (short)c.FConsignment,
                             Unit = c.FUnit,
                             IDCategory = c.FIDCategory,
                             IDLocation =c.FIDLocation,
                             Location =Locations.FirstOrDefault()!=null?Locations.FirstOrDefault().FName:""
                         };

            return result;
        }
        /// <summary>
        /// Insert-or-update keyed by IDAB and IDInv. It loads the existing row or creates and
        /// registers a new one, then copies the editable fields and commits.
        /// </summary>
        public void Save(Core.Model.Inventory inventory) {
            var entity = entities.TInventory.FirstOrDefault(c => c.FIDAB == inventory.IDAB && c.FIDInv == inventory.IDInv);
            if (entity == null) {
                // A new row gets FIDAB from the model and both period dates set to 1900-01-01
                // before the shared field copy below.
                entity = new TInventory { FIDAB = inventory.IDAB, FPeriodFrom = new DateTime(1900, 1, 1), FPeriodTo = new DateTime(1900, 1, 1) };
                // Registering the row with the context makes SaveChanges insert it. An existing
                // row is already tracked, so it is updated instead.
                entities.AddToTInventory(entity);
            }
            // These assignments run for both new and existing rows. For an existing row, the
            // period dates are left as stored.
            entity.FNO = inventory.NO;
            entity.FName = inventory.Name;
            entity.FSpec = inventory.Spec;
            entity.FUnit = inventory.Unit;
            entity.FIDCategory = inventory.IDCategory;
            entity.FIDLocation = inventory.IDLocation;
            entity.FIDColor = inventory.IDColor;
            entity.FIDSize = inventory.IDSize;
            // Commits in a single call, and exceptions raised by the database propagate to the
            // caller.
            entities.SaveChanges();
        }
        /// <summary>
        /// Gives the stock level per item as of a date. It sums every non-consignment bill entry
        /// dated on or before date, then attaches location and category names.
        /// </summary>
        public IList<Core.Model.Inventory> GetInventoriesWithTotal(long IDAB,DateTime date) {
            List<Zero.Core.Model.Inventory> result=new List<Core.Model.Inventory>();
            // Each entry contributes FQty * FInout, so FInout sets its direction. For example, an
            // entry of 10 with FInout 1 and an entry of 3 with FInout -1 give 7. Entries whose
            // FIsConsignment is not 0 are left out, and the date bound is inclusive.
            var dbBills = from c in entities.TBillEntryInv
                          where c.FIDAB == IDAB && c.FDate <= date && c.FIsConsignment==0
                          group c by c.FIDInv into g
                          select new {
                              FIDInv = g.Key,
                              FQty=g.Sum(c=>c.FQty*c.FInout)
                          };

            // The group join keeps every item of this IDAB. Because dbBills holds one row per
            // FIDInv, invBills has at most one row, and FirstOrDefault yields that row or null.
            var dbInvs = from c in entities.TInventory
                         where c.FIDAB == IDAB
                         join bills in dbBills
                         on c.FIDInv equals bills.FIDInv into invBills
                         select new {
                             IDAB = c.FIDAB,
                             IDInv = c.FIDInv,
                             NO = c.FNO,
                             Name = c.FName,
                             Spec = c.FSpec,
                             Consignment = (short)c.FConsignment,
                             Unit = c.FUnit,
                             IDCategory = c.FIDCategory,
                             IDLocation = c.FIDLocation,
                             Bills=invBills.FirstOrDefault()
                         };

            // Enumerating dbInvs runs the joined query. The loop then runs up to two more queries
            // per item, so the cost grows with the number of items.
            foreach(var inv in dbInvs) {
                var model = new Core.Model.Inventory {
                    IDAB = inv.IDAB,
                    IDInv = inv.IDInv,
                    NO = inv.NO,
                    Name = inv.Name,
                    Spec = inv.Spec,
                    Consignment = (short)inv.Consignment,
                    Unit = inv.Unit,
                    IDCategory = inv.IDCategory,
                    IDLocation = inv.IDLocation
                };
                // An id of 0 or less counts as unset and skips the lookup. A positive id with no
                // matching row leaves Location unset.
                if(model.IDLocation>0) {
                    var tl = (from k in entities.TLocation
                              where k.FIDAB == model.IDAB && k.FIDLocation == model.IDLocation
                              select k).FirstOrDefault();
                    if(tl!=null) {
                        model.Location = tl.FName;
                    }
                }
                // The category lookup follows the same rule. It is scoped to the item's IDAB, so
                // equal category ids under another IDAB are ignored.
                if(model.IDCategory>0) {
                    var tl = (from k in entities.TCategory
                              where k.FIDAB == model.IDAB && k.FIDCategory == model.IDCategory
                              select k).FirstOrDefault();
                    if(tl != null) {
                        model.Category = tl.FName;
                    }
                }
                // Items with no entries on or before date get a total of 0 rather than null.
                model.TotalQty = inv.Bills!=null?inv.Bills.FQty:0;
                result.Add(model);
            }
            return result;
        }
        /// <summary>
        /// Builds consignment totals starting from bill entries rather than from the item list.
        /// Only items that have consignment entries up to date appear, and each is matched back to
        /// its TInventory row.
        /// </summary>
        public IList<Core.Model.Inventory> GetInventoriesConsignmentWithTotal(long IDAB,long BillID, DateTime date) {
            List<Zero.Core.Model.Inventory> result = new List<Core.Model.Inventory>();

            // Filters on IDAB and FIsConsignment == 1 here. The date filter is applied in a second
            // query composed on top, and both run as one query when enumerated.
            var dbEntryInvs = from c in entities.TBillEntryInv
                              where c.FIDAB == IDAB && c.FIsConsignment==1
                              select new {
                                  FIDInv= c.FIDInv,
                                  FIDLocation=c.FIDLocation,
                                  FQty = c.FQty,
                                  FInout = c.FInout,
                                  FIsConsignment = c.FIsConsignment,
                                  FDate = c.FDate
                              };

            var dbEntryInvs1 = from c in dbEntryInvs
                              where c.FDate<= date 
                              select c;

            // Sums FQty * FInout per item, as in GetInventoriesWithTotal. FInOut is the constant
            // 1, carried along for the result.
            var dbBills = from c in dbEntryInvs1
                          group c by c.FIDInv into g
                          select new {
                              FIDInv = g.Key,
                              FQty = g.Sum(c => c.FQty * c.FInout),
                              FInOut=1
                          };

            // The group join matches on FIDInv alone against all of TInventory. When no row
            // matches, InvModel is null, and when several share the FIDInv, FirstOrDefault takes
            // one of them.
            var dbInvs = from c in dbBills
                         join invModel in entities.TInventory
                         on c.FIDInv equals invModel.FIDInv into invModels
                         select new {
                             InvModel = invModels.FirstOrDefault(),
                             TotalQty = c.FQty,
                             InOut = c.FInOut
                         };

            foreach(var inv in dbInvs) {
                var model = new Core.Model.Inventory();
                // With no matching item row, the model keeps its default identity and name fields
                // and only gets Inout and TotalQty below.
                if(inv.InvModel != null) {
                    model.IDAB = inv.InvModel.FIDAB;
                    model.IDInv = inv.InvModel.FIDInv;
                    model.NO = inv.InvModel.FNO;
                    model.Name = inv.InvModel.FName;
                    model.Spec = inv.InvModel.FSpec;
                    model.Consignment = inv.InvModel.FConsignment;
                    model.Unit = inv.InvModel.FUnit;
                    model.IDCategory = inv.InvModel.FIDCategory;
                    model.IDLocation = inv.InvModel.FIDLocation;
                    // The name lookups mirror GetInventoriesWithTotal: they run only for positive
                    // ids and are scoped to the item's IDAB.
                    if(model.IDLocation>0) {
                        var tl = (from k in entities.TLocation
                                  where k.FIDAB == model.IDAB && k.FIDLocation == model.IDLocation
                                  select k).FirstOrDefault();
                        if(tl!=null) {
                            model.Location = tl.FName;
                        }
                    }
                    if(model.IDCategory>0) {
                        var tl = (from k in entities.TCategory
                                  where k.FIDAB == model.IDAB && k.FIDCategory == model.IDCategory
                                  select k).FirstOrDefault();
                        if(tl != null) {
                            model.Category = tl.FName;
                        }
                    }
                }
                // Inout is always 1 here. TotalQty is the FInout-weighted sum, so it can be
                // negative when that sum falls below zero.
                model.Inout = 1;
                model.TotalQty = inv.TotalQty;
                result.Add(model);
            }
            return result;
        }
        /// <summary>
        /// Lists every consignment item (FConsignment == 1) of this IDAB with the quantity and
        /// direction stored for it in TBillCategoryTotal under bill BillID. Nothing is summed here.
        /// </summary>
        public IList<Core.Model.Inventory> GetInventoriesConsignmentWithTotalCategory(long IDAB,long BillID, DateTime date) {
            List<Zero.Core.Model.Inventory> result = new List<Core.Model.Inventory>();

            // Rows are read as stored for this bill. If one item has several rows, only the first
            // one the join returns is used.
            var dbTotal = from c in entities.TBillCategoryTotal
                          where c.FIDAB == IDAB && c.FIDBillCategory==BillID
                          select new {
                              FIDInv = c.FIDInv,
                              FQty = c.FQty,
                              FInOut=c.FInOut
                          };

            // The group join keeps items that have no total row for this bill, and those items
            // come out with TotalQty 0 and Inout 1.
            var dbInvs = from c in entities.TInventory
                         where c.FIDAB == IDAB && c.FConsignment==1
                         join bills in dbTotal
                         on c.FIDInv equals bills.FIDInv into invBills
                         select new {
                             IDAB = c.FIDAB,
                             IDInv = c.FIDInv,
                             NO = c.FNO,
                             Name = c.FName,
                             Spec = c.FSpec,
                             Consignment = (short)c.FConsignment,
                             Unit = c.FUnit,
                             IDCategory = c.FIDCategory,
                             IDLocation = c.FIDLocation,
                             Bills = invBills.FirstOrDefault()
                         };

            foreach(var inv in dbInvs) {
                var model = new Core.Model.Inventory {
                    IDAB = inv.IDAB,
                    IDInv = inv.IDInv,
                    NO = inv.NO,
                    Name = inv.Name,
                    Spec = inv.Spec,
                    Consignment = (short)inv.Consignment,
                    Unit = inv.Unit,
                    IDCategory = inv.IDCategory,
                    IDLocation = inv.IDLocation
                };
                if(model.IDLocation>0) {
                    var tl = (from k in entities.TLocation
                              where k.FIDAB == model.IDAB && k.FIDLocation == model.IDLocation
                              select k).FirstOrDefault();
                    if(tl!=null) {
                        model.Location = tl.FName;
                    }
                }
                if(model.IDCategory>0) {
                    var tl = (from k in entities.TCategory
                              where k.FIDAB == model.IDAB && k.FIDCategory == model.IDCategory
                              select k).FirstOrDefault();
                    if(tl != null) {
                        model.Category = tl.FName;
                    }
                }
                // Defaults to 1 when the bill has no row for the item. The short cast gives both
                // branches of the conditional a common type.
                model.Inout =inv.Bills!=null?inv.Bills.FInOut:(short)1;
                model.TotalQty = inv.Bills!=null?inv.Bills.FQty:0;
                result.Add(model);
            }
            return result;
        }
        /// <summary>
        /// Same as GetInventoriesWithTotal, except the bill entries are not filtered by
        /// FIsConsignment, so consignment entries also count toward TotalQty.
        /// </summary>
        public IList<Core.Model.Inventory> GetInventoriesWithTotalCategory(long IDAB,DateTime date) {
            List<Zero.Core.Model.Inventory> result=new List<Core.Model.Inventory>();
            var dbBills = from c in entities.TBillEntryInv
                          where c.FIDAB == IDAB && c.FDate <= date 
                          group c by c.FIDInv into g
                          select new {
                              FIDInv = g.Key,
                              FQty=g.Sum(c=>c.FQty*c.FInout)
                          };

            var dbInvs = from c in entities.TInventory
                         where c.FIDAB == IDAB
                         join bills in dbBills
                         on c.FIDInv equals bills.FIDInv into invBills
                         select new {
                             IDAB = c.FIDAB,
                             IDInv = c.FIDInv,
                             NO = c.FNO,
                             Name = c.FName,
                             Spec = c.FSpec,
                             Consignment = (short)c.FConsignment,
                             Unit = c.FUnit,
                             IDCategory = c.FIDCategory,
                             IDLocation = c.FIDLocation,
                             Bills=invBills.FirstOrDefault()
                         };

            // Location and category names are filled the same way, with one lookup each for
            // positive ids.
            foreach(var inv in dbInvs) {
                var model = new Core.Model.Inventory {
                    IDAB = inv.IDAB,
                    IDInv = inv.IDInv,
                    NO = inv.NO,
                    Name = inv.Name,
                    Spec = inv.Spec,
                    Consignment = (short)inv.Consignment,
                    Unit = inv.Unit,
                    IDCategory = inv.IDCategory,
                    IDLocation = inv.IDLocation
                };
                if(model.IDLocation>0) {
                    var tl = (from k in entities.TLocation
                              where k.FIDAB == model.IDAB && k.FIDLocation == model.IDLocation
                              select k).FirstOrDefault();
                    if(tl!=null) {
                        model.Location = tl.FName;
                    }
                }
                if(model.IDCategory>0) {
                    var tl = (from k in entities.TCategory
                              where k.FIDAB == model.IDAB && k.FIDCategory == model.IDCategory
                              select k).FirstOrDefault();
                    if(tl != null) {
                        model.Category = tl.FName;
                    }
                }
                model.TotalQty = inv.Bills!=null?inv.Bills.FQty:0;
                result.Add(model);
            }
            return result;

        }


        /// <summary>
        /// Lists consignment items for bill BillID like GetInventoriesConsignmentWithTotalCategory,
        /// but resolves color instead of location and category. IDLocation, IDCategory, Location
        /// and Category are left unset.
        /// </summary>
        public IList<Core.Model.Inventory> GetInventoriesConsignmentWithTotalColor(long IDAB, long BillID, DateTime date) {
            List<Zero.Core.Model.Inventory> result = new List<Core.Model.Inventory>();

            var dbTotal = from c in entities.TBillCategoryTotal
                          where c.FIDAB == IDAB && c.FIDBillCategory == BillID
                          select new {
                              FIDInv = c.FIDInv,
                              FQty = c.FQty,
                              FInOut = c.FInOut
                          };

            var dbInvs = from c in entities.TInventory
                         where c.FIDAB == IDAB && c.FConsignment == 1
                         join bills in dbTotal
                         on c.FIDInv equals bills.FIDInv into invBills
                         select new {
                             IDAB = c.FIDAB,
                             IDInv = c.FIDInv,
                             NO = c.FNO,
                             Name = c.FName,
                             Spec = c.FSpec,
                             Consignment = (short)c.FConsignment,
                             Unit = c.FUnit,
                             IDColor = c.FIDColor,
                             Bills = invBills.FirstOrDefault()
                         };

            foreach(var inv in dbInvs) {
                var model = new Core.Model.Inventory {
                    IDAB = inv.IDAB,
                    IDInv = inv.IDInv,
                    NO = inv.NO,
                    Name = inv.Name,
                    Spec = inv.Spec,
                    Consignment = (short)inv.Consignment,
                    Unit = inv.Unit,
                    IDColor = inv.IDColor
                };
                // The color name lookup runs only for positive color ids and is scoped to the
                // item's IDAB.
                if(model.IDColor > 0) {
                    var tl = (from k in entities.TColor
                              where k.FIDAB == model.IDAB && k.FIDColor == model.IDColor
                              select k).FirstOrDefault();
                    if(tl != null) {
                        model.Color = tl.FName;
                    }
                }
                // Uses the same defaults as the category version: direction 1 and quantity 0 when
                // the bill has no total row for the item.
                model.Inout = inv.Bills != null ? inv.Bills.FInOut : (short)1;
                model.TotalQty = inv.Bills != null ? inv.Bills.FQty : 0;
                result.Add(model);
            }
            return result;
        }
        /// <summary>
        /// Gives dated running totals over all bill entries, consignment included, as in
        /// GetInventoriesWithTotalCategory, paired with the item's color name instead of location
        /// and category.
        /// </summary>
        public IList<Core.Model.Inventory> GetInventoriesWithTotalColor(long IDAB, DateTime date) {
            List<Zero.Core.Model.Inventory> result = new List<Core.Model.Inventory>();
            var dbBills = from c in entities.TBillEntryInv
                          where c.FIDAB == IDAB && c.FDate <= date
                          group c by c.FIDInv into g
                          select new {
                              FIDInv = g.Key,
                              FQty = g.Sum(c => c.FQty * c.FInout)
                          };

            var dbInvs = from c in entities.TInventory
                         where c.FIDAB == IDAB
                         join bills in dbBills
                         on c.FIDInv equals bills.FIDInv into invBills
                         select new {
                             IDAB = c.FIDAB,
                             IDInv = c.FIDInv,
                             NO = c.FNO,
                             Name = c.FName,
                             Spec = c.FSpec,
                             Consignment = (short)c.FConsignment,
                             Unit = c.FUnit,
                             IDColor = c.FIDColor,
                             Bills = invBills.FirstOrDefault()
                         };

            foreach(var inv in dbInvs) {
                var model = new Core.Model.Inventory {
                    IDAB = inv.IDAB,
                    IDInv = inv.IDInv,
                    NO = inv.NO,
                    Name = inv.Name,
                    Spec = inv.Spec,
                    Consignment = (short)inv.Consignment,
                    Unit = inv.Unit,
                    IDColor = inv.IDColor
                };
                if(model.IDColor > 0) {
                    var tl = (from k in entities.TColor
                              where k.FIDAB == model.IDAB && k.FIDColor == model.IDColor
                              select k).FirstOrDefault();
                    if(tl != null) {
                        model.Color = tl.FName;
                    }
                }
                // Zero when the item has no entries on or before date.
                model.TotalQty = inv.Bills != null ? inv.Bills.FQty : 0;
                result.Add(model);
            }
            return result;

        }

        /// <summary>
        /// Size counterpart of the color consignment query. It takes stored totals for bill BillID
        /// and the size name from TSize, and leaves the other descriptors unset.
        /// </summary>
        public IList<Core.Model.Inventory> GetInventoriesConsignmentWithTotalSize(long IDAB, long BillID, DateTime date) {
            List<Zero.Core.Model.Inventory> result = new List<Core.Model.Inventory>();

            var dbTotal = from c in entities.TBillCategoryTotal
                          where c.FIDAB == IDAB && c.FIDBillCategory == BillID
                          select new {
                              FIDInv = c.FIDInv,
                              FQty = c.FQty,
                              FInOut = c.FInOut
                          };

            var dbInvs = from c in entities.TInventory
                         where c.FIDAB == IDAB && c.FConsignment == 1
                         join bills in dbTotal
                         on c.FIDInv equals bills.FIDInv into invBills
                         select new {
                             IDAB = c.FIDAB,
                             IDInv = c.FIDInv,
                             NO = c.FNO,
                             Name = c.FName,
                             Spec = c.FSpec,
                             Consignment = (short)c.FConsignment,
                             Unit = c.FUnit,
                             IDSize = c.FIDSize,
                             Bills = invBills.FirstOrDefault()
                         };

            foreach(var inv in dbInvs) {
                var model = new Core.Model.Inventory {
                    IDAB = inv.IDAB,
                    IDInv = inv.IDInv,
                    NO = inv.NO,
                    Name = inv.Name,
                    Spec = inv.Spec,
                    Consignment = (short)inv.Consignment,
                    Unit = inv.Unit,
                    IDSize = inv.IDSize
                };
                // Size ids of 0 or less skip the TSize lookup and leave Size unset.
                if(model.IDSize > 0) {
                    var tl = (from k in entities.TSize
                              where k.FIDAB == model.IDAB && k.FIDSize == model.IDSize
                              select k).FirstOrDefault();
                    if(tl != null) {
                        model.Size = tl.FName;
                    }
                }
                // Inout and TotalQty fall back to 1 and 0 when no total row exists for the item.
                model.Inout = inv.Bills != null ? inv.Bills.FInOut : (short)1;
                model.TotalQty = inv.Bills != null ? inv.Bills.FQty : 0;
                result.Add(model);
            }
            return result;
        }
        /// <summary>
        /// Size counterpart of GetInventoriesWithTotalColor. It uses an inclusive date bound,
        /// weights every entry by FInout, and looks up the size name per item.
        /// </summary>
        public IList<Core.Model.Inventory> GetInventoriesWithTotalSize(long IDAB, DateTime date) {
            List<Zero.Core.Model.Inventory> result = new List<Core.Model.Inventory>();
            var dbBills = from c in entities.TBillEntryInv
                          where c.FIDAB == IDAB && c.FDate <= date
                          group c by c.FIDInv into g
                          select new {
                              FIDInv = g.Key,
                              FQty = g.Sum(c => c.FQty * c.FInout)
                          };

            var dbInvs = from c in entities.TInventory
                         where c.FIDAB == IDAB
                         join bills in dbBills
                         on c.FIDInv equals bills.FIDInv into invBills
                         select new {
                             IDAB = c.FIDAB,
                             IDInv = c.FIDInv,
                             NO = c.FNO,
                             Name = c.FName,
                             Spec = c.FSpec,
                             Consignment = (short)c.FConsignment,
                             Unit = c.FUnit,
                             IDSize = c.FIDSize,
                             Bills = invBills.FirstOrDefault()
                         };

            foreach(var inv in dbInvs) {
                var model = new Core.Model.Inventory {
                    IDAB = inv.IDAB,
                    IDInv = inv.IDInv,
                    NO = inv.NO,
                    Name = inv.Name,
                    Spec = inv.Spec,
                    Consignment = (short)inv.Consignment,
                    Unit = inv.Unit,
                    IDSize = inv.IDSize
                };
                if(model.IDSize > 0) {
                    var tl = (from k in entities.TSize
                              where k.FIDAB == model.IDAB && k.FIDSize == model.IDSize
                              select k).FirstOrDefault();
                    if(tl != null) {
                        model.Size = tl.FName;
                    }
                }
                // Zero when the item has no entries on or before date.
                model.TotalQty = inv.Bills != null ? inv.Bills.FQty : 0;
                result.Add(model);
            }
            return result;

        }

    }
}
