namespace Resources {
    internal partial class WebText {
        
        internal static string Contact8 {
            get {
                return ResourceManager.GetString("Contact8", resourceCulture);
            }
        }
        
        internal static string ContactAddr {
            get {
                return ResourceManager.GetString("ContactAddr", resourceCulture);
            }
        }
        
        internal static string ContactFax {
            get {
                return ResourceManager.GetString("ContactFax", resourceCulture);
            }
        }
        
        internal static string ContactFaxNo {
            get {
                return ResourceManager.GetString("ContactFaxNo", resourceCulture);
            }
        }
        
        internal static string ContactHQ {
            get {
                return ResourceManager.GetString("ContactHQ", resourceCulture);
            }
        }
        
        internal static string ContactName {
            get {
                return ResourceManager.GetString("ContactName", resourceCulture);
            }
        }
        
        internal static string ContactNo {
            get {
                return ResourceManager.GetString("ContactNo", resourceCulture);
            }
        }
        
        internal static string ContactPerson {
            get {
                return ResourceManager.GetString("ContactPerson", resourceCulture);
            }
        }
        
        internal static string ContactTel {
            get {
                return ResourceManager.GetString("ContactTel", resourceCulture);
            }
        }
        
        internal static string ContactTelNo {
            get {
                return ResourceManager.GetString("ContactTelNo", resourceCulture);
            }
        }
        
        internal static string ContactUs {
            get {
                return ResourceManager.GetString("ContactUs", resourceCulture);
            }
        }
        
        internal static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        internal static string ContinueLogin {
            get {
                return ResourceManager.GetString("ContinueLogin", resourceCulture);
            }
        }
        
        internal static string CookIslands {
            get {
                return ResourceManager.GetString("CookIslands", resourceCulture);
            }
        }
        
        internal static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }
        
        internal static string CoreSetting {
            get {
                return ResourceManager.GetString("CoreSetting", resourceCulture);
            }
        }
        
        internal static string CorrespondingAddress {
            get {
                return ResourceManager.GetString("CorrespondingAddress", resourceCulture);
            }
        }
        
        internal static string CoSetting {
            get {
                return ResourceManager.GetString("CoSetting", resourceCulture);
            }
        }
        
        internal static string CostaRica {
            get {
                return ResourceManager.GetString("CostaRica", resourceCulture);
            }
        }
        
        internal static string CostPerCtn {
            get {
                return ResourceManager.GetString("CostPerCtn", resourceCulture);
            }
        }
        
        internal static string CostVATPerCtn {
            get {
                return ResourceManager.GetString("CostVATPerCtn", resourceCulture);
            }
        }
        
        internal static string CoteDIvoire {
            get {
                return ResourceManager.GetString("CoteDIvoire", resourceCulture);
            }
        }
        
        internal static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        internal static string CountryAfghanistan {
            get {
                return ResourceManager.GetString("CountryAfghanistan", resourceCulture);
            }
        }
        
        internal static string CountryAlbania {
            get {
                return ResourceManager.GetString("CountryAlbania", resourceCulture);
            }
        }
        
        internal static string CountryAlgeria {
            get {
                return ResourceManager.GetString("CountryAlgeria", resourceCulture);
            }
        }
        
        internal static string CountryAmericanSamoa {
            get {
                return ResourceManager.GetString("CountryAmericanSamoa", resourceCulture);
            }
        }
        
        internal static string CountryAndorra {
            get {
                return ResourceManager.GetString("CountryAndorra", resourceCulture);
            }
        }
        
        internal static string CountryAngola {
            get {
                return ResourceManager.GetString("CountryAngola", resourceCulture);
            }
        }
        
        internal static string CountryAnguilla {
            get {
                return ResourceManager.GetString("CountryAnguilla", resourceCulture);
            }
        }
        
        internal static string CountryAntarctica {
            get {
                return ResourceManager.GetString("CountryAntarctica", resourceCulture);
            }
        }
        
