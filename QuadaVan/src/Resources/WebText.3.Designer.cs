namespace Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class WebText {

        internal static string InstituteofCharteredAccountantsInIreland {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsInIreland", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofAustralia {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofAustralia", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofBangladesh {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofBangladesh", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofBarbados {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofBarbados", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofGhana {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofGhana", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofGuyana {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofGuyana", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofIndia {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofIndia", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofJamaica {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofJamaica", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofNamibia {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofNamibia", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofNepal {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofNepal", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofNewZealand {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofNewZealand", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofNigeria {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofNigeria", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofPakistan {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofPakistan", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofScotland {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofScotland", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofSierraLeone {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofSierraLeone", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofSouthAfirca {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofSouthAfirca", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofSriLanka {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofSriLanka", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsoftheEasternCaribbean {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsoftheEasternCaribbean", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofTrinidadandTobago {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofTrinidadandTobago", resourceCulture);
            }
        }

        internal static string InstituteofCharteredAccountantsofZimbabwe {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsofZimbabwe", resourceCulture);
            }
        }

        internal static string InstituteofCostandManagementAccountantsofBangladesh {
            get {
                return ResourceManager.GetString("InstituteofCostandManagementAccountantsofBangladesh", resourceCulture);
            }
        }

        internal static string InstituteofCostandManagementAccountantsofPakistan {
            get {
                return ResourceManager.GetString("InstituteofCostandManagementAccountantsofPakistan", resourceCulture);
            }
        }

        internal static string InstituteofCostandWorksAccountantsofIndia {
            get {
                return ResourceManager.GetString("InstituteofCostandWorksAccountantsofIndia", resourceCulture);
            }
        }

        internal static string InstituteofFinancialAccountants {
            get {
                return ResourceManager.GetString("InstituteofFinancialAccountants", resourceCulture);
            }
        }

        internal static string InstituteofInternalAuditors {
            get {
                return ResourceManager.GetString("InstituteofInternalAuditors", resourceCulture);
            }
        }

        internal static string InstituteofManagementAccountants {
            get {
                return ResourceManager.GetString("InstituteofManagementAccountants", resourceCulture);
            }
        }

        internal static string InternationalAccountsPayableProfessionals {
            get {
                return ResourceManager.GetString("InternationalAccountsPayableProfessionals", resourceCulture);
            }
        }

        internal static string InternationalFederationofAccountants {
            get {
                return ResourceManager.GetString("InternationalFederationofAccountants", resourceCulture);
            }
        }

        internal static string InvalidEmailPW {
            get {
                return ResourceManager.GetString("InvalidEmailPW", resourceCulture);
            }
        }

        internal static string InvalidLoginPW {
            get {
                return ResourceManager.GetString("InvalidLoginPW", resourceCulture);
            }
        }

        internal static string InvAllocMgmt {
            get {
                return ResourceManager.GetString("InvAllocMgmt", resourceCulture);
            }
        }

        internal static string InvAlloConIn {
            get {
                return ResourceManager.GetString("InvAlloConIn", resourceCulture);
            }
        }

        internal static string InvAlloConOut {
            get {
                return ResourceManager.GetString("InvAlloConOut", resourceCulture);
            }
        }

        internal static string InvAlloOwnInv {
            get {
                return ResourceManager.GetString("InvAlloOwnInv", resourceCulture);
            }
        }

        internal static string InvCode {
            get {
                return ResourceManager.GetString("InvCode", resourceCulture);
            }
        }

        internal static string Inventories {
            get {
                return ResourceManager.GetString("Inventories", resourceCulture);
            }
        }

        internal static string Inventory {
            get {
                return ResourceManager.GetString("Inventory", resourceCulture);
            }
        }

        internal static string InventoryAllocation {
            get {
                return ResourceManager.GetString("InventoryAllocation", resourceCulture);
            }
        }

        internal static string InventoryAllocationByCategory {
            get {
                return ResourceManager.GetString("InventoryAllocationByCategory", resourceCulture);
            }
        }

        internal static string InventoryAllocationByColor {
            get {
                return ResourceManager.GetString("InventoryAllocationByColor", resourceCulture);
            }
        }

        internal static string InventoryAllocationByLocation {
            get {
                return ResourceManager.GetString("InventoryAllocationByLocation", resourceCulture);
            }
        }

        internal static string InventoryAllocationBySize {
            get {
                return ResourceManager.GetString("InventoryAllocationBySize", resourceCulture);
            }
        }

        internal static string InventoryAnalysisReports {
            get {
                return ResourceManager.GetString("InventoryAnalysisReports", resourceCulture);
            }
        }

        internal static string InventoryCodesDescription {
            get {
                return ResourceManager.GetString("InventoryCodesDescription", resourceCulture);
            }
        }

        internal static string InventoryCreate {
            get {
                return ResourceManager.GetString("InventoryCreate", resourceCulture);
            }
        }

        internal static string InventoryEdit {
            get {
                return ResourceManager.GetString("InventoryEdit", resourceCulture);
            }
        }

        internal static string InventoryFlowReportFIFO {
            get {
                return ResourceManager.GetString("InventoryFlowReportFIFO", resourceCulture);
            }
        }

        internal static string InventoryFlowReportFull {
            get {
                return ResourceManager.GetString("InventoryFlowReportFull", resourceCulture);
            }
        }

        internal static string InventoryFlowReportLIFO {
            get {
                return ResourceManager.GetString("InventoryFlowReportLIFO", resourceCulture);
            }
        }

        internal static string InventoryFlowReportWA {
            get {
                return ResourceManager.GetString("InventoryFlowReportWA", resourceCulture);
            }
        }

        internal static string InventoryLevelReport {
            get {
                return ResourceManager.GetString("InventoryLevelReport", resourceCulture);
            }
        }

        internal static string InventoryLeveltoGrossProfitReportFull {
            get {
                return ResourceManager.GetString("InventoryLeveltoGrossProfitReportFull", resourceCulture);
            }
        }

        internal static string InventoryLeveltoUnitPriceReportFull {
            get {
                return ResourceManager.GetString("InventoryLeveltoUnitPriceReportFull", resourceCulture);
            }
        }

        internal static string InventorySetting {
            get {
                return ResourceManager.GetString("InventorySetting", resourceCulture);
            }
        }

        internal static string InventoryStandardReport {
            get {
                return ResourceManager.GetString("InventoryStandardReport", resourceCulture);
            }
        }

        internal static string InventorytoGrossProfitReportFull {
            get {
                return ResourceManager.GetString("InventorytoGrossProfitReportFull", resourceCulture);
            }
        }

        internal static string InventorytoUnitPriceReportFull {
            get {
                return ResourceManager.GetString("InventorytoUnitPriceReportFull", resourceCulture);
            }
        }

        internal static string InvOB {
            get {
                return ResourceManager.GetString("InvOB", resourceCulture);
            }
        }

        internal static string Invoice {
            get {
                return ResourceManager.GetString("Invoice", resourceCulture);
            }
        }

        internal static string InvoiceList {
            get {
                return ResourceManager.GetString("InvoiceList", resourceCulture);
            }
        }

        internal static string InvoiceNo {
            get {
                return ResourceManager.GetString("InvoiceNo", resourceCulture);
            }
        }

        internal static string InvoiceToBeDeleted {
            get {
                return ResourceManager.GetString("InvoiceToBeDeleted", resourceCulture);
            }
        }

        internal static string InvoiceTransactions {
            get {
                return ResourceManager.GetString("InvoiceTransactions", resourceCulture);
            }
        }

        internal static string InvoicingCashSales {
            get {
                return ResourceManager.GetString("InvoicingCashSales", resourceCulture);
            }
        }

        internal static string InvoicingCustomers {
            get {
                return ResourceManager.GetString("InvoicingCustomers", resourceCulture);
            }
        }

        internal static string InvTransfer {
            get {
                return ResourceManager.GetString("InvTransfer", resourceCulture);
            }
        }

        internal static string InvUnitRemark {
            get {
                return ResourceManager.GetString("InvUnitRemark", resourceCulture);
            }
        }

        internal static string IPAddress {
            get {
                return ResourceManager.GetString("IPAddress", resourceCulture);
            }
        }

        internal static string Iran {
            get {
                return ResourceManager.GetString("Iran", resourceCulture);
            }
        }

        internal static string Iraq {
            get {
                return ResourceManager.GetString("Iraq", resourceCulture);
            }
        }

        internal static string Ireland {
            get {
                return ResourceManager.GetString("Ireland", resourceCulture);
            }
        }

        internal static string IsleofMan {
            get {
                return ResourceManager.GetString("IsleofMan", resourceCulture);
            }
        }

        internal static string Israel {
            get {
                return ResourceManager.GetString("Israel", resourceCulture);
            }
        }

        internal static string Italy {
            get {
                return ResourceManager.GetString("Italy", resourceCulture);
            }
        }

        internal static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }

        internal static string ItemDetails {
            get {
                return ResourceManager.GetString("ItemDetails", resourceCulture);
            }
        }

        internal static string ItemSetting {
            get {
                return ResourceManager.GetString("ItemSetting", resourceCulture);
            }
        }

        internal static string IvoryCoast {
            get {
                return ResourceManager.GetString("IvoryCoast", resourceCulture);
            }
        }

        internal static string Jamaica {
            get {
                return ResourceManager.GetString("Jamaica", resourceCulture);
            }
        }

        internal static string Japan {
            get {
                return ResourceManager.GetString("Japan", resourceCulture);
            }
        }

        internal static string Jersey {
            get {
                return ResourceManager.GetString("Jersey", resourceCulture);
            }
        }

        internal static string JohnstonIsland {
            get {
                return ResourceManager.GetString("JohnstonIsland", resourceCulture);
            }
        }

        internal static string Jordan {
            get {
                return ResourceManager.GetString("Jordan", resourceCulture);
            }
        }

        internal static string JPY {
            get {
                return ResourceManager.GetString("JPY", resourceCulture);
            }
        }

        internal static string JSFile {
            get {
                return ResourceManager.GetString("JSFile", resourceCulture);
            }
        }

        internal static string Kampuchea {
            get {
                return ResourceManager.GetString("Kampuchea", resourceCulture);
            }
        }

        internal static string Kazakhstan {
            get {
                return ResourceManager.GetString("Kazakhstan", resourceCulture);
            }
        }

        internal static string KeepMeLoggedIn {
            get {
                return ResourceManager.GetString("KeepMeLoggedIn", resourceCulture);
            }
        }

        internal static string Kenya {
            get {
                return ResourceManager.GetString("Kenya", resourceCulture);
            }
        }

        internal static string Kiribati {
            get {
                return ResourceManager.GetString("Kiribati", resourceCulture);
            }
        }

        internal static string Kuwait {
            get {
                return ResourceManager.GetString("Kuwait", resourceCulture);
            }
        }

        internal static string Kyrgyzstan {
            get {
                return ResourceManager.GetString("Kyrgyzstan", resourceCulture);
            }
        }

        internal static string Language1 {
            get {
                return ResourceManager.GetString("Language1", resourceCulture);
            }
        }

        internal static string Language2 {
            get {
                return ResourceManager.GetString("Language2", resourceCulture);
            }
        }

        internal static string Language3 {
            get {
                return ResourceManager.GetString("Language3", resourceCulture);
            }
        }

        internal static string LanguageImg1 {
            get {
                return ResourceManager.GetString("LanguageImg1", resourceCulture);
            }
        }

        internal static string LanguageImg2 {
            get {
                return ResourceManager.GetString("LanguageImg2", resourceCulture);
            }
        }

        internal static string LanguageImg3 {
            get {
                return ResourceManager.GetString("LanguageImg3", resourceCulture);
            }
        }

        internal static string LanguageTitle {
            get {
                return ResourceManager.GetString("LanguageTitle", resourceCulture);
            }
        }

        internal static string LaoPeopleRepublic {
            get {
                return ResourceManager.GetString("LaoPeopleRepublic", resourceCulture);
            }
        }

        internal static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }

        internal static string Lativia {
            get {
                return ResourceManager.GetString("Lativia", resourceCulture);
            }
        }

        internal static string Lebanon {
            get {
                return ResourceManager.GetString("Lebanon", resourceCulture);
            }
        }

        internal static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }

        internal static string Lesotho {
            get {
                return ResourceManager.GetString("Lesotho", resourceCulture);
            }
        }

        internal static string Liberia {
            get {
                return ResourceManager.GetString("Liberia", resourceCulture);
            }
        }

        internal static string LibyanArabJamahiriya {
            get {
                return ResourceManager.GetString("LibyanArabJamahiriya", resourceCulture);
            }
        }

        internal static string Liechtenstein {
            get {
                return ResourceManager.GetString("Liechtenstein", resourceCulture);
            }
        }

        internal static string List {
            get {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }

        internal static string ListTextTipsAmend {
            get {
                return ResourceManager.GetString("ListTextTipsAmend", resourceCulture);
            }
        }

        internal static string ListwithDelete {
            get {
                return ResourceManager.GetString("ListwithDelete", resourceCulture);
            }
        }

        internal static string Lithuania {
            get {
                return ResourceManager.GetString("Lithuania", resourceCulture);
            }
        }

        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }

        internal static string LocalCurrency {
            get {
                return ResourceManager.GetString("LocalCurrency", resourceCulture);
            }
        }

        internal static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }

        internal static string LocationList {
            get {
                return ResourceManager.GetString("LocationList", resourceCulture);
            }
        }

        internal static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }

        internal static string Login1 {
            get {
                return ResourceManager.GetString("Login1", resourceCulture);
            }
        }

        internal static string Login1tips {
            get {
                return ResourceManager.GetString("Login1tips", resourceCulture);
            }
        }

        internal static string Login2 {
            get {
                return ResourceManager.GetString("Login2", resourceCulture);
            }
        }

        internal static string Login2tips {
            get {
                return ResourceManager.GetString("Login2tips", resourceCulture);
            }
        }

        internal static string Login3 {
            get {
                return ResourceManager.GetString("Login3", resourceCulture);
            }
        }

        internal static string Login4 {
            get {
                return ResourceManager.GetString("Login4", resourceCulture);
            }
        }

        internal static string LoginDownload1 {
            get {
                return ResourceManager.GetString("LoginDownload1", resourceCulture);
            }
        }

        internal static string LoginDownload2 {
            get {
                return ResourceManager.GetString("LoginDownload2", resourceCulture);
            }
        }

        internal static string LoginName {
            get {
                return ResourceManager.GetString("LoginName", resourceCulture);
            }
        }

        internal static string LoginP1 {
            get {
                return ResourceManager.GetString("LoginP1", resourceCulture);
            }
        }

        internal static string LoginP2 {
            get {
                return ResourceManager.GetString("LoginP2", resourceCulture);
            }
        }

        internal static string LoginP3 {
            get {
                return ResourceManager.GetString("LoginP3", resourceCulture);
            }
        }

        internal static string LoginP4 {
            get {
                return ResourceManager.GetString("LoginP4", resourceCulture);
            }
        }

        internal static string Luxembourg {
            get {
                return ResourceManager.GetString("Luxembourg", resourceCulture);
            }
        }

        internal static string Macedonia {
            get {
                return ResourceManager.GetString("Macedonia", resourceCulture);
            }
        }

        internal static string Madagascar {
            get {
                return ResourceManager.GetString("Madagascar", resourceCulture);
            }
        }

        internal static string MainIndustryServing {
            get {
                return ResourceManager.GetString("MainIndustryServing", resourceCulture);
            }
        }

        internal static string MainSetting {
            get {
                return ResourceManager.GetString("MainSetting", resourceCulture);
            }
        }

        internal static string Malawi {
            get {
                return ResourceManager.GetString("Malawi", resourceCulture);
            }
        }

        internal static string MalaysianInstituteofAccountants {
            get {
                return ResourceManager.GetString("MalaysianInstituteofAccountants", resourceCulture);
            }
        }

        internal static string Maldives {
            get {
                return ResourceManager.GetString("Maldives", resourceCulture);
            }
        }

        internal static string Male {
            get {
                return ResourceManager.GetString("Male", resourceCulture);
            }
        }

        internal static string Mali {
            get {
                return ResourceManager.GetString("Mali", resourceCulture);
            }
        }

        internal static string Malta {
            get {
                return ResourceManager.GetString("Malta", resourceCulture);
            }
        }

        internal static string MarshallIslands {
            get {
                return ResourceManager.GetString("MarshallIslands", resourceCulture);
            }
        }

        internal static string Martinique {
            get {
                return ResourceManager.GetString("Martinique", resourceCulture);
            }
        }

        internal static string MarylandAssociationofCPAs {
            get {
                return ResourceManager.GetString("MarylandAssociationofCPAs", resourceCulture);
            }
        }

        internal static string Mauritania {
            get {
                return ResourceManager.GetString("Mauritania", resourceCulture);
            }
        }

        internal static string Mauritius {
            get {
                return ResourceManager.GetString("Mauritius", resourceCulture);
            }
        }

        internal static string MaxWithinYear1 {
            get {
                return ResourceManager.GetString("MaxWithinYear1", resourceCulture);
            }
        }

        internal static string Mayotte {
            get {
                return ResourceManager.GetString("Mayotte", resourceCulture);
            }
        }

        internal static string Member {
            get {
                return ResourceManager.GetString("Member", resourceCulture);
            }
        }

        internal static string MembershipNo {
            get {
                return ResourceManager.GetString("MembershipNo", resourceCulture);
            }
        }

        internal static string MenuBar {
            get {
                return ResourceManager.GetString("MenuBar", resourceCulture);
            }
        }

        internal static string MenuBar2 {
            get {
                return ResourceManager.GetString("MenuBar2", resourceCulture);
            }
        }

        internal static string MenuBar_Blank {
            get {
                return ResourceManager.GetString("MenuBar_Blank", resourceCulture);
            }
        }

        internal static string MenuBar_CPA {
            get {
                return ResourceManager.GetString("MenuBar_CPA", resourceCulture);
            }
        }

        internal static string MenuBar_CPA_Click {
            get {
                return ResourceManager.GetString("MenuBar_CPA_Click", resourceCulture);
            }
        }

        internal static string MenuBar_CPA_Over {
            get {
                return ResourceManager.GetString("MenuBar_CPA_Over", resourceCulture);
            }
        }

        internal static string MenuBar_Functions_Click {
            get {
                return ResourceManager.GetString("MenuBar_Functions_Click", resourceCulture);
            }
        }

        internal static string MenuBar_Functions_Over {
            get {
                return ResourceManager.GetString("MenuBar_Functions_Over", resourceCulture);
            }
        }

        internal static string MenuBar_height_1 {
            get {
                return ResourceManager.GetString("MenuBar_height_1", resourceCulture);
            }
        }

        internal static string MenuBar_height_2 {
            get {
                return ResourceManager.GetString("MenuBar_height_2", resourceCulture);
            }
        }

        internal static string MenuBar_height_3 {
            get {
                return ResourceManager.GetString("MenuBar_height_3", resourceCulture);
            }
        }

        internal static string MenuBar_height_4 {
            get {
                return ResourceManager.GetString("MenuBar_height_4", resourceCulture);
            }
        }

        internal static string MenuBar_Hidden {
            get {
                return ResourceManager.GetString("MenuBar_Hidden", resourceCulture);
            }
        }

        internal static string MenuBar_Main {
            get {
                return ResourceManager.GetString("MenuBar_Main", resourceCulture);
            }
        }

        internal static string MenuBar_PFTFunctions {
            get {
                return ResourceManager.GetString("MenuBar_PFTFunctions", resourceCulture);
            }
        }

        internal static string MenuBar_PFTPricing {
            get {
                return ResourceManager.GetString("MenuBar_PFTPricing", resourceCulture);
            }
        }

        internal static string MenuBar_PFT_Click {
            get {
                return ResourceManager.GetString("MenuBar_PFT_Click", resourceCulture);
            }
        }

        internal static string MenuBar_PFT_Over {
            get {
                return ResourceManager.GetString("MenuBar_PFT_Over", resourceCulture);
            }
        }

        internal static string MenuBar_Pricing_Click {
            get {
                return ResourceManager.GetString("MenuBar_Pricing_Click", resourceCulture);
            }
        }

        internal static string MenuBar_Pricing_Over {
            get {
                return ResourceManager.GetString("MenuBar_Pricing_Over", resourceCulture);
            }
        }

        internal static string MenuBar_Reseller {
            get {
                return ResourceManager.GetString("MenuBar_Reseller", resourceCulture);
            }
        }

        internal static string MenuBar_Reseller_Click {
            get {
                return ResourceManager.GetString("MenuBar_Reseller_Click", resourceCulture);
            }
        }

        internal static string MenuBar_Reseller_Over {
            get {
                return ResourceManager.GetString("MenuBar_Reseller_Over", resourceCulture);
            }
        }

        internal static string MenuBar_TrialPFT {
            get {
                return ResourceManager.GetString("MenuBar_TrialPFT", resourceCulture);
            }
        }

        internal static string MenuBar_TrialWPA {
            get {
                return ResourceManager.GetString("MenuBar_TrialWPA", resourceCulture);
            }
        }

        internal static string MenuBar_TrialWSA {
            get {
                return ResourceManager.GetString("MenuBar_TrialWSA", resourceCulture);
            }
        }

        internal static string MenuBar_Trial_Click {
            get {
                return ResourceManager.GetString("MenuBar_Trial_Click", resourceCulture);
            }
        }

        internal static string MenuBar_Trial_Over {
            get {
                return ResourceManager.GetString("MenuBar_Trial_Over", resourceCulture);
            }
        }

        internal static string MenuBar_WPAFunctions {
            get {
                return ResourceManager.GetString("MenuBar_WPAFunctions", resourceCulture);
            }
        }

        internal static string MenuBar_WPAPricing {
            get {
                return ResourceManager.GetString("MenuBar_WPAPricing", resourceCulture);
            }
        }

        internal static string MenuBar_WPA_Click {
            get {
                return ResourceManager.GetString("MenuBar_WPA_Click", resourceCulture);
            }
        }

        internal static string MenuBar_WPA_Over {
            get {
                return ResourceManager.GetString("MenuBar_WPA_Over", resourceCulture);
            }
        }

        internal static string MenuBar_WSAFunctions {
            get {
                return ResourceManager.GetString("MenuBar_WSAFunctions", resourceCulture);
            }
        }

        internal static string MenuBar_WSAPricing {
            get {
                return ResourceManager.GetString("MenuBar_WSAPricing", resourceCulture);
            }
        }

        internal static string MenuBar_WSA_Click {
            get {
                return ResourceManager.GetString("MenuBar_WSA_Click", resourceCulture);
            }
        }

        internal static string MenuBar_WSA_Over {
            get {
                return ResourceManager.GetString("MenuBar_WSA_Over", resourceCulture);
            }
        }

        internal static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }

        internal static string Mexico {
            get {
                return ResourceManager.GetString("Mexico", resourceCulture);
            }
        }

        internal static string Micronesia {
            get {
                return ResourceManager.GetString("Micronesia", resourceCulture);
            }
        }

        internal static string Middle_banner {
            get {
                return ResourceManager.GetString("Middle_banner", resourceCulture);
            }
        }

        internal static string Middle_Text_1 {
            get {
                return ResourceManager.GetString("Middle_Text_1", resourceCulture);
            }
        }

        internal static string Middle_Text_10 {
            get {
                return ResourceManager.GetString("Middle_Text_10", resourceCulture);
            }
        }

        internal static string Middle_Text_11 {
            get {
                return ResourceManager.GetString("Middle_Text_11", resourceCulture);
            }
        }

        internal static string Middle_Text_2 {
            get {
                return ResourceManager.GetString("Middle_Text_2", resourceCulture);
            }
        }

        internal static string Middle_Text_3 {
            get {
                return ResourceManager.GetString("Middle_Text_3", resourceCulture);
            }
        }

        internal static string Middle_Text_4 {
            get {
                return ResourceManager.GetString("Middle_Text_4", resourceCulture);
            }
        }

        internal static string Middle_Text_5 {
            get {
                return ResourceManager.GetString("Middle_Text_5", resourceCulture);
            }
        }

        internal static string Middle_Text_6 {
            get {
                return ResourceManager.GetString("Middle_Text_6", resourceCulture);
            }
        }

        internal static string Middle_Text_7 {
            get {
                return ResourceManager.GetString("Middle_Text_7", resourceCulture);
            }
        }

        internal static string Middle_Text_8 {
            get {
                return ResourceManager.GetString("Middle_Text_8", resourceCulture);
            }
        }

        internal static string Middle_Text_9 {
            get {
                return ResourceManager.GetString("Middle_Text_9", resourceCulture);
            }
        }

        internal static string Middle_Wording {
            get {
                return ResourceManager.GetString("Middle_Wording", resourceCulture);
            }
        }

        internal static string MidwayIslands {
            get {
                return ResourceManager.GetString("MidwayIslands", resourceCulture);
            }
        }

        internal static string MinnesotaSocietyofCertifiedPublicAccountants {
            get {
                return ResourceManager.GetString("MinnesotaSocietyofCertifiedPublicAccountants", resourceCulture);
            }
        }

        internal static string MinQty {
            get {
                return ResourceManager.GetString("MinQty", resourceCulture);
            }
        }

        internal static string Mission {
            get {
                return ResourceManager.GetString("Mission", resourceCulture);
            }
        }

        internal static string MissionContent {
            get {
                return ResourceManager.GetString("MissionContent", resourceCulture);
            }
        }

        internal static string Mobile {
            get {
                return ResourceManager.GetString("Mobile", resourceCulture);
            }
        }

        internal static string Moldova {
            get {
                return ResourceManager.GetString("Moldova", resourceCulture);
            }
        }

        internal static string Monaco {
            get {
                return ResourceManager.GetString("Monaco", resourceCulture);
            }
        }

        internal static string Mongolia {
            get {
                return ResourceManager.GetString("Mongolia", resourceCulture);
            }
        }

        internal static string Montenegro {
            get {
                return ResourceManager.GetString("Montenegro", resourceCulture);
            }
        }

        internal static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }

        internal static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }

        internal static string MonthlyStatus {
            get {
                return ResourceManager.GetString("MonthlyStatus", resourceCulture);
            }
        }

        internal static string Montserrat {
            get {
                return ResourceManager.GetString("Montserrat", resourceCulture);
            }
        }

        internal static string Morocco {
            get {
                return ResourceManager.GetString("Morocco", resourceCulture);
            }
        }

        internal static string Mozambique {
            get {
                return ResourceManager.GetString("Mozambique", resourceCulture);
            }
        }

        internal static string MS {
            get {
                return ResourceManager.GetString("MS", resourceCulture);
            }
        }

        internal static string MsgNoInternet {
            get {
                return ResourceManager.GetString("MsgNoInternet", resourceCulture);
            }
        }

        internal static string mth {
            get {
                return ResourceManager.GetString("mth", resourceCulture);
            }
        }

        internal static string MultiCategory {
            get {
                return ResourceManager.GetString("MultiCategory", resourceCulture);
            }
        }

        internal static string MultiCurrency {
            get {
                return ResourceManager.GetString("MultiCurrency", resourceCulture);
            }
        }

        internal static string MULTICURRENCYUPP {
            get {
                return ResourceManager.GetString("MULTICURRENCYUPP", resourceCulture);
            }
        }

        internal static string MultiCurrSetting {
            get {
                return ResourceManager.GetString("MultiCurrSetting", resourceCulture);
            }
        }

        internal static string MultiLocation {
            get {
                return ResourceManager.GetString("MultiLocation", resourceCulture);
            }
        }

        internal static string MultiLocCat {
            get {
                return ResourceManager.GetString("MultiLocCat", resourceCulture);
            }
        }

        internal static string MultiUsers {
            get {
                return ResourceManager.GetString("MultiUsers", resourceCulture);
            }
        }

        internal static string MultiUsersZone {
            get {
                return ResourceManager.GetString("MultiUsersZone", resourceCulture);
            }
        }

        internal static string MultiUsersZoneCL {
            get {
                return ResourceManager.GetString("MultiUsersZoneCL", resourceCulture);
            }
        }

        internal static string MustConnectToInternet {
            get {
                return ResourceManager.GetString("MustConnectToInternet", resourceCulture);
            }
        }

        internal static string MustImg {
            get {
                return ResourceManager.GetString("MustImg", resourceCulture);
            }
        }
    }
}
