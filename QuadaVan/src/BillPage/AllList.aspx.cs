/*
 * Builds the settings for a list page of allocation bills, picking one of several bill kinds from
 * the "type" query value. Page_Load first resolves the shared commonInformation and
 * currencyService fields, and every builder method reads them, so the builders only work once that
 * step has run. Each builder fills a fresh BillListModel with search and delete endpoints, titles,
 * the edit-page URL, tax names and create/list/delete flags. Page_Load then adds the bill period
 * dates and copies the title into the master page's label. Any unrecognised type ends the request
 * with a 404.
 */
using System;
using System.Collections.Generic;

using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;
using Unity;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.BillPage
{
    public partial class AlList : BasePage
    {
        /// <summary>
        /// Read by the page markup; it stays null until one of the type branches assigns it.
        /// </summary>
        protected BillListModel Model;
        private ICommonInformation commonInformation;
        private ICurrencyService currencyService;
        /// <summary>
        /// Holds the raw type only for the four consignment variants; for every other type it keeps
        /// its empty default.
        /// </summary>
        protected string conType = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing parameter gives "", which matches no branch below and so produces the 404.
            string type = RequestHelper.GetString("type", "");
            // Both fields must be set here, before any builder runs, because every builder calls
            // them for the book ID, currency, tax and permissions.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            currencyService = Helper.getContainer().Resolve<ICurrencyService>();

            // Matching is exact and case-sensitive, so a value such as "location" falls through to
            // the 404.
            if (type == "Location")
            {
                Model = LocationList();
            }
            else if (type == "ConLocation" || type == "SimpleLocation" || type == "ConInLocation" || type == "ConOutLocation")
            {
                conType = type;
                Model = ConLocationList(type);
            }
            else if (type == "Category")
            {
                Model = CategoryList();
            }
            else if (type == "Color")
            {
                Model = ColorList();
            }
            else if(type=="Size")
            {
                Model = SizeList();
            }
            else
            {
                // Throwing here keeps the date and title code below from ever reading a null
                // Model.
                throw new System.Web.HttpException(404, "Not Found");
            }

            //底层蓝色使用期间
            Model.BillStartDate = commonInformation.GetStartDate();
            // These dates are set after the branch, so every bill kind gets the same period
            // whichever builder ran.
            Model.BillEndDate = commonInformation.GetEndDate();

            // The cast is direct, and FindControl returns null when the master has no control with
            // this ID, so the next line would throw.
            var label = (System.Web.UI.WebControls.Label)Page.Master.FindControl("lbTitle");
            label.Text = Model.BillTitle;
        }

        /// <summary>
        /// Fills the model for location allocation bills, with a Customer column and invoice-type
        /// tax names. Unlike the category, colour and size builders, it grants create, list and
        /// delete without asking for any permission.
        /// </summary>
        public BillListModel LocationList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            // AmountLabel is set again further down, and that later value "Invoice" is the one the
            // page receives.
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetBillListLocation.ashx";
            // The delete endpoint receives the bill kind through its own type query value.
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteLocationBill.ashx?type=Location";
            model.BillTitle = Resources.InventoryText.InventoryAllocationByLocationList;
            model.NoName = Resources.InventoryText.LocationAllocationNo;
            model.ListName = Resources.InventoryText.InventoryAllocationByLocationList;
            model.BusinessType = BusinessType.Invoice;
            //如果更新模块。需要修改JS函数OpenLocationEdit。
            model.NewURL = RequestHelper.GetPath() + "Bill/LocationEdit.aspx";
            model.BELabel = "Customer";
            model.AmountLabel = "Invoice";
            model.ShowBE = "yes";
            var gstType = "";
            var gstRate = 0.0m;
            // GetGST returns the tax type and rate through out parameters. Only the type is used,
            // to choose which tax names to list for this business type.
            commonInformation.GetGST(IDAB, out gstType, out gstRate);
            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, gstType);

            // All three flags are fixed to true here, so no access lookup takes place.
            model.HasCreate = true;
            model.HasList = true;
            model.HasDelete = true;
            return model;
        }

        /// <summary>
        /// Serves all four consignment variants with the same search and delete endpoints, titles
        /// and invoice-type taxes. Only NewURL depends on type. For example, "ConInLocation" gives
        /// "Bill/ConInLocationEdit.aspx", and "ConLocation" keeps the default
        /// "Bill/ConsignmentLocationEdit.aspx".
        /// </summary>
        public BillListModel ConLocationList(string type)
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetBillListConLocation.ashx";
            // The delete query always carries type=ConLocation, whichever of the four variants is
            // shown.
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteConLocationBill.ashx?type=ConLocation";
            model.BillTitle = Resources.InventoryText.InventoryAllocationByLocationList;
            model.NoName = Resources.InventoryText.LocationAllocationNo;
            model.ListName = Resources.InventoryText.InventoryAllocationByLocationList;
            model.BusinessType = BusinessType.Invoice;
            // This default stays only for "ConLocation"; each of the other three branches below
            // replaces it.
            model.NewURL = RequestHelper.GetPath() + "Bill/ConsignmentLocationEdit.aspx";
            if (type == "SimpleLocation")
            {
                model.NewURL = RequestHelper.GetPath() + "Bill/ConLocationEdit.aspx";
            }
            else if (type == "ConInLocation")
            {
                model.NewURL = RequestHelper.GetPath() + "Bill/ConInLocationEdit.aspx";
            }
            else if (type == "ConOutLocation")
            {
                model.NewURL = RequestHelper.GetPath() + "Bill/ConOutLocationEdit.aspx";
            }
            model.BELabel = "Customer";
            model.AmountLabel = "Invoice";
            model.ShowBE = "yes";
            var gstType = "";
            var gstRate = 0.0m;
            commonInformation.GetGST(IDAB, out gstType, out gstRate);
            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, gstType);

            model.HasCreate = true;
            model.HasList = true;
            model.HasDelete = true;
            return model;
        }

        /// <summary>
        /// Fills the model for category allocation bills as a purchase-type list with a Supplier
        /// column. Each of the three action flags comes from the account's access rights on the
        /// "PurSup" object.
        /// </summary>
        public BillListModel CategoryList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetBillListCategory.ashx";
            // The delete query carries type=Location even though this is the category list.
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteCategoryBill.ashx?type=Location";
            model.BillTitle = Resources.InventoryText.InventoryAllocationbyCategoryList;
            model.NoName = Resources.InventoryText.CategoryAllocationNo;
            model.ListName = Resources.InventoryText.InventoryAllocationbyCategoryList;
            model.BusinessType = BusinessType.Purchase;
            model.NewURL=RequestHelper.GetPath() + "Bill/CategoryEdit.aspx";
            model.BELabel = "Supplier";
            model.AmountLabel = "Purchase";
            model.ShowBE = "yes";
            var gstType = "";
            var gstRate = 0.0m;
            commonInformation.GetGST(IDAB, out gstType, out gstRate);
            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, gstType);

            // Each flag is a separate access lookup, so a user can, for example, list bills
            // without being allowed to create or delete them.
            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "PurSup", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "PurSup", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "PurSup", "Delete");
            return model;
        }

        /// <summary>
        /// Same purchase-type pattern as CategoryList, with colour endpoints, titles and edit page,
        /// and the same "PurSup" access checks.
        /// </summary>
        public BillListModel ColorList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetBillListColor.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteColorBill.ashx?type=Location";
            model.BillTitle = Resources.InventoryText.InventoryAllocationbyColorList;
            model.NoName = Resources.InventoryText.ColorAllocationNo;
            model.ListName = Resources.InventoryText.InventoryAllocationbyColorList;
            model.BusinessType = BusinessType.Purchase;
            model.NewURL = RequestHelper.GetPath() + "Bill/ColorEdit.aspx";
            model.BELabel = "Supplier";
            model.AmountLabel = "Purchase";
            model.ShowBE = "yes";
            var gstType = "";
            var gstRate = 0.0m;
            commonInformation.GetGST(IDAB, out gstType, out gstRate);
            // Purchase business type together with the book's tax type decides which tax names the
            // list offers.
            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, gstType);

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "PurSup", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "PurSup", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "PurSup", "Delete");
            return model;
        }

        /// <summary>
        /// Same purchase-type pattern as CategoryList, with size endpoints, titles and edit page,
        /// and the same "PurSup" access checks.
        /// </summary>
        public BillListModel SizeList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetBillListSize.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteSizeBill.ashx?type=Location";
            model.BillTitle = Resources.InventoryText.InventoryAllocationbySizeList;
            model.NoName = Resources.InventoryText.SizeAllocationNo;
            model.ListName = Resources.InventoryText.InventoryAllocationbySizeList;
            model.BusinessType = BusinessType.Purchase;
            model.NewURL = RequestHelper.GetPath() + "Bill/SizeEdit.aspx";
            model.BELabel = "Supplier";
            model.AmountLabel = "Purchase";
            model.ShowBE = "yes";
            var gstType = "";
            var gstRate = 0.0m;
            commonInformation.GetGST(IDAB, out gstType, out gstRate);
            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, gstType);

            // Access is checked against "PurSup", the same object the category and colour lists
            // use, not a size-specific one.
            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "PurSup", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "PurSup", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "PurSup", "Delete");

            return model;
        }
    }
}
