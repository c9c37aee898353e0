/*
 * Answers an HTTP request with the purchases of the reseller whose account id is in the session,
 * as grid-style JSON with paging fields. ProcessRequest first sets the thread culture to the
 * user's language, since the localized WebText labels and FormatDate both read it. It then finds
 * the reseller record, queries its matching purchases in the requested date range and turns each
 * one into a row of display cells. If no reseller is found, the same envelope is written with no
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using Resources;
using Zero.Core.Infrastructure;
using System.Threading;
using System.Globalization;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using System.Collections;
using Unity;

namespace QuadaVan.Ajax.Reseller
{
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]

	public class GetPurchaseInforReseller : IHttpHandler, System.Web.SessionState.IRequiresSessionState
	{

		public void ProcessRequest(HttpContext context)
		{
			ICommonInformation commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>();
			Entities db = new Entities();
			string cultureInfo = commonInformation.GetLanguage();
			System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureInfo);
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureInfo);


			context.Response.ContentType = "text/plain";

			long CPAID = commonInformation.GetSessionIDABReseller();
			// The default range runs from the day after the date three months back through today,
			// so on 15 May it covers 16 Feb to 15 May.
			DateTime from = Zero.WebHelper.RequestHelper.GetDateTime("from", DateTime.Now.Date.AddMonths(-3).AddDays(1));
			DateTime to = Zero.WebHelper.RequestHelper.GetDateTime("to", DateTime.Now.Date);
			var reseller = db.TAccountBookReseller.FirstOrDefault(c => c.FIDAB == CPAID);
			// With no reseller for the session id, the client still gets a well-formed envelope
			// with zero records instead of an error.
			if (reseller == null)
			{
				context.Response.Write(
					Json.Get(new
					{
						page = 1,
						total = 1,
						records = 0,
						rows = new List<JsonRow>(),
						userdata = new { weight = 100 }
					}));
				return;
			}
			string no = reseller.FNO;

			// Keeps only rows with the reseller's number, the FIsCPA value 2 and a non-empty
			// serial number, newest first, so row ids follow that order.
			var purchases = db.TPurchaseInfor
						.Where(c =>
							c.FCPANo == no
							&& c.FIsCPA == 2
							&& c.FDate >= from
							&& c.FDate <= to
							&& c.FSerialNumber != ""
						).OrderByDescending(c => c.FDate).ToList();

			List<JsonRow> rows = new List<JsonRow>();
			ArrayList arrData = new ArrayList();

			// Gives each row a 1-based id: the first purchase gets "1".
			int i = 0;
			foreach (var purchase in purchases)
			{
				string curr = "";
				arrData = new ArrayList();
				arrData.Add(FormatDate(purchase.FDate));
				arrData.Add(purchase.FName);
				// An edition other than "P" or "S" adds no cell here, so that row has one cell
				// fewer and the later cells shift left by one.
				if (purchase.FEdition == "P")
				{
					arrData.Add(WebText.Professional);
				}
				else if (purchase.FEdition == "S")
				{
					arrData.Add(WebText.Standard);
				}
				arrData.Add(String.Format(WebText.NoofUser, purchase.FUserCount));
				// A currency code not listed below leaves curr empty, but the empty cell is still
				// added, so the column count stays the same.
				if (purchase.FCur == "USD")
				{
					curr = WebText.USD;
				}
				else if (purchase.FCur == "AUD")
				{
					curr = WebText.AUD;
				}
				else if (purchase.FCur == "CAD")
				{
					curr = WebText.CAD;
				}
				else if (purchase.FCur == "EUR")
				{
					curr = WebText.EUR;
				}
				else if (purchase.FCur == "GBP")
				{
					curr = WebText.GBP;
				}
				else if (purchase.FCur == "INR")
				{
					curr = WebText.INR;
				}
				else if (purchase.FCur == "JPY")
				{
					curr = WebText.JPY;
				}
				else if (purchase.FCur == "NZD")
				{
					curr = WebText.NZD;
				}
				else if (purchase.FCur == "PKR")
				{
					curr = WebText.PKR;
				}
				else if (purchase.FCur == "TWD")
				{
					curr = WebText.TWD;
				}
				else if (purchase.FCur == "ILS")
				{
					curr = WebText.PricingILS;
				}
				else if (purchase.FCur == "DKK")
				{
					curr = WebText.PricingDKK;
				}
				else if (purchase.FCur == "CZK")
				{
					curr = WebText.PricingCZK;
				}
				else if (purchase.FCur == "BRL")
				{
					curr = WebText.PricingBRL;
				}
				else if (purchase.FCur == "MYR")
				{
					curr = WebText.PricingMYR;
				}
				else if (purchase.FCur == "MXN")
				{
					curr = WebText.PricingMXN;
				}
				else if (purchase.FCur == "NOK")
				{
					curr = WebText.PricingNOK;
				}
				else if (purchase.FCur == "PHP")
				{
					curr = WebText.PricingPHP;
				}
				else if (purchase.FCur == "PLN")
				{
					curr = WebText.PricingPLN;
				}
				else if (purchase.FCur == "SEK")
				{
					curr = WebText.PricingSEK;
				}
				else if (purchase.FCur == "CHF")
				{
					curr = WebText.PricingCHF;
				}
				else if (purchase.FCur == "THB")
				{
					curr = WebText.PricingTHB;
				}
				else if (purchase.FCur == "TRY")
				{
					curr = WebText.PricingTRY;
				}
				arrData.Add(curr);
				arrData.Add(Zero.Core.Infrastructure.Common.FormatAmount(purchase.FAmount));
				// Every row gets the same Delivered label, whatever the purchase holds.
				arrData.Add(WebText.Delivered);
				rows.Add(new JsonRow
				{
					id = (i + 1).ToString(),
					cell = arrData
				});
				i++;
			}

			// Page and total are fixed at 1, so the whole result goes out as a single page and
			// records equals the row count.
			context.Response.Write(
				Json.Get(new
				{
					page = 1,
					total = 1,
					records = rows.Count,
					rows,
					userdata = new { weight = 100 }
				}));

		}
		/// <summary>
		/// Uses the short date pattern of the thread culture set in ProcessRequest.
		/// </summary>
		private string FormatDate(DateTime date)
		{
			return date.ToShortDateString();
		}

		public bool IsReusable
		{
			// Returning false makes ASP.NET create a new handler instance for each request.
			get { return false; }
		}


	}
}
