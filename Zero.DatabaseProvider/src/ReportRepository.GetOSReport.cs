/*
 * Builds a report of order lines for one IDAB and one order type, with each line carrying the bill
 * entries settled against it. Two deferred query chains are composed. One runs over bill entries
 * and adds bill header, employee and project data. The other runs over order entries and adds
 * header, inventory, business entity, account level, employee and project data, one stage at a
 * time. The order chain is then group-joined to the bill chain so each order line holds its
 * matching bills, optional text range filters are appended, and the whole query runs only when
 * ToList is called at the end.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Zero.Core.Repositories;
using Zero.Core.Model;
using Zero.Core.Infrastructure;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {
        /// <summary>
        /// Date bounds apply to order entries only; bill entries are matched by IDAB and settle
        /// type with no date limit. Each string bound is skipped when it is empty or equal to
        /// "All", and all ranges are inclusive. The string arguments are read through .Length, so
        /// callers pass an empty string rather than null to mean no bound.
        /// </summary>
        public List<OSOrderEntry> GetOSReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo,
            string noBEFrom, string noBETo, string noInvFrom, string noInvTo, string groupFrom, string groupTo)
        {
            // beType only decides which TAccountLevel rows, by FType, can supply the group number
            // later on: 1 when type equals BusinessType.PurchaseOrder, -1 for any other type
            // value.
            var beType = 0;
            if (type == BusinessType.PurchaseOrder)
            {
                beType = 1;
            }
            else
            {
                beType = -1;    // sale order;
            }

            // Bill entries are restricted to this IDAB and to those whose settle type equals the
            // requested order type, so only bills settled against orders of this type are
            // collected.
            var dbBillHeads = from c in this.entities.TBillEntryInv where c.FIDAB == IDAB && c.FSettleType == type select c;
            // Bill headers of the same IDAB, joined below so currency, business entity, employee
            // and project IDs can be copied onto each entry.
            var dbBillHeads2 = from c in this.entities.TBill where c.FIDAB == IDAB select c;

            // Every join in this method is a group join ("into") rather than an inner join, so
            // each outer entry stays in the result even when nothing matches. The composite keys
            // are anonymous types, and both sides must use the same property names (k1, k2) and
            // types for the keys to compile and compare equal. For each header field, the first
            // header in the group is read through FirstOrDefault.
            var tmpdbBillHeads = from dbEntry in dbBillHeads
                                 join dbHead in dbBillHeads2
                                     on new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDBill }
                                 equals new { k1 = dbHead.FIDAB, k2 = dbHead.FIDBill }
                                 into dbHeads
                                 select new
                                 {
                                     // Empty-string fields are placeholders in the anonymous
                                     // shape. On the bill side only Emp and Proj are filled by
                                     // later stages, while InvName, InvNo, BEName and BENO stay
                                     // empty and are dropped at the OSBillEntry projection.
                                     IDAB = dbEntry.FIDAB,
                                     InvID = dbEntry.FIDInv,
                                     InvName = "",
                                     InvNo = "",
                                     Date = dbEntry.FDate,
                                     BillNO = dbEntry.FNoBill,
                                     BillID = dbEntry.FIDBill,
                                     BillType = dbEntry.FBillType,
                                     OrderNO = dbEntry.FRefNo,
                                     OrderType = dbEntry.FSettleType,
                                     Cur = dbHeads.FirstOrDefault().FCur,
                                     Rate = dbEntry.FRate,
                                     IDBillEntryInv = dbEntry.FIDBillEntryInv,
                                     Qty = dbEntry.FQty,
                                     Price = dbEntry.FPrice,
                                     BEID = dbHeads.FirstOrDefault().FIDBE,
                                     BEName = "",
                                     BENO = "",
                                     EmpID = dbHeads.FirstOrDefault().FIDEmp,
                                     Emp = "",
                                     ProjID = dbHeads.FirstOrDefault().FIDProj,
                                     Proj = "",
                                     IDOrderEntryInv = dbEntry.FIDOrderEntryInv
                                 };
            // Employees of the same IDAB, matched by employee ID to put an employee name on each
            // bill entry.
            var emps = from c in this.entities.TEmployee where c.FIDAB == IDAB select c;
            // Each stage copies every field forward unchanged and fills one more from the joined
            // table. Here Emp receives the name of the first employee whose FIDEmp equals the
            // header's employee ID.
            var tmpDBOSBill = from dbEntry in tmpdbBillHeads
                              join dbEmps in emps
                              on new { k1 = dbEntry.IDAB, k2 = dbEntry.EmpID }
                              equals new { k1 = dbEmps.FIDAB, k2 = dbEmps.FIDEmp }
                              into dbEmps2
                              select new
                              {
                                  IDAB = dbEntry.IDAB,
                                  InvID = dbEntry.InvID,
                                  InvName = dbEntry.InvName,
                                  InvNo = dbEntry.InvNo,
                                  Date = dbEntry.Date,
                                  BillNO = dbEntry.BillNO,
                                  BillID = dbEntry.BillID,
                                  BillType = dbEntry.BillType,
                                  OrderNO = dbEntry.OrderNO,
                                  OrderType = dbEntry.OrderType,
                                  Cur = dbEntry.Cur,
                                  Rate = dbEntry.Rate,
                                  IDBillEntryInv = dbEntry.IDBillEntryInv,
                                  Qty = dbEntry.Qty,
                                  Price = dbEntry.Price,
                                  BEID = dbEntry.BEID,
                                  BEName = dbEntry.BEName,
                                  BENO = dbEntry.BENO,
                                  EmpID = dbEntry.EmpID,
                                  Emp = dbEmps2.FirstOrDefault().FName,
                                  ProjID = dbEntry.ProjID,
                                  Proj = "",
                                  IDOrderEntryInv = dbEntry.IDOrderEntryInv
                              };

            // Last bill-side stage: adds the project name and projects into OSBillEntry, the
            // element type that is later grouped under each order line. Nothing has been sent to
            // the data source yet.
            var tmpDBOSBill2 = from dbEntry in tmpDBOSBill
                               join dbProjs in (from c in this.entities.TProject where c.FIDAB == IDAB select c)
                               on new { k1 = dbEntry.IDAB, k2 = dbEntry.ProjID }
                               equals new { k1 = dbProjs.FIDAB, k2 = dbProjs.FIDProj }
                               into dbProjs2
                               select new OSBillEntry
                               {
                                   IDAB = dbEntry.IDAB,
                                   InvID = dbEntry.InvID,
                                   Date = dbEntry.Date,
                                   BillNO = dbEntry.BillNO,
                                   BillID = dbEntry.BillID,
                                   BillType = dbEntry.BillType,
                                   OrderNO = dbEntry.OrderNO,
                                   OrderType = dbEntry.OrderType,
                                   Cur = dbEntry.Cur,
                                   Rate = dbEntry.Rate,
                                   IDBillEntryInv = dbEntry.IDBillEntryInv,
                                   Qty = dbEntry.Qty,
                                   Price = dbEntry.Price,
                                   BEID = dbEntry.BEID,
                                   EmpID = dbEntry.EmpID,
                                   Emp = dbEntry.Emp,
                                   ProjID = dbEntry.ProjID,
                                   Proj = dbProjs2.FirstOrDefault().FName,
                                   IDOrderEntryInv = dbEntry.IDOrderEntryInv
                               };

            //
            // order
            //
            var dbOrderBillHeads = from c in this.entities.TOrderEntryInv where c.FIDAB == IDAB 
                                   && c.FOrderType == type select c;
            // DateTime.MinValue and DateTime.MaxValue stand for "no bound"; any other value adds
            // an inclusive condition on the order entry date. A dateTo at midnight excludes
            // entries later that same day if FDate carries a time part.
            if (dateFrom != DateTime.MinValue)
            {
                dbOrderBillHeads = from c in dbOrderBillHeads where c.FDate >= dateFrom select c;
            }
            // Both bounds can apply together and narrow the same query; with dateFrom later than
            // dateTo, no entry passes.
            if (dateTo != DateTime.MaxValue)
            {
                dbOrderBillHeads = from c in dbOrderBillHeads where c.FDate <= dateTo select c;
            }
            // Order headers of the same IDAB, joined below by order ID for currency, business
            // entity, employee and project IDs.
            var dbBillHeads3 = from c in this.entities.TOrder where c.FIDAB == IDAB select c;

            // Mirrors the bill-side header join, keyed on IDAB and order ID. An order entry
            // without a header is kept because this is a group join.
            var tmpdbOrderHeads = from dbEntry in dbOrderBillHeads
                                  join dbHead in dbBillHeads3
                                     on new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDOrder }
                                  equals new { k1 = dbHead.FIDAB, k2 = dbHead.FIDOrder }
                                  into dbHeads
                                  select new
                                  {
                                      // On this side OrderNO is the order entry's own number. On
                                      // the bill side, OrderNO holds the bill entry's FRefNo
                                      // instead.
                                      IDAB = dbEntry.FIDAB,
                                      InvID = dbEntry.FIDInv,
                                      InvName = "",
                                      InvNo = "",
                                      Date = dbEntry.FDate,
                                      OrderNO = dbEntry.FNoOrder,
                                      OrderID = dbEntry.FIDOrder,
                                      Cur = dbHeads.FirstOrDefault().FCur,
                                      Rate = dbEntry.FRate,
                                      IDOrderEntryInv = dbEntry.FIDOrderEntryInv,
                                      Qty = dbEntry.FQty,
                                      Price = dbEntry.FPrice,
                                      BEID = dbHeads.FirstOrDefault().FIDBE,
                                      BEName = "",
                                      BENO = "",
                                      EmpID = dbHeads.FirstOrDefault().FIDEmp,
                                      Emp = "",
                                      ProjID = dbHeads.FirstOrDefault().FIDProj,
                                      Proj = ""
                                  };

            // Adds the inventory name and number, looked up by IDAB and inventory ID. InvNo is the
            // value the noInvFrom/noInvTo filters compare later.
            var tmpdbOrders = from dbEntry in tmpdbOrderHeads
                              join dbBEs in (from c in this.entities.TInventory
                                             where c.FIDAB == IDAB
                                             select c)
                                on new { k1 = dbEntry.IDAB, k2 = dbEntry.InvID }
                                equals new { k1 = dbBEs.FIDAB, k2 = dbBEs.FIDInv }
                              into dbInv
                              select new
                              {
                                  IDAB = dbEntry.IDAB,
                                  InvID = dbEntry.InvID,
                                  InvName = dbInv.FirstOrDefault().FName,
                                  InvNo = dbInv.FirstOrDefault().FNO,
                                  Date = dbEntry.Date,
                                  OrderNO = dbEntry.OrderNO,
                                  OrderID = dbEntry.OrderID,
                                  Cur = dbEntry.Cur,
                                  Rate = dbEntry.Rate,
                                  IDOrderEntryInv = dbEntry.IDOrderEntryInv,
                                  Qty = dbEntry.Qty,
                                  Price = dbEntry.Price,
                                  BEID = dbEntry.BEID,
                                  BEName = "",
                                  BENO = "",
                                  EmpID = dbEntry.EmpID,
                                  Emp = "",
                                  ProjID = dbEntry.ProjID,
                                  Proj = ""
                              };

            // Adds the business entity's name, number and FIDGroup. BEIDGroup exists only to key
            // the next join against account levels, and BENO is what the noBEFrom/noBETo filters
            // compare.
            var tmpdbOrders2 = from dbEntry in tmpdbOrders
                               join dbBEs in (from c in this.entities.TBusinessEntity
                                              where c.FIDAB == IDAB
                                              select c)
                                 on new { k1 = dbEntry.IDAB, k2 = dbEntry.BEID }
                                 equals new { k1 = dbBEs.FIDAB, k2 = dbBEs.FIDBE }
                               into dbBEs2
                               select new
                               {
                                   IDAB = dbEntry.IDAB,
                                   InvID = dbEntry.InvID,
                                   InvName = dbEntry.InvName,
                                   InvNo = dbEntry.InvNo,
                                   Date = dbEntry.Date,
                                   OrderNO = dbEntry.OrderNO,
                                   OrderID = dbEntry.OrderID,
                                   Cur = dbEntry.Cur,
                                   Rate = dbEntry.Rate,
                                   IDOrderEntryInv = dbEntry.IDOrderEntryInv,
                                   Qty = dbEntry.Qty,
                                   Price = dbEntry.Price,
                                   BEID = dbEntry.BEID,
                                   BEName = dbBEs2.FirstOrDefault().FName,
                                   BENO = dbBEs2.FirstOrDefault().FNO,
                                   BEIDGroup = dbBEs2.FirstOrDefault().FIDGroup,
                                   EmpID = dbEntry.EmpID,
                                   Emp = "",
                                   ProjID = dbEntry.ProjID,
                                   Proj = ""
                               };


            // Account levels of this IDAB whose FType equals beType, so the group number comes
            // only from levels of the type chosen at the start of the method.
            var tmpDBAccLevel = from c in this.entities.TAccountLevel
                                where c.FIDAB == IDAB 
                                && c.FType == beType
                                select c;

            // Turns the business entity's group ID into a group number. The level whose
            // FIDAccountLevel equals BEIDGroup supplies BENoGroup, which the groupFrom/groupTo
            // filters compare. BEIDGroup is not carried past this stage.
            var tmpdbOrders1 = from dbEntry in tmpdbOrders2
                               join dbBEs in tmpDBAccLevel
                                 on new { k1 = dbEntry.IDAB, k2 = dbEntry.BEIDGroup }
                                 equals new { k1 = dbBEs.FIDAB, k2 = dbBEs.FIDAccountLevel }
                               into dbBEs2
                               select new
                               {
                                   IDAB = dbEntry.IDAB,
                                   InvID = dbEntry.InvID,
                                   InvName = dbEntry.InvName,
                                   InvNo = dbEntry.InvNo,
                                   Date = dbEntry.Date,
                                   OrderNO = dbEntry.OrderNO,
                                   OrderID = dbEntry.OrderID,
                                   Cur = dbEntry.Cur,
                                   Rate = dbEntry.Rate,
                                   IDOrderEntryInv = dbEntry.IDOrderEntryInv,
                                   Qty = dbEntry.Qty,
                                   Price = dbEntry.Price,
                                   BEID = dbEntry.BEID,
                                   BEName = dbEntry.BEName,
                                   BENO = dbEntry.BENO,
                                   BENoGroup = dbBEs2.FirstOrDefault().FNO,
                                   EmpID = dbEntry.EmpID,
                                   Emp = "",
                                   ProjID = dbEntry.ProjID,
                                   Proj = ""
                               };

            // The same employee query as on the bill side, used here for order lines.
            var tmpDBEmp = from c in this.entities.TEmployee where c.FIDAB == IDAB select c;

            // Adds the employee name for the order header's employee ID.
            var tmpdbOrders3 = from dbEntry in tmpdbOrders1
                              join dbEmps in tmpDBEmp
                              on new { k1 = dbEntry.IDAB, k2 = dbEntry.EmpID }
                              equals new { k1 = dbEmps.FIDAB, k2 = dbEmps.FIDEmp }
                              into dbEmps2
                              select new
                              {
                                  IDAB = dbEntry.IDAB,
                                  InvID = dbEntry.InvID,
                                  InvName = dbEntry.InvName,
                                  InvNo = dbEntry.InvNo,
                                  Date = dbEntry.Date,
                                  OrderNO = dbEntry.OrderNO,
                                  OrderID = dbEntry.OrderID,
                                  Cur = dbEntry.Cur,
                                  Rate = dbEntry.Rate,
                                  IDOrderEntryInv = dbEntry.IDOrderEntryInv,
                                  Qty = dbEntry.Qty,
                                  Price = dbEntry.Price,
                                  BEID = dbEntry.BEID,
                                  BEName = dbEntry.BEName,
                                  BENO = dbEntry.BENO,
                                  BENoGroup = dbEntry.BENoGroup,
                                  EmpID = dbEntry.EmpID,
                                  Emp = dbEmps2.FirstOrDefault().FName,
                                  ProjID = dbEntry.ProjID,
                                  Proj = ""
                              };

            // Adds the project name for the order header's project ID, which completes the
            // order-line fields.
            var tmpdbOrders4 = from dbEntry in tmpdbOrders3
                              join dbProjs in (from c in this.entities.TProject
                                               where c.FIDAB == IDAB
                                               select c)
                                on new { k1 = dbEntry.IDAB, k2 = dbEntry.ProjID }
                                equals new { k1 = dbProjs.FIDAB, k2 = dbProjs.FIDProj }
                              into dbProjs2
                              select new
                              {
                                  IDAB = dbEntry.IDAB,
                                  InvID = dbEntry.InvID,
                                  InvName = dbEntry.InvName,
                                  InvNo = dbEntry.InvNo,
                                  Date = dbEntry.Date,
                                  OrderNO = dbEntry.OrderNO,
                                  OrderID = dbEntry.OrderID,
                                  Cur = dbEntry.Cur,
                                  Rate = dbEntry.Rate,
                                  IDOrderEntryInv = dbEntry.IDOrderEntryInv,
                                  Qty = dbEntry.Qty,
                                  Price = dbEntry.Price,
                                  BEID = dbEntry.BEID,
                                  BEName = dbEntry.BEName,
                                  BENO = dbEntry.BENO,
                                  BENoGroup = dbEntry.BENoGroup,
                                  EmpID = dbEntry.EmpID,
                                  Emp = dbEntry.Emp,
                                  ProjID = dbEntry.ProjID,
                                  Proj = dbProjs2.FirstOrDefault().FName
                              };

            // Attaches bills to order lines: bill entries whose IDAB, IDOrderEntryInv and InvID
            // all match an order line become its Bills group. For example, an order line with
            // IDOrderEntryInv 7 and InvID 3 collects only bill entries that record order entry 7
            // and inventory 3. An order line with no such bill still appears, with an empty group.
            var tmpDBOSOrder = from a in tmpdbOrders4
                               join b in tmpDBOSBill2
                                on new { k1 = a.IDAB, k2 = a.IDOrderEntryInv, k3 = a.InvID }
                                equals new { k1 = b.IDAB, k2 = b.IDOrderEntryInv, k3 = b.InvID }
                               into dbBills
                               select new OSOrderEntry
                               { 
                                   IDAB = a.IDAB,
                                   InvID = a.InvID,
                                   InvName = a.InvName,
                                   InvNo = a.InvNo,
                                   Date = a.Date,
                                   OrderNO = a.OrderNO,
                                   OrderID = a.OrderID,
                                   Cur = a.Cur,
                                   Rate = a.Rate,
                                   IDOrderEntryInv = a.IDOrderEntryInv,
                                   Qty = a.Qty,
                                   Price = a.Price,
                                   BEID = a.BEID,
                                   BEName = a.BEName,
                                   BENO = a.BENO,
                                   BENoGroup = a.BENoGroup,
                                   EmpID = a.EmpID,
                                   Emp = a.Emp,
                                   ProjID = a.ProjID,
                                   Proj = a.Proj,
                                   Bills = dbBills
                               };

            // The range filters compare text with CompareTo, so order is by characters, not
            // numeric value. With noBEFrom "2", a BENO of "10" is dropped because "10" sorts
            // before "2". Each filter is appended to the same query, so a from bound and a to
            // bound combine into one inclusive range.
            if (noBEFrom.Length > 0 && noBEFrom != "All")
            {
                tmpDBOSOrder = from c in tmpDBOSOrder where c.BENO.CompareTo(noBEFrom) >= 0 select c;
            }
            if (noBETo.Length > 0 && noBETo != "All")
            {
                tmpDBOSOrder = from c in tmpDBOSOrder where c.BENO.CompareTo(noBETo) <= 0 select c;
            }
            // The same rule applies to inventory numbers, which came from the inventory join.
            if (noInvFrom.Length > 0 && noInvFrom != "All")
            {
                tmpDBOSOrder = from c in tmpDBOSOrder where c.InvNo.CompareTo(noInvFrom) >= 0 select c;
            }
            if (noInvTo.Length > 0 && noInvTo != "All")
            {
                tmpDBOSOrder = from c in tmpDBOSOrder where c.InvNo.CompareTo(noInvTo) <= 0 select c;
            }
           
            // The same rule applies to BENoGroup, the account level number attached to the
            // business entity's group.
            if (groupFrom.Length > 0 && groupFrom != "All")
            {
                tmpDBOSOrder = from c in tmpDBOSOrder where c.BENoGroup.CompareTo(groupFrom) >= 0 select c;
            }
            if (groupTo.Length > 0 && groupTo != "All")
            {
                tmpDBOSOrder = from c in tmpDBOSOrder where c.BENoGroup.CompareTo(groupTo) <= 0 select c;
            }

            // Runs the composed query and returns the order lines as a list; an empty list means
            // no order entry passed the type, date and range conditions.
            return tmpDBOSOrder.ToList();
        }
    }
}