        internal static string CountryAntiguaAndBarbuda {
            get {
                return ResourceManager.GetString("CountryAntiguaAndBarbuda", resourceCulture);
            }
        }
        
        internal static string CountryArgentina {
            get {
                return ResourceManager.GetString("CountryArgentina", resourceCulture);
            }
        }
        
        internal static string CountryArmenia {
            get {
                return ResourceManager.GetString("CountryArmenia", resourceCulture);
            }
        }
        
        internal static string CountryAruba {
            get {
                return ResourceManager.GetString("CountryAruba", resourceCulture);
            }
        }
        
        internal static string CountryAustralia {
            get {
                return ResourceManager.GetString("CountryAustralia", resourceCulture);
            }
        }
        
        internal static string CountryAustria {
            get {
                return ResourceManager.GetString("CountryAustria", resourceCulture);
            }
        }
        
        internal static string Countryq {
            get {
                return ResourceManager.GetString("Countryq", resourceCulture);
            }
        }
        
        internal static string CountrySelected {
            get {
                return ResourceManager.GetString("CountrySelected", resourceCulture);
            }
        }
        
        internal static string CPA {
            get {
                return ResourceManager.GetString("CPA", resourceCulture);
            }
        }
        
        internal static string CPAAlliance {
            get {
                return ResourceManager.GetString("CPAAlliance", resourceCulture);
            }
        }
        
        internal static string CPAAustralia {
            get {
                return ResourceManager.GetString("CPAAustralia", resourceCulture);
            }
        }
        
        internal static string CPACode {
            get {
                return ResourceManager.GetString("CPACode", resourceCulture);
            }
        }
        
        internal static string CPACouncilofIndia {
            get {
                return ResourceManager.GetString("CPACouncilofIndia", resourceCulture);
            }
        }
        
        internal static string CPAFirmName {
            get {
                return ResourceManager.GetString("CPAFirmName", resourceCulture);
            }
        }
        
        internal static string CPALogo {
            get {
                return ResourceManager.GetString("CPALogo", resourceCulture);
            }
        }
        
        internal static string CPAName {
            get {
                return ResourceManager.GetString("CPAName", resourceCulture);
            }
        }
        
        internal static string CPAPO {
            get {
                return ResourceManager.GetString("CPAPO", resourceCulture);
            }
        }
        
        internal static string CPAProfessionalsRegistration {
            get {
                return ResourceManager.GetString("CPAProfessionalsRegistration", resourceCulture);
            }
        }
        
        internal static string CPARC {
            get {
                return ResourceManager.GetString("CPARC", resourceCulture);
            }
        }
        
        internal static string CPASubj {
            get {
                return ResourceManager.GetString("CPASubj", resourceCulture);
            }
        }
        
        internal static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        internal static string CreateAcctGp {
            get {
                return ResourceManager.GetString("CreateAcctGp", resourceCulture);
            }
        }
        
        internal static string CreateMultiCat {
            get {
                return ResourceManager.GetString("CreateMultiCat", resourceCulture);
            }
        }
        
        internal static string CreateMultiLoc {
            get {
                return ResourceManager.GetString("CreateMultiLoc", resourceCulture);
            }
        }
        
        internal static string CreateNewCust {
            get {
                return ResourceManager.GetString("CreateNewCust", resourceCulture);
            }
        }
        
        internal static string CreateNewInv {
            get {
                return ResourceManager.GetString("CreateNewInv", resourceCulture);
            }
        }
        
        internal static string CreateNewProj {
            get {
                return ResourceManager.GetString("CreateNewProj", resourceCulture);
            }
        }
        
        internal static string CreateNewPurchaser {
            get {
                return ResourceManager.GetString("CreateNewPurchaser", resourceCulture);
            }
        }
        
        internal static string CreateNewSalesman {
            get {
                return ResourceManager.GetString("CreateNewSalesman", resourceCulture);
            }
        }
        
        internal static string CreateNewSupp {
            get {
                return ResourceManager.GetString("CreateNewSupp", resourceCulture);
            }
        }
        
