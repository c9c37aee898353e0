/*
 * Checks "Account"/"All" access, then sets IsUsed when the session's IDAB already has a bill-entry
 * account, an order-entry account, or a business entity whose return account has FIsDefault equal
 * to 1.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Unity;
using Zero.WebHelper;
using Zero.DatabaseProvider;

namespace QuadaVan.Base
{
	public partial class AccountList : Zero.WebHelper.BasePage
	{
        /// <summary>
        /// Stays false unless Page_Load finds one of those three records.
        /// </summary>
        protected bool IsUsed = false;
		protected void Page_Load(object sender, EventArgs e)
		{
			ICommonInformation commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();

			commonInformation.CheckAccess("Account", "All");
			
			var rIDAB = commonInformation.GetSessionIDAB();
            Entities ctx = new Entities();

            TBillEntryAccount ba = ctx.TBillEntryAccount.Where(c => c.FIDAB == rIDAB).FirstOrDefault();
            TOrderEntryAccount oa = ctx.TOrderEntryAccount.Where(c => c.FIDAB == rIDAB).FirstOrDefault();
            // Group-joins each entity with a positive FIDReturnAccount to accounts matching both
            // FIDAB and FIDAcct, taking the first match's FIsDefault.
            var ent = from a in ctx.TBusinessEntity.Where(c => c.FIDAB == rIDAB && c.FIDReturnAccount > 0)
                      join b in ctx.TAccount.Where(c => c.FIDAB == rIDAB)
                      on new { k1 = a.FIDAB, k2 = a.FIDReturnAccount } equals new { k1 = b.FIDAB, k2 = b.FIDAcct }
                      into accounts
                      select new { IsDef = accounts.FirstOrDefault().FIsDefault };
            // Any single match suffices, so one default return account alone sets IsUsed.
            if (ba != null || oa != null || (from m in ent where m.IsDef == 1 select m).FirstOrDefault() != null)
            {
                IsUsed = true;
            }
		}

	}
}
