/*
 * Keeps the inventory lines of an order being edited. The lines are read and written through
 * commonInformation under a business-type key, and the handler asks for session state.
 * ProcessRequest resolves the services, sets the thread culture from the stored language, and
 * dispatches on the "oper" parameter. Add, Edit and Delete load the line list, change it, store it
 * back, and return the order totals from GetOrderTotal. Get returns the lines of one account entry
 * as grid JSON through GetJsonByList, which looks up the inventory and location names for each
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using Unity;
using Zero.DatabaseProvider;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;
using System.Threading;
using System.Globalization;
using System.Text;

namespace QuadaVan.Ajax.DoBill
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DoOrderInv : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        /// <summary>
        /// These fields are assigned only in ProcessRequest, so the entry methods rely on it having
        /// run first in the same instance.
        /// </summary>
        IBillService billService;
        ICurrencyService currencyService;
        IAccountBookService accountBookService;
        ICommonInformation commonInformation;
        ISystemProfileService systemProfileService;
        IInventoryService inventoryService;
        HttpContext _context;

        public void ProcessRequest(HttpContext context)
        {
            billService = Helper.getContainer().Resolve<BillService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            inventoryService = Helper.getContainer().Resolve<InventoryService>();

            // The thread culture is set before dispatch so that resource strings such as
            // MsgNoEntry come out in the user's language. An unknown culture code makes the
            // CultureInfo constructor throw.
            string _langCode= commonInformation.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(_langCode);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(_langCode);

            _context = context;
            context.Response.ContentType = "text/plain";
            // Matching is exact and case-sensitive; any other value writes an empty response.
            string _oper = RequestHelper.GetString("oper", "");
            if (_oper == "Add")
            {
                context.Response.Write(AddEntry());
            }
            else if (_oper == "Edit")
            {
                context.Response.Write(EditEntry());
            }
            else if (_oper == "Delete")
            {
                context.Response.Write(DeleteEntry());
            }
            else if (_oper == "Get")
            {
                context.Response.Write(GetEntries());                
            }
        }

        public string AddEntry()
        {
            try
            {
                MessageJson _message = new MessageJson() { Value = "Success", ControlName = "", Key = "" };
                OrderEntryInv _entry = new OrderEntryInv();
                // Add, Edit and Delete fall back to the Invoice list when no type is posted.
                string _type = RequestHelper.GetString("type", BusinessType.Invoice);
                List<OrderEntryInv> _billAccountEntries = commonInformation.GetOrderInventoryEntries(_type);


                // EntryID comes from the client and is not checked for uniqueness. A duplicate is
                // stored as-is: Edit then changes only the first match, and Delete removes all of
                // them.
                _entry.EntryID = RequestHelper.GetLong("entryID", 0);
                _entry.AccountEntryID = RequestHelper.GetLong("entryIDAcct", 0);
                _entry.IDInv = RequestHelper.GetLong("idInv", 0);
                _entry.Desc = RequestHelper.GetString("Desc", "");
                _entry.Location = RequestHelper.GetString("location", "");
                _entry.IDLocation = RequestHelper.GetLong("idLocation", 0);
                _entry.Qty = RequestHelper.GetDecimal("qty", 0);
                _entry.DisAmount = RequestHelper.GetDecimal("unit", 0);
                _entry.Discount = RequestHelper.GetDecimal("discount", 0);
                // Price is the unit amount less a percentage discount rounded to two places.
                // Decimal Math.Round rounds halves to even. For example, unit 19.99 with discount
                // 15 gives 2.9985, which rounds to 3.00, for a price of 16.99; a quantity of 3
                // then gives an amount of 50.97.
                _entry.Price = _entry.DisAmount - Math.Round(_entry.DisAmount * _entry.Discount / 100, 2);
                _entry.Amount = Math.Round(_entry.Price * _entry.Qty,2);

                _billAccountEntries.Add(_entry);
                // The list is stored back before GetOrderTotal is called, so the totals are
                // computed after the change.
                commonInformation.SetOrderInventoryEntries(_type, _billAccountEntries);

                BillJson _json = commonInformation.GetOrderTotal("type", "rate", "gst", _entry.AccountEntryID);
                return Json.Get(new AjaxResult<string, BillJson>(JsonCallBackType.Success, _json));

            }
            catch (Exception ex)
            {
                return Json.Get(new AjaxResult<string, MessageJson>(JsonCallBackType.Error,
                    new MessageJson() { Value = ex.Message, ControlName = "", Key = "" }));
            }
        }

        /// <summary>
        /// Replaces an existing line by removing it and appending an updated copy, so the edited
        /// line moves to the end of the list. Readers such as GetEntries sort by EntryID, which
        /// hides that move.
        /// </summary>
        public string EditEntry()
        {
            try
            {
                string _type = RequestHelper.GetString("type", BusinessType.Invoice);
                MessageJson _message = new MessageJson() { Value = "Success", ControlName = "", Key = "" };

                OrderEntryInv _entry = new OrderEntryInv();
                List<OrderEntryInv> _billAccountEntries = commonInformation.GetOrderInventoryEntries(_type);

                _entry.EntryID = RequestHelper.GetLong("entryID", 0);
                // Where is lazy, so Count and First each run the filter again. The entry is
                // removed before it is changed and then re-added once at the end.
                IEnumerable<OrderEntryInv> _entries = _billAccountEntries.Where(e => e.EntryID == _entry.EntryID);
                if (_entries.Count() > 0)
                {
                    _entry = _entries.First();
                    _billAccountEntries.Remove(_entry);
                }
                else
                {
                    // With no matching line, the list is left untouched and a localized error
                    // message is returned.
                    _message.Value = (String)Resources.InventoryText.MsgNoEntry;
                    _message.Key = JsonCallBackType.Error;
                    return Json.Get(new AjaxResult<string, MessageJson>(JsonCallBackType.Error, _message));
                }

                // Every field is overwritten from the request, so a parameter that is not posted
                // resets that field to 0 or an empty string instead of keeping its old value.
                _entry.AccountEntryID = RequestHelper.GetLong("entryIDAcct", 0);
                _entry.IDInv = RequestHelper.GetLong("idInv", 0);
                _entry.Desc = RequestHelper.GetString("Desc", "");
                _entry.Location = RequestHelper.GetString("location", "");
                _entry.IDLocation = RequestHelper.GetLong("idLocation", 0);
                _entry.Qty = RequestHelper.GetDecimal("qty", 0);
                _entry.DisAmount = RequestHelper.GetDecimal("unit", 0);
                _entry.Discount = RequestHelper.GetDecimal("discount", 0);
                _entry.Price = _entry.DisAmount - Math.Round(_entry.DisAmount * _entry.Discount / 100, 2);

                _entry.Amount = Math.Round(_entry.Price * _entry.Qty, 2);


                _billAccountEntries.Add(_entry);
                commonInformation.SetOrderInventoryEntries(_type, _billAccountEntries);

                BillJson _json = commonInformation.GetOrderTotal("type", "rate", "gst", _entry.AccountEntryID);
                return Json.Get(new AjaxResult<string, BillJson>(JsonCallBackType.Success, _json));

            }
            catch (Exception ex)
            {
                return Json.Get(new AjaxResult<string, MessageJson>(JsonCallBackType.Error,
                    new MessageJson() { Value = ex.Message, ControlName = "", Key = "" }));
            }
        }

        public string DeleteEntry()
        {
            try
            {
                MessageJson _message = new MessageJson() { Value = "Success", ControlName = "", Key = "" };

                long _entryid = RequestHelper.GetLong("EntryID", 0);
                string _type = RequestHelper.GetString("type", BusinessType.Invoice);

                long _accountEntryid = 0;
                // An ID of zero or less skips removal, and the totals are then requested for
                // account entry 0.
                if (_entryid > 0)
                {
                    List<OrderEntryInv> _billAccountEntries = commonInformation.GetOrderInventoryEntries(_type);
                    // The loop walks backwards so RemoveAt does not shift the indexes still to be
                    // visited, which lets it remove every line with that ID.
                    for (int i = _billAccountEntries.Count - 1; i >= 0; i-- )
                    {
                        if (_billAccountEntries[i].EntryID == _entryid)
                        {
                            _accountEntryid = _billAccountEntries[i].AccountEntryID;
                            List<OrderEntryAccount> _accountEntries = commonInformation.GetOrderAccountEntries(_type);
                            // The owning account entry's Amount is reduced by the line amount; for
                            // example, 120.00 less 50.97 leaves 69.03. If no account entry
                            // matches, _account is null, and the resulting exception is returned
                            // as an Error result.
                            OrderEntryAccount _account = _accountEntries.Where(c => c.EntryID == _accountEntryid).FirstOrDefault();
                            _account.Amount -= _billAccountEntries[i].Amount;
                            commonInformation.SetOrderAccountEntries(_type, _accountEntries);
                            _billAccountEntries.RemoveAt(i);
                        }
                    }
                    commonInformation.SetOrderInventoryEntries(_type, _billAccountEntries);
                }

                // When several lines matched, the account entry used is that of the last one
                // visited, which is the lowest index; it stays 0 if none matched.
                BillJson _json = commonInformation.GetOrderTotal("type", "rate", "gst", _accountEntryid);
                return Json.Get(new AjaxResult<string, BillJson>(JsonCallBackType.Success, _json));

            }
            catch (Exception ex)
            {
                return Json.Get(new AjaxResult<string, MessageJson>(JsonCallBackType.Error,
                    new MessageJson() { Value = ex.Message, ControlName = "", Key = "" }));
            }
        }

        public string GetEntries()
        {
            // Unlike the other operations, this one defaults to the Quotation list.
            string _type = RequestHelper.GetString("type", BusinessType.Quotation);
            long _accountEntryID = RequestHelper.GetLong("itemEntryID", 0);
            List<OrderEntryInv> _entries = commonInformation.GetOrderInventoryEntries(_type);
            _entries = _entries.OrderBy(c => c.EntryID).ToList();
            // Lines are sorted by EntryID and then filtered to the given account entry. Without a
            // positive itemEntryID, an empty JSON string is returned.
            if (_accountEntryID > 0)
            {
                _entries = _entries.Where(c => c.AccountEntryID == _accountEntryID).ToList();
            }
            else
            {
                return Json.Get("");
            }

            return GetJsonByList(_entries);
        }

        public string GetReturnEntries()
        {
            List<OrderEntryInv> _entries = new List<OrderEntryInv>();
            if (_entries.Count <= 0)
            {
                return Json.Get("");
            }

            StringBuilder _strbulid = new StringBuilder();
            decimal _totalAmount = 0;
            List<JsonRow> rows = new List<JsonRow>();
            JsonRow json = null;
            int s = 1;
            IEnumerable<OrderEntryInv> entries = _entries.OrderBy(q => q.EntryID);
            foreach (OrderEntryInv _invoice in entries)
            {
                json = new JsonRow();
                json.id = _invoice.EntryID.ToString();
                json.cell = new System.Collections.ArrayList();
                json.cell.Add("");
                json.cell.Add(_invoice.IDInv);
                json.cell.Add(_invoice.Desc);
                json.cell.Add(_invoice.Location);
                json.cell.Add(_invoice.Price);
                json.cell.Add(_invoice.Qty);
                json.cell.Add(_invoice.Amount);
                json.cell.Add(_invoice.EntryID.ToString());
                json.cell.Add(_invoice.AccountEntryID.ToString());
                rows.Add(json);
                s++;
                _totalAmount += (decimal)_invoice.Amount;
            }
            if (rows.Count > 0)
            {
                return Json.Get(
                    new JsonGrid<int, double, List<JsonRow>, AnyTypeFooter<decimal>>(
                        _entries.Count,
                        Math.Ceiling(_entries.Count / 10.0),
                        rows,
                        new AnyTypeFooter<decimal>(_totalAmount)
                    )
                );
            }
            else
            {
                return Json.Get(
                    new JsonGrid<int, int, double, string, AnyTypeFooter<decimal>>(
                        _entries.Count,
                        1,
                        Math.Ceiling(_entries.Count / 10.0),
                        "[]",
                        new AnyTypeFooter<decimal>(_totalAmount)
                    )
                );
            }
        }

        /// <summary>
        /// Builds a grid row for each line. The row id is EntryID, and the cells are, in order:
        /// blank, inventory number and name, location name, description, unit amount, discount,
        /// price, quantity, amount, EntryID, account entry ID, inventory ID, blank, and location
        /// ID. The client's column layout must follow this order. The footer carries the sum of the
        /// amounts.
        /// </summary>
        private string GetJsonByList(List<OrderEntryInv> BillAccountEntries)
        {
            if (BillAccountEntries.Count <= 0)
            {
                return Json.Get("");
            }

            StringBuilder _strbulid = new StringBuilder();
            decimal _totalAmount = 0;
            List<JsonRow> rows = new List<JsonRow>();
            JsonRow json = null;
            int s = 1;

            // The account book ID from the session scopes both the inventory lookup and the
            // location lookup.
            long IDAB = commonInformation.GetSessionIDAB();
            Entities _db = new Entities();
            IEnumerable<OrderEntryInv> entries = BillAccountEntries.OrderBy(q => q.EntryID);
            foreach (OrderEntryInv entry in entries)
            {
                json = new JsonRow();
                json.id = entry.EntryID.ToString();
                json.cell = new System.Collections.ArrayList();
                json.cell.Add("");
                // The result is dereferenced without a check, and GetEntries has no catch, so a
                // missing inventory item ends the request with an exception.
                Inventory _inv = inventoryService.GetInventory(IDAB, entry.IDInv);
                json.cell.Add(_inv.NO + " " + _inv.Name);
                // Any followed by First makes two queries for each row; a location that is not
                // found gives a blank cell.
                Boolean _isExist = _db.TLocation.Any(c => c.FIDAB == IDAB && c.FIDLocation == entry.IDLocation);
                if (_isExist)
                {
                    TLocation _Location = _db.TLocation.Where(c => c.FIDAB == IDAB && c.FIDLocation == entry.IDLocation).First();
                    json.cell.Add(_Location.FName);
                }
                else
                {
                    json.cell.Add("");
                }

                json.cell.Add(entry.Desc);
                json.cell.Add(entry.DisAmount);
                json.cell.Add(entry.Discount);
                json.cell.Add(entry.Price);
                json.cell.Add(entry.Qty);
                json.cell.Add(entry.Amount);
                json.cell.Add(entry.EntryID.ToString());
                json.cell.Add(entry.AccountEntryID.ToString());
                json.cell.Add(entry.IDInv);
                json.cell.Add("");
                json.cell.Add(entry.IDLocation);
                rows.Add(json);
                s++;
                _totalAmount += (decimal)entry.Amount;
            }
            if (rows.Count > 0)
            {
                return Json.Get(
                    new JsonGrid<int, double, List<JsonRow>, AnyTypeFooter<decimal>>(
                        BillAccountEntries.Count,
                        Math.Ceiling(BillAccountEntries.Count / 10.0),
                        rows,
                        new AnyTypeFooter<decimal>(_totalAmount)
                    )
                );
            }
            else
            {
                return Json.Get(
                    new JsonGrid<int, int, double, string, AnyTypeFooter<decimal>>(
                        BillAccountEntries.Count,
                        1,
                        Math.Ceiling(BillAccountEntries.Count / 10.0),
                        "[]",
                        new AnyTypeFooter<decimal>(_totalAmount)
                    )
                );
            }
        }

        /// <summary>
        /// Returning false gives each request a new instance, which keeps the per-request service
        /// fields and _context from being shared between requests.
        /// </summary>
        public bool IsReusable {
            get {
                return false;
            }
        }
    }
}