        internal static string CreateNewVendor {
            get {
                return ResourceManager.GetString("CreateNewVendor", resourceCulture);
            }
        }
        
        internal static string CreditLimit {
            get {
                return ResourceManager.GetString("CreditLimit", resourceCulture);
            }
        }
        
        internal static string CreditTerm {
            get {
                return ResourceManager.GetString("CreditTerm", resourceCulture);
            }
        }
        
        internal static string CreditTermOrCreditLimit {
            get {
                return ResourceManager.GetString("CreditTermOrCreditLimit", resourceCulture);
            }
        }
        
        internal static string CRM {
            get {
                return ResourceManager.GetString("CRM", resourceCulture);
            }
        }
        
        internal static string CrMessage {
            get {
                return ResourceManager.GetString("CrMessage", resourceCulture);
            }
        }
        
        internal static string Croatia {
            get {
                return ResourceManager.GetString("Croatia", resourceCulture);
            }
        }
        
        internal static string Cuba {
            get {
                return ResourceManager.GetString("Cuba", resourceCulture);
            }
        }
        
        internal static string Curr {
            get {
                return ResourceManager.GetString("Curr", resourceCulture);
            }
        }
        
        internal static string Currency {
            get {
                return ResourceManager.GetString("Currency", resourceCulture);
            }
        }
        
        internal static string CurrencyCode {
            get {
                return ResourceManager.GetString("CurrencyCode", resourceCulture);
            }
        }
        
        internal static string CurrencyConverter {
            get {
                return ResourceManager.GetString("CurrencyConverter", resourceCulture);
            }
        }
        
        internal static string CurrentTotalQty {
            get {
                return ResourceManager.GetString("CurrentTotalQty", resourceCulture);
            }
        }
        
        internal static string Customer {
            get {
                return ResourceManager.GetString("Customer", resourceCulture);
            }
        }
        
        internal static string CustomerPONo {
            get {
                return ResourceManager.GetString("CustomerPONo", resourceCulture);
            }
        }
        
        internal static string CustomerRemarkNo {
            get {
                return ResourceManager.GetString("CustomerRemarkNo", resourceCulture);
            }
        }
        
        internal static string Customers {
            get {
                return ResourceManager.GetString("Customers", resourceCulture);
            }
        }
        
        internal static string CustomersEither {
            get {
                return ResourceManager.GetString("CustomersEither", resourceCulture);
            }
        }
        
        internal static string CustomizedAccessRight {
            get {
                return ResourceManager.GetString("CustomizedAccessRight", resourceCulture);
            }
        }
        
        internal static string Cyprus {
            get {
                return ResourceManager.GetString("Cyprus", resourceCulture);
            }
        }
        
        internal static string CzechRepublic {
            get {
                return ResourceManager.GetString("CzechRepublic", resourceCulture);
            }
        }
        
        internal static string DailyTransaction {
            get {
                return ResourceManager.GetString("DailyTransaction", resourceCulture);
            }
        }
        
        internal static string DailyTransactions {
            get {
                return ResourceManager.GetString("DailyTransactions", resourceCulture);
            }
        }
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string DateofBirth {
            get {
                return ResourceManager.GetString("DateofBirth", resourceCulture);
            }
        }
        
        internal static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        internal static string Days14 {
            get {
                return ResourceManager.GetString("Days14", resourceCulture);
            }
        }
        
        internal static string Dear {
            get {
                return ResourceManager.GetString("Dear", resourceCulture);
            }
        }
        
        internal static string DefaultCategory {
            get {
                return ResourceManager.GetString("DefaultCategory", resourceCulture);
            }
        }
        
        internal static string DefaultLocation {
            get {
                return ResourceManager.GetString("DefaultLocation", resourceCulture);
            }
        }
        
        internal static string DeleteConInTipsList1 {
            get {
                return ResourceManager.GetString("DeleteConInTipsList1", resourceCulture);
            }
        }
        
