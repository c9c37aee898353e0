/*
 * Prepares a BillPrintModel so one invoice can be printed as an invoice, a packing list or a
 * delivery note. The title comes from the "type" query value. The bill, its account book and its
 * business entity are loaded only when a positive ID is given.
 */
using System;

using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;
using Unity;
using Zero.WebHelper.ViewModels;
namespace QuadaVan.BillPage
{
    public partial class InvoicePrint : BasePage
    {
        protected BillPrintModel Model;
        protected void Page_Load(object sender, EventArgs e)
        {
            var commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            var billService = Helper.getContainer().Resolve<BillService>();
            var accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            var businessEntityService = Helper.getContainer().Resolve<BusinessEntityService>();
            long IDAB = commonInformation.GetSessionIDAB();
            long ID = RequestHelper.GetLong("ID", 0);
            BillPrintModel model = new BillPrintModel();
            model.PrintType = RequestHelper.GetString("type", "");
            // Image base path per account book, for example ShowDir "/show/" and IDAB 42 give
            // "/show/42/". A missing ShowDir setting makes ToString throw.
            model.ImgURL = System.Configuration.ConfigurationManager.AppSettings["ShowDir"].ToString() + IDAB + "/";
            // Codes are case-sensitive, uppercase "P" and lowercase "d". Any other value,
            // including an empty one, prints as an invoice.
            if (model.PrintType == "P")
            {
                model.Title = Resources.WebText.PackingList;
            }
            else if (model.PrintType == "d")
            {
                model.Title = Resources.WebText.DeliveryNote;
            }
            else
            {
                model.Title = Resources.WebText.Invoice;

            }
            // ID defaults to 0, so without it the bill, book and entity stay unset.
            if (ID > 0)
            {
                model.bill = billService.GetInvoiceById(IDAB, ID);
                model.book = accountBookService.GetAccountBookByIDAB(IDAB);
                // The business entity is fetched only when the bill has a positive IDBE.
                if (model.bill.IDBE > 0)
                {
                    model.BE = businessEntityService.GetBusinessEntity(IDAB, model.bill.IDBE);
                }
            }
            Model = model;
        }
    }
}
