/*
 * Sends a bill edit request on to the right edit page. The session's account book id and the
 * query-string ID go to the bill service. The service returns the bill's type and, through an out
 * parameter, a second id. The type picks invoice, purchase or expense handling, and the second id
 * picks which family of pages is used. Any exception sends the user to the error page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Unity;
using Zero.Core;
using Zero.Core.Infrastructure;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using System.Data;

namespace QuadaVan.BillPage
{
    public partial class BillRedit : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            IBillService bService = Helper.getContainer().Resolve<BillService>();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            try
            {
                long IDAB = commonInformation.GetSessionIDAB();
                // With the default 0 no lookup happens, and the page renders without redirecting.
                long ID = RequestHelper.GetLong("ID", 0);
                string tt = RequestHelper.GetString("no", "");
                long ID2 = 0;
                if (ID > 0)
                {
                    string tru = bService.GetBillTypeById(IDAB, ID, out ID2);

                    // An empty type, or a type matching none of the three business types below,
                    // leaves the request without any redirect.
                    if (tru.Length > 0)
                    {
                        // A positive second id leads to InvoiceEdit, BalanceBE or Expense.
                        // Otherwise the request goes to the InvoiceGeneral, BalanceInv or
                        // ExpenseGeneral pages.
                        if (ID2 > 0)
                        {
                            if (tru == BusinessType.Invoice)
                            {
                                // Passing false to Redirect lets the page lifecycle continue
                                // instead of ending the response by throwing, so the redirect
                                // itself does not land in the catch below.
                                Response.Redirect(RequestHelper.GetPath() + "Bill/InvoiceEdit.aspx?type=inv&ID=" + ID, false);
                            }
                            else if (tru == BusinessType.Purchase)
                            {
                                // A purchase whose 'no' value is exactly "Opening balance"
                                // (case-sensitive) opens the opening-balance page instead of the
                                // purchase editor.
                                if (tt == "Opening balance")
                                {
                                    Response.Redirect(RequestHelper.GetPath() + "Base/BalanceBE.aspx?type=1", false);
                                }
                                else
                                {
                                    Response.Redirect(RequestHelper.GetPath() + "Bill/InvoiceEdit.aspx?type=pur&ID=" + ID, false);
                                }
                            }
                            else if (tru == BusinessType.Expenses)
                            {
                                Response.Redirect(RequestHelper.GetPath() + "Bill/Expense.aspx?ID=" + ID, false);
                            }
                        }
                        else
                        {
                            if (tru == BusinessType.Invoice)
                            {
                                
                                Response.Redirect(RequestHelper.GetPath() + "Bill/InvoiceGeneral.aspx?type=inv&ID=" + ID, false);
                            }
                            else if (tru == BusinessType.Purchase)
                            {
                                if (tt == "Opening balance")
                                {
                                    Response.Redirect(RequestHelper.GetPath() + "Base/BalanceInv.aspx", false);
                                }
                                else
                                {
                                    Response.Redirect(RequestHelper.GetPath() + "Bill/InvoiceGeneral.aspx?type=pur&ID=" + ID, false);
                                }
                            }
                            else if (tru == BusinessType.Expenses)
                            {
                                string ss = RequestHelper.GetPath() + "Bill/ExpenseGeneral.aspx?ID=" + ID;
                                Response.Redirect(ss, false);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Reached by any exception from resolving services, reading the session or the
                // bill lookup.
                Response.Redirect(RequestHelper.GetPath() + "Main/Error.aspx", false);
            }
        }
    }
}