        internal static string DeleteConInTipsList2 {
            get {
                return ResourceManager.GetString("DeleteConInTipsList2", resourceCulture);
            }
        }
        
        internal static string DeleteConOutTipsList1 {
            get {
                return ResourceManager.GetString("DeleteConOutTipsList1", resourceCulture);
            }
        }
        
        internal static string DeleteConOutTipsList2 {
            get {
                return ResourceManager.GetString("DeleteConOutTipsList2", resourceCulture);
            }
        }
        
        internal static string DeleteExpenseTipsList1 {
            get {
                return ResourceManager.GetString("DeleteExpenseTipsList1", resourceCulture);
            }
        }
        
        internal static string DeleteExpenseTipsList2 {
            get {
                return ResourceManager.GetString("DeleteExpenseTipsList2", resourceCulture);
            }
        }
        
        internal static string DeleteInvoiceTipsList1 {
            get {
                return ResourceManager.GetString("DeleteInvoiceTipsList1", resourceCulture);
            }
        }
        
        internal static string DeleteInvoiceTipsList2 {
            get {
                return ResourceManager.GetString("DeleteInvoiceTipsList2", resourceCulture);
            }
        }
        
        internal static string DeletePurchaseTipsList1 {
            get {
                return ResourceManager.GetString("DeletePurchaseTipsList1", resourceCulture);
            }
        }
        
        internal static string DeletePurchaseTipsList2 {
            get {
                return ResourceManager.GetString("DeletePurchaseTipsList2", resourceCulture);
            }
        }
        
        internal static string DeleteTipsExpense {
            get {
                return ResourceManager.GetString("DeleteTipsExpense", resourceCulture);
            }
        }
        
        internal static string Delivered {
            get {
                return ResourceManager.GetString("Delivered", resourceCulture);
            }
        }
        
        internal static string DeliveryAddress {
            get {
                return ResourceManager.GetString("DeliveryAddress", resourceCulture);
            }
        }
        
        internal static string DeliveryNote {
            get {
                return ResourceManager.GetString("DeliveryNote", resourceCulture);
            }
        }
        
        internal static string DeliveryNoteCash {
            get {
                return ResourceManager.GetString("DeliveryNoteCash", resourceCulture);
            }
        }
        
        internal static string DeliveryNoteCust {
            get {
                return ResourceManager.GetString("DeliveryNoteCust", resourceCulture);
            }
        }
        
        internal static string DeliveryNoteNo {
            get {
                return ResourceManager.GetString("DeliveryNoteNo", resourceCulture);
            }
        }
        
        internal static string Denmark {
            get {
                return ResourceManager.GetString("Denmark", resourceCulture);
            }
        }
        
