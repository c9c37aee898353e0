/*
 * Builds the read-only model behind the order print page from the session and the query string.
 * The account book ID comes from the session and the order ID from the query. Only a positive
 * order ID loads the order, its account book and its business entity. The markup reads the result
 * through the Model field.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Unity;
using Zero.WebHelper.ViewModels;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace QuadaVan.BillPage
{
    public partial class OrderPrint : BasePage
    {
        /// <summary>
        /// Set at the end of Page_Load; it holds no bill, book or entity when no order ID was
        /// given.
        /// </summary>
        protected OrderPrintModel Model;
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            IBillService orderService = Helper.getContainer().Resolve<BillService>();
            IAccountBookService accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            IBusinessEntityService beService = Helper.getContainer().Resolve<BusinessEntityService>();

            long IDAB = commonInformation.GetSessionIDAB();
            //获取订单ID
            long IDOrder = RequestHelper.GetLong("ID", 0);
            OrderPrintModel model = new OrderPrintModel();
            // The query value is only a fallback, because a loaded order replaces it with its own
            // OrderType below.
            model.PrintType = RequestHelper.GetString("type", BusinessType.Quotation);
            // The image folder is per account book: with a ShowDir of "/img/" and IDAB 12 the
            // result is "/img/12/".
            model.ImgURL = ConfigurationManager.AppSettings["ShowDir"].ToString() + IDAB + "/";
            if (IDOrder > 0)
            {
                model.bill = orderService.GetOrderInvById(IDAB, IDOrder);

                model.book = accountBookService.GetAccountBookByIDAB(IDAB);

                // BE stays unset when the order has no linked business entity, meaning IDBE is 0
                // or less.
                if (model.bill.IDBE > 0)
                {
                    model.BE = beService.GetBusinessEntity(IDAB, model.bill.IDBE);
                }
                model.PrintType = model.bill.OrderType;
                // Any order type other than Quotation gets the purchase order title.
                if (model.bill.OrderType == BusinessType.Quotation)
                {
                    model.Title = Resources.WebText.Quotation;
                }
                else
                {
                    model.Title = Resources.WebText.PurchaseOrder;
                }
            }
            Model = model;
        }
    }
}