        internal static string DepreciationMethod {
            get {
                return ResourceManager.GetString("DepreciationMethod", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        internal static string DetailsContent {
            get {
                return ResourceManager.GetString("DetailsContent", resourceCulture);
            }
        }
        
        internal static string Details_PA_Content1 {
            get {
                return ResourceManager.GetString("Details_PA_Content1", resourceCulture);
            }
        }
        
        internal static string Details_PA_Content2 {
            get {
                return ResourceManager.GetString("Details_PA_Content2", resourceCulture);
            }
        }
        
        internal static string Details_PA_Content3 {
            get {
                return ResourceManager.GetString("Details_PA_Content3", resourceCulture);
            }
        }
        
        internal static string Details_PFT_Content1 {
            get {
                return ResourceManager.GetString("Details_PFT_Content1", resourceCulture);
            }
        }
        
        internal static string Details_PFT_Content2 {
            get {
                return ResourceManager.GetString("Details_PFT_Content2", resourceCulture);
            }
        }
        
        internal static string Details_SA_Content1 {
            get {
                return ResourceManager.GetString("Details_SA_Content1", resourceCulture);
            }
        }
        
        internal static string Details_SA_Content2 {
            get {
                return ResourceManager.GetString("Details_SA_Content2", resourceCulture);
            }
        }
        
        internal static string Details_SA_Content3 {
            get {
                return ResourceManager.GetString("Details_SA_Content3", resourceCulture);
            }
        }
        
        internal static string DialogBtnBuy {
            get {
                return ResourceManager.GetString("DialogBtnBuy", resourceCulture);
            }
        }
        
        internal static string DialogBtnClose {
            get {
                return ResourceManager.GetString("DialogBtnClose", resourceCulture);
            }
        }
        
        internal static string DialogBtnCreate {
            get {
                return ResourceManager.GetString("DialogBtnCreate", resourceCulture);
            }
        }
        
        internal static string DialogBuy {
            get {
                return ResourceManager.GetString("DialogBuy", resourceCulture);
            }
        }
        
        internal static string DialogBuy2 {
            get {
                return ResourceManager.GetString("DialogBuy2", resourceCulture);
            }
        }
        
        internal static string DialogBuy3 {
            get {
                return ResourceManager.GetString("DialogBuy3", resourceCulture);
            }
        }
        
        internal static string DialogBuyHide1 {
            get {
                return ResourceManager.GetString("DialogBuyHide1", resourceCulture);
            }
        }
        
        internal static string DialogBuyHide2 {
            get {
                return ResourceManager.GetString("DialogBuyHide2", resourceCulture);
            }
        }
        
        internal static string DialogBuyHide3 {
            get {
                return ResourceManager.GetString("DialogBuyHide3", resourceCulture);
            }
        }
        
        internal static string DialogHeaderBuy {
            get {
                return ResourceManager.GetString("DialogHeaderBuy", resourceCulture);
            }
        }
        
        internal static string DialogHeaderSubscribe {
            get {
                return ResourceManager.GetString("DialogHeaderSubscribe", resourceCulture);
            }
        }
        
        internal static string DialogHide {
            get {
                return ResourceManager.GetString("DialogHide", resourceCulture);
            }
        }
        
        internal static string DialogOr {
            get {
                return ResourceManager.GetString("DialogOr", resourceCulture);
            }
        }
        
        internal static string DialogPlatformRequirement {
            get {
                return ResourceManager.GetString("DialogPlatformRequirement", resourceCulture);
            }
        }
        
        internal static string DialogSubscribe {
            get {
                return ResourceManager.GetString("DialogSubscribe", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Accounting_Inputs {
            get {
                return ResourceManager.GetString("Dialog_Header_Accounting_Inputs", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Cash_Purchases {
            get {
                return ResourceManager.GetString("Dialog_Header_Cash_Purchases", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Cash_Sales {
            get {
                return ResourceManager.GetString("Dialog_Header_Cash_Sales", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Commission {
            get {
                return ResourceManager.GetString("Dialog_Header_Commission", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Credit_Limit {
            get {
                return ResourceManager.GetString("Dialog_Header_Credit_Limit", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Credit_Term {
            get {
                return ResourceManager.GetString("Dialog_Header_Credit_Term", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Delivery_Note {
            get {
                return ResourceManager.GetString("Dialog_Header_Delivery_Note", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Details {
            get {
                return ResourceManager.GetString("Dialog_Header_Details", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Expenditures {
            get {
                return ResourceManager.GetString("Dialog_Header_Expenditures", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Finstatus {
            get {
                return ResourceManager.GetString("Dialog_Header_Finstatus", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Invoicing {
            get {
                return ResourceManager.GetString("Dialog_Header_Invoicing", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Ledger {
            get {
                return ResourceManager.GetString("Dialog_Header_Ledger", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Locations {
            get {
                return ResourceManager.GetString("Dialog_Header_Locations", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Objects {
            get {
                return ResourceManager.GetString("Dialog_Header_Objects", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Packing_List {
            get {
                return ResourceManager.GetString("Dialog_Header_Packing_List", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Payments {
            get {
                return ResourceManager.GetString("Dialog_Header_Payments", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Pic {
            get {
                return ResourceManager.GetString("Dialog_Header_Pic", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Purchase {
            get {
                return ResourceManager.GetString("Dialog_Header_Purchase", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Purchase_Orders {
            get {
                return ResourceManager.GetString("Dialog_Header_Purchase_Orders", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Quotations {
            get {
                return ResourceManager.GetString("Dialog_Header_Quotations", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Receipts {
            get {
                return ResourceManager.GetString("Dialog_Header_Receipts", resourceCulture);
            }
        }
        
        internal static string Dialog_Header_Subject_List {
            get {
                return ResourceManager.GetString("Dialog_Header_Subject_List", resourceCulture);
            }
        }
        
        internal static string DifferentVoucherNumbersPerPage {
            get {
                return ResourceManager.GetString("DifferentVoucherNumbersPerPage", resourceCulture);
            }
        }
        
        internal static string Discount {
            get {
                return ResourceManager.GetString("Discount", resourceCulture);
            }
        }
        
        internal static string Discounted {
            get {
                return ResourceManager.GetString("Discounted", resourceCulture);
            }
        }
        
        internal static string DisplayAccountAmounts {
            get {
                return ResourceManager.GetString("DisplayAccountAmounts", resourceCulture);
            }
        }
        
        internal static string Djibouti {
            get {
                return ResourceManager.GetString("Djibouti", resourceCulture);
            }
        }
        
        internal static string Dominica {
            get {
                return ResourceManager.GetString("Dominica", resourceCulture);
            }
        }
        
        internal static string DominicanRepublic {
            get {
                return ResourceManager.GetString("DominicanRepublic", resourceCulture);
            }
        }
        
        internal static string Donation {
            get {
                return ResourceManager.GetString("Donation", resourceCulture);
            }
        }
        
        internal static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        internal static string DownloadClick {
            get {
                return ResourceManager.GetString("DownloadClick", resourceCulture);
            }
        }
        
        internal static string DownloadClick1 {
            get {
                return ResourceManager.GetString("DownloadClick1", resourceCulture);
            }
        }
        
        internal static string DownloadClick2 {
            get {
                return ResourceManager.GetString("DownloadClick2", resourceCulture);
            }
        }
        
        internal static string DownloadClickPersonal {
            get {
                return ResourceManager.GetString("DownloadClickPersonal", resourceCulture);
            }
        }
        
        internal static string DownloadClickPersonal1 {
            get {
                return ResourceManager.GetString("DownloadClickPersonal1", resourceCulture);
            }
        }
        
        internal static string DownloadClickPersonal2 {
            get {
                return ResourceManager.GetString("DownloadClickPersonal2", resourceCulture);
            }
        }
        
        internal static string DownloadClickstd {
            get {
                return ResourceManager.GetString("DownloadClickstd", resourceCulture);
            }
        }
        
        internal static string DownloadClickstd1 {
            get {
                return ResourceManager.GetString("DownloadClickstd1", resourceCulture);
            }
        }
        
        internal static string DownloadDirectlyUser1 {
            get {
                return ResourceManager.GetString("DownloadDirectlyUser1", resourceCulture);
            }
        }
        
        internal static string DownloadDirectlyUser5 {
            get {
                return ResourceManager.GetString("DownloadDirectlyUser5", resourceCulture);
            }
        }
        
        internal static string DownloadFor30Days {
            get {
                return ResourceManager.GetString("DownloadFor30Days", resourceCulture);
            }
        }
        
        internal static string DownloadFor30Days2 {
            get {
                return ResourceManager.GetString("DownloadFor30Days2", resourceCulture);
            }
        }
        
        internal static string DownloadUser1 {
            get {
                return ResourceManager.GetString("DownloadUser1", resourceCulture);
            }
        }
        
        internal static string DownloadUser5 {
            get {
                return ResourceManager.GetString("DownloadUser5", resourceCulture);
            }
        }
        
        internal static string DronningMaudLand {
            get {
                return ResourceManager.GetString("DronningMaudLand", resourceCulture);
            }
        }
        
        internal static string DuringTheRegistration {
            get {
                return ResourceManager.GetString("DuringTheRegistration", resourceCulture);
            }
        }
        
        internal static string EastTimor {
            get {
                return ResourceManager.GetString("EastTimor", resourceCulture);
            }
        }
        
        internal static string Ecuador {
            get {
                return ResourceManager.GetString("Ecuador", resourceCulture);
            }
        }
        
        internal static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        internal static string Egypt {
            get {
                return ResourceManager.GetString("Egypt", resourceCulture);
            }
        }
        
        internal static string ElSalvador {
            get {
                return ResourceManager.GetString("ElSalvador", resourceCulture);
            }
        }
        
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        internal static string EmailPaypalAccount {
            get {
                return ResourceManager.GetString("EmailPaypalAccount", resourceCulture);
            }
        }
        
        internal static string EmailPaypalAccountTips {
            get {
                return ResourceManager.GetString("EmailPaypalAccountTips", resourceCulture);
            }
        }
        
        internal static string EmailPWListed {
            get {
                return ResourceManager.GetString("EmailPWListed", resourceCulture);
            }
        }
        
        internal static string EmployeeID {
            get {
                return ResourceManager.GetString("EmployeeID", resourceCulture);
            }
        }
        
        internal static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }
        
        internal static string Enquiry {
            get {
                return ResourceManager.GetString("Enquiry", resourceCulture);
            }
        }
        
        internal static string EnterAdminPassword {
            get {
                return ResourceManager.GetString("EnterAdminPassword", resourceCulture);
            }
        }
        
        internal static string EnterCommissionRate {
            get {
                return ResourceManager.GetString("EnterCommissionRate", resourceCulture);
            }
        }
        
        internal static string EnterpriseAccountingPlatform {
            get {
                return ResourceManager.GetString("EnterpriseAccountingPlatform", resourceCulture);
            }
        }
        
        internal static string EnterSalesFigures {
            get {
                return ResourceManager.GetString("EnterSalesFigures", resourceCulture);
            }
        }
        
        internal static string EquatorialGuinea {
            get {
                return ResourceManager.GetString("EquatorialGuinea", resourceCulture);
            }
        }
        
        internal static string Eritrea {
            get {
                return ResourceManager.GetString("Eritrea", resourceCulture);
            }
        }
        
        internal static string Estonia {
            get {
                return ResourceManager.GetString("Estonia", resourceCulture);
            }
        }
        
        internal static string Ethiopia {
            get {
                return ResourceManager.GetString("Ethiopia", resourceCulture);
            }
        }
        
        internal static string EUR {
            get {
                return ResourceManager.GetString("EUR", resourceCulture);
            }
        }
        
        internal static string ExistingOrNewPassword {
            get {
                return ResourceManager.GetString("ExistingOrNewPassword", resourceCulture);
            }
        }
        
        internal static string EXP {
            get {
                return ResourceManager.GetString("EXP", resourceCulture);
            }
        }
        
        internal static string ExpenseNo {
            get {
                return ResourceManager.GetString("ExpenseNo", resourceCulture);
            }
        }
        
        internal static string Expenses {
            get {
                return ResourceManager.GetString("Expenses", resourceCulture);
            }
        }
        
        internal static string ExpensesAgingReport {
            get {
                return ResourceManager.GetString("ExpensesAgingReport", resourceCulture);
            }
        }
        
        internal static string ExpensesAnalysisReports {
            get {
                return ResourceManager.GetString("ExpensesAnalysisReports", resourceCulture);
            }
        }
        
        internal static string ExpensesCash {
            get {
                return ResourceManager.GetString("ExpensesCash", resourceCulture);
            }
        }
        
        internal static string ExpensesList {
            get {
                return ResourceManager.GetString("ExpensesList", resourceCulture);
            }
        }
        
        internal static string ExpensesMovementReport {
            get {
                return ResourceManager.GetString("ExpensesMovementReport", resourceCulture);
            }
        }
        
        internal static string ExpensesReport {
            get {
                return ResourceManager.GetString("ExpensesReport", resourceCulture);
            }
        }
        
        internal static string ExpensesVendors {
            get {
                return ResourceManager.GetString("ExpensesVendors", resourceCulture);
            }
        }
        
        internal static string ExpenseToBeDeleted {
            get {
                return ResourceManager.GetString("ExpenseToBeDeleted", resourceCulture);
            }
        }
        
        internal static string Extrapricing1 {
            get {
                return ResourceManager.GetString("Extrapricing1", resourceCulture);
            }
        }
        
        internal static string Extrapricing2 {
            get {
                return ResourceManager.GetString("Extrapricing2", resourceCulture);
            }
        }
        
        internal static string Extrapricing3 {
            get {
                return ResourceManager.GetString("Extrapricing3", resourceCulture);
            }
        }
        
        internal static string FacebookLikeBox {
            get {
                return ResourceManager.GetString("FacebookLikeBox", resourceCulture);
            }
        }
        
        internal static string Facebook_Frame_Button {
            get {
                return ResourceManager.GetString("Facebook_Frame_Button", resourceCulture);
            }
        }
        
        internal static string Facebook_Frame_Trial {
            get {
                return ResourceManager.GetString("Facebook_Frame_Trial", resourceCulture);
            }
        }
        
        internal static string Facebook_Frame_Trial_Click {
            get {
                return ResourceManager.GetString("Facebook_Frame_Trial_Click", resourceCulture);
            }
        }
        
        internal static string Facebook_Middle_Wording {
            get {
                return ResourceManager.GetString("Facebook_Middle_Wording", resourceCulture);
            }
        }
        
        internal static string Facebook_Word {
            get {
                return ResourceManager.GetString("Facebook_Word", resourceCulture);
            }
        }
        
        internal static string FalklandIslands {
            get {
                return ResourceManager.GetString("FalklandIslands", resourceCulture);
            }
        }
        
        internal static string FaroeIslands {
            get {
                return ResourceManager.GetString("FaroeIslands", resourceCulture);
            }
        }
        
        internal static string Fax {
            get {
                return ResourceManager.GetString("Fax", resourceCulture);
            }
        }
        
        internal static string FaxTime {
            get {
                return ResourceManager.GetString("FaxTime", resourceCulture);
            }
        }
        
        internal static string Feature {
            get {
                return ResourceManager.GetString("Feature", resourceCulture);
            }
        }
        
        internal static string Female {
            get {
                return ResourceManager.GetString("Female", resourceCulture);
            }
        }
        
        internal static string Fiji {
            get {
                return ResourceManager.GetString("Fiji", resourceCulture);
            }
        }
        
        internal static string FillInTheField {
            get {
                return ResourceManager.GetString("FillInTheField", resourceCulture);
            }
        }
        
        internal static string FinalStepActivate {
            get {
                return ResourceManager.GetString("FinalStepActivate", resourceCulture);
            }
        }
        
        internal static string FinalStepActivate1 {
            get {
                return ResourceManager.GetString("FinalStepActivate1", resourceCulture);
            }
        }
        
        internal static string FinancialReports {
            get {
                return ResourceManager.GetString("FinancialReports", resourceCulture);
            }
        }
        
        internal static string FinancialReportsCL {
            get {
                return ResourceManager.GetString("FinancialReportsCL", resourceCulture);
            }
        }
        
        internal static string FinancialStatus {
            get {
                return ResourceManager.GetString("FinancialStatus", resourceCulture);
            }
        }
        
        internal static string Finland {
            get {
                return ResourceManager.GetString("Finland", resourceCulture);
            }
        }
        
        internal static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        internal static string FixedAcquireCost {
            get {
                return ResourceManager.GetString("FixedAcquireCost", resourceCulture);
            }
        }
    }
}
