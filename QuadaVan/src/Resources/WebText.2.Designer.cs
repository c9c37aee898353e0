namespace Resources {
    internal partial class WebText {
        
        internal static string FixedAcquireDate {
            get {
                return ResourceManager.GetString("FixedAcquireDate", resourceCulture);
            }
        }
        
        internal static string FixedAssetsCode {
            get {
                return ResourceManager.GetString("FixedAssetsCode", resourceCulture);
            }
        }
        
        internal static string FixedAssetsCreate {
            get {
                return ResourceManager.GetString("FixedAssetsCreate", resourceCulture);
            }
        }
        
        internal static string FixedAssetsItemSetup {
            get {
                return ResourceManager.GetString("FixedAssetsItemSetup", resourceCulture);
            }
        }
        
        internal static string FixedAssetsMgmt {
            get {
                return ResourceManager.GetString("FixedAssetsMgmt", resourceCulture);
            }
        }
        
        internal static string FixedAssetsNature {
            get {
                return ResourceManager.GetString("FixedAssetsNature", resourceCulture);
            }
        }
        
        internal static string FixedAssetsNatureCode {
            get {
                return ResourceManager.GetString("FixedAssetsNatureCode", resourceCulture);
            }
        }
        
        internal static string FixedAssetsNatureSetup {
            get {
                return ResourceManager.GetString("FixedAssetsNatureSetup", resourceCulture);
            }
        }
        
        internal static string FixedAssetsRegister {
            get {
                return ResourceManager.GetString("FixedAssetsRegister", resourceCulture);
            }
        }
        
        internal static string FixedAssetsReport {
            get {
                return ResourceManager.GetString("FixedAssetsReport", resourceCulture);
            }
        }
        
        internal static string FixedDelete {
            get {
                return ResourceManager.GetString("FixedDelete", resourceCulture);
            }
        }
        
        internal static string FixedDepreciationRate {
            get {
                return ResourceManager.GetString("FixedDepreciationRate", resourceCulture);
            }
        }
        
        internal static string FixedDescription {
            get {
                return ResourceManager.GetString("FixedDescription", resourceCulture);
            }
        }
        
        internal static string FixedEG {
            get {
                return ResourceManager.GetString("FixedEG", resourceCulture);
            }
        }
        
        internal static string FixedNatureCreate {
            get {
                return ResourceManager.GetString("FixedNatureCreate", resourceCulture);
            }
        }
        
        internal static string FixedNoNATURE {
            get {
                return ResourceManager.GetString("FixedNoNATURE", resourceCulture);
            }
        }
        
        internal static string FloridaInstituteofCPAs {
            get {
                return ResourceManager.GetString("FloridaInstituteofCPAs", resourceCulture);
            }
        }
        
        internal static string FmSalesFig {
            get {
                return ResourceManager.GetString("FmSalesFig", resourceCulture);
            }
        }
        
        internal static string FollowingSubscriptionDetails {
            get {
                return ResourceManager.GetString("FollowingSubscriptionDetails", resourceCulture);
            }
        }
        
        internal static string For {
            get {
                return ResourceManager.GetString("For", resourceCulture);
            }
        }
        
        internal static string ForDetails {
            get {
                return ResourceManager.GetString("ForDetails", resourceCulture);
            }
        }
        
        internal static string ForgetPassword {
            get {
                return ResourceManager.GetString("ForgetPassword", resourceCulture);
            }
        }
        
        internal static string FormType {
            get {
                return ResourceManager.GetString("FormType", resourceCulture);
            }
        }
        
        internal static string FormTypeHeight1 {
            get {
                return ResourceManager.GetString("FormTypeHeight1", resourceCulture);
            }
        }
        
        internal static string FormTypeHeight2 {
            get {
                return ResourceManager.GetString("FormTypeHeight2", resourceCulture);
            }
        }
        
        internal static string FormTypeText {
            get {
                return ResourceManager.GetString("FormTypeText", resourceCulture);
            }
        }
        
        internal static string FormTypeTextDialog {
            get {
                return ResourceManager.GetString("FormTypeTextDialog", resourceCulture);
            }
        }
        
        internal static string ForPurchaseProfessionalVersion {
            get {
                return ResourceManager.GetString("ForPurchaseProfessionalVersion", resourceCulture);
            }
        }
        
        internal static string ForPurchaseStandartVersion {
            get {
                return ResourceManager.GetString("ForPurchaseStandartVersion", resourceCulture);
            }
        }
        
        internal static string ForRegisterProfessionalVersion {
            get {
                return ResourceManager.GetString("ForRegisterProfessionalVersion", resourceCulture);
            }
        }
        
        internal static string ForRegisterStandartVersion {
            get {
                return ResourceManager.GetString("ForRegisterStandartVersion", resourceCulture);
            }
        }
        
        internal static string ForTheOnlineAccountingAccountForPermanentUse {
            get {
                return ResourceManager.GetString("ForTheOnlineAccountingAccountForPermanentUse", resourceCulture);
            }
        }
        
        internal static string FortWorthCPAs {
            get {
                return ResourceManager.GetString("FortWorthCPAs", resourceCulture);
            }
        }
        
        internal static string FramePFT {
            get {
                return ResourceManager.GetString("FramePFT", resourceCulture);
            }
        }
        
        internal static string FrameWPA {
            get {
                return ResourceManager.GetString("FrameWPA", resourceCulture);
            }
        }
        
        internal static string FrameWSA {
            get {
                return ResourceManager.GetString("FrameWSA", resourceCulture);
            }
        }
        
        internal static string Frame_Buttom {
            get {
                return ResourceManager.GetString("Frame_Buttom", resourceCulture);
            }
        }
        
        internal static string Frame_PFT {
            get {
                return ResourceManager.GetString("Frame_PFT", resourceCulture);
            }
        }
        
        internal static string Frame_PFT_Blank {
            get {
                return ResourceManager.GetString("Frame_PFT_Blank", resourceCulture);
            }
        }
        
        internal static string Frame_PFT_Platform {
            get {
                return ResourceManager.GetString("Frame_PFT_Platform", resourceCulture);
            }
        }
        
        internal static string Frame_PFT_Pricing1 {
            get {
                return ResourceManager.GetString("Frame_PFT_Pricing1", resourceCulture);
            }
        }
        
        internal static string Frame_PFT_Pricing2 {
            get {
                return ResourceManager.GetString("Frame_PFT_Pricing2", resourceCulture);
            }
        }
        
        internal static string Frame_PFT_Software {
            get {
                return ResourceManager.GetString("Frame_PFT_Software", resourceCulture);
            }
        }
        
        internal static string Frame_PFT_Use {
            get {
                return ResourceManager.GetString("Frame_PFT_Use", resourceCulture);
            }
        }
        
        internal static string Frame_PFT_Use_Blank {
            get {
                return ResourceManager.GetString("Frame_PFT_Use_Blank", resourceCulture);
            }
        }
        
        internal static string Frame_PFT_Viewdemo1 {
            get {
                return ResourceManager.GetString("Frame_PFT_Viewdemo1", resourceCulture);
            }
        }
        
        internal static string Frame_PFT_Viewdemo2 {
            get {
                return ResourceManager.GetString("Frame_PFT_Viewdemo2", resourceCulture);
            }
        }
        
        internal static string Frame_PFT_Wording {
            get {
                return ResourceManager.GetString("Frame_PFT_Wording", resourceCulture);
            }
        }
        
        internal static string Frame_WPA {
            get {
                return ResourceManager.GetString("Frame_WPA", resourceCulture);
            }
        }
        
        internal static string Frame_WPA_Blank {
            get {
                return ResourceManager.GetString("Frame_WPA_Blank", resourceCulture);
            }
        }
        
        internal static string Frame_WPA_Platform {
            get {
                return ResourceManager.GetString("Frame_WPA_Platform", resourceCulture);
            }
        }
        
        internal static string Frame_WPA_Pricing1 {
            get {
                return ResourceManager.GetString("Frame_WPA_Pricing1", resourceCulture);
            }
        }
        
        internal static string Frame_WPA_Pricing2 {
            get {
                return ResourceManager.GetString("Frame_WPA_Pricing2", resourceCulture);
            }
        }
        
        internal static string Frame_WPA_Software {
            get {
                return ResourceManager.GetString("Frame_WPA_Software", resourceCulture);
            }
        }
        
        internal static string Frame_WPA_Trial {
            get {
                return ResourceManager.GetString("Frame_WPA_Trial", resourceCulture);
            }
        }
        
        internal static string Frame_WPA_Trial_Blank {
            get {
                return ResourceManager.GetString("Frame_WPA_Trial_Blank", resourceCulture);
            }
        }
        
        internal static string Frame_WPA_Viewdemo1 {
            get {
                return ResourceManager.GetString("Frame_WPA_Viewdemo1", resourceCulture);
            }
        }
        
        internal static string Frame_WPA_Viewdemo2 {
            get {
                return ResourceManager.GetString("Frame_WPA_Viewdemo2", resourceCulture);
            }
        }
        
        internal static string Frame_WPA_Wording {
            get {
                return ResourceManager.GetString("Frame_WPA_Wording", resourceCulture);
            }
        }
        
        internal static string Frame_WSA {
            get {
                return ResourceManager.GetString("Frame_WSA", resourceCulture);
            }
        }
        
        internal static string Frame_WSA_Blank {
            get {
                return ResourceManager.GetString("Frame_WSA_Blank", resourceCulture);
            }
        }
        
        internal static string Frame_WSA_Platform {
            get {
                return ResourceManager.GetString("Frame_WSA_Platform", resourceCulture);
            }
        }
        
        internal static string Frame_WSA_Pricing1 {
            get {
                return ResourceManager.GetString("Frame_WSA_Pricing1", resourceCulture);
            }
        }
        
        internal static string Frame_WSA_Pricing2 {
            get {
                return ResourceManager.GetString("Frame_WSA_Pricing2", resourceCulture);
            }
        }
        
        internal static string Frame_WSA_Software {
            get {
                return ResourceManager.GetString("Frame_WSA_Software", resourceCulture);
            }
        }
        
        internal static string Frame_WSA_Trial {
            get {
                return ResourceManager.GetString("Frame_WSA_Trial", resourceCulture);
            }
        }
        
        internal static string Frame_WSA_Trial_Blank {
            get {
                return ResourceManager.GetString("Frame_WSA_Trial_Blank", resourceCulture);
            }
        }
        
        internal static string Frame_WSA_Viewdemo1 {
            get {
                return ResourceManager.GetString("Frame_WSA_Viewdemo1", resourceCulture);
            }
        }
        
        internal static string Frame_WSA_Viewdemo2 {
            get {
                return ResourceManager.GetString("Frame_WSA_Viewdemo2", resourceCulture);
            }
        }
        
        internal static string Frame_WSA_Wording {
            get {
                return ResourceManager.GetString("Frame_WSA_Wording", resourceCulture);
            }
        }
        
        internal static string France {
            get {
                return ResourceManager.GetString("France", resourceCulture);
            }
        }
        
        internal static string FranceMetropolitan {
            get {
                return ResourceManager.GetString("FranceMetropolitan", resourceCulture);
            }
        }
        
        internal static string FreeChargeZone {
            get {
                return ResourceManager.GetString("FreeChargeZone", resourceCulture);
            }
        }
        
        internal static string FreeOfCharge {
            get {
                return ResourceManager.GetString("FreeOfCharge", resourceCulture);
            }
        }
        
        internal static string FreeQty {
            get {
                return ResourceManager.GetString("FreeQty", resourceCulture);
            }
        }
        
        internal static string FreeUse {
            get {
                return ResourceManager.GetString("FreeUse", resourceCulture);
            }
        }
        
        internal static string FreeUse_Blank {
            get {
                return ResourceManager.GetString("FreeUse_Blank", resourceCulture);
            }
        }
        
        internal static string Free_Use_Click {
            get {
                return ResourceManager.GetString("Free_Use_Click", resourceCulture);
            }
        }
        
        internal static string Free_Use_Over {
            get {
                return ResourceManager.GetString("Free_Use_Over", resourceCulture);
            }
        }
        
        internal static string Free_Zone_Click {
            get {
                return ResourceManager.GetString("Free_Zone_Click", resourceCulture);
            }
        }
        
        internal static string Free_Zone_Over {
            get {
                return ResourceManager.GetString("Free_Zone_Over", resourceCulture);
            }
        }
        
        internal static string FrenchGuiana {
            get {
                return ResourceManager.GetString("FrenchGuiana", resourceCulture);
            }
        }
        
        internal static string FrenchPolynesia {
            get {
                return ResourceManager.GetString("FrenchPolynesia", resourceCulture);
            }
        }
        
        internal static string FrenchSouthernTerritories {
            get {
                return ResourceManager.GetString("FrenchSouthernTerritories", resourceCulture);
            }
        }
        
        internal static string Frequency {
            get {
                return ResourceManager.GetString("Frequency", resourceCulture);
            }
        }
        
        internal static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        internal static string FullConsignment {
            get {
                return ResourceManager.GetString("FullConsignment", resourceCulture);
            }
        }
        
        internal static string FunctionsZone {
            get {
                return ResourceManager.GetString("FunctionsZone", resourceCulture);
            }
        }
        
        internal static string FunctionsZoneCL {
            get {
                return ResourceManager.GetString("FunctionsZoneCL", resourceCulture);
            }
        }
        
        internal static string functions_Text {
            get {
                return ResourceManager.GetString("functions_Text", resourceCulture);
            }
        }
        
        internal static string Functions_Word {
            get {
                return ResourceManager.GetString("Functions_Word", resourceCulture);
            }
        }
        
        internal static string FunctionZoneCL {
            get {
                return ResourceManager.GetString("FunctionZoneCL", resourceCulture);
            }
        }
        
        internal static string FZpricing1 {
            get {
                return ResourceManager.GetString("FZpricing1", resourceCulture);
            }
        }
        
        internal static string FZpricing2 {
            get {
                return ResourceManager.GetString("FZpricing2", resourceCulture);
            }
        }
        
        internal static string FZpricing3 {
            get {
                return ResourceManager.GetString("FZpricing3", resourceCulture);
            }
        }
        
        internal static string Gabon {
            get {
                return ResourceManager.GetString("Gabon", resourceCulture);
            }
        }
        
        internal static string Gambia {
            get {
                return ResourceManager.GetString("Gambia", resourceCulture);
            }
        }
        
        internal static string GBP {
            get {
                return ResourceManager.GetString("GBP", resourceCulture);
            }
        }
        
        internal static string GDN {
            get {
                return ResourceManager.GetString("GDN", resourceCulture);
            }
        }
        
        internal static string Gender {
            get {
                return ResourceManager.GetString("Gender", resourceCulture);
            }
        }
        
        internal static string GeneralEnquiry {
            get {
                return ResourceManager.GetString("GeneralEnquiry", resourceCulture);
            }
        }
        
        internal static string Generate {
            get {
                return ResourceManager.GetString("Generate", resourceCulture);
            }
        }
        
        internal static string GenerateDifferentVouchersInOneTime {
            get {
                return ResourceManager.GetString("GenerateDifferentVouchersInOneTime", resourceCulture);
            }
        }
        
        internal static string GenerateInvoiceDeliveryNote {
            get {
                return ResourceManager.GetString("GenerateInvoiceDeliveryNote", resourceCulture);
            }
        }
        
        internal static string Georgia {
            get {
                return ResourceManager.GetString("Georgia", resourceCulture);
            }
        }
        
        internal static string Germany {
            get {
                return ResourceManager.GetString("Germany", resourceCulture);
            }
        }
        
        internal static string GetPassword {
            get {
                return ResourceManager.GetString("GetPassword", resourceCulture);
            }
        }
        
        internal static string GetPasswordContent {
            get {
                return ResourceManager.GetString("GetPasswordContent", resourceCulture);
            }
        }
        
        internal static string GetPW {
            get {
                return ResourceManager.GetString("GetPW", resourceCulture);
            }
        }
        
        internal static string GetPWSubj {
            get {
                return ResourceManager.GetString("GetPWSubj", resourceCulture);
            }
        }
        
        internal static string Ghana {
            get {
                return ResourceManager.GetString("Ghana", resourceCulture);
            }
        }
        
        internal static string Gibraltar {
            get {
                return ResourceManager.GetString("Gibraltar", resourceCulture);
            }
        }
        
        internal static string GL {
            get {
                return ResourceManager.GetString("GL", resourceCulture);
            }
        }
        
        internal static string GO {
            get {
                return ResourceManager.GetString("GO", resourceCulture);
            }
        }
        
        internal static string GoEmailToGetRegisterCode {
            get {
                return ResourceManager.GetString("GoEmailToGetRegisterCode", resourceCulture);
            }
        }
        
        internal static string GreatBritain {
            get {
                return ResourceManager.GetString("GreatBritain", resourceCulture);
            }
        }
        
        internal static string Greece {
            get {
                return ResourceManager.GetString("Greece", resourceCulture);
            }
        }
        
        internal static string Greenland {
            get {
                return ResourceManager.GetString("Greenland", resourceCulture);
            }
        }
        
        internal static string Grenada {
            get {
                return ResourceManager.GetString("Grenada", resourceCulture);
            }
        }
        
        internal static string GRN {
            get {
                return ResourceManager.GetString("GRN", resourceCulture);
            }
        }
        
        internal static string GrossWeight {
            get {
                return ResourceManager.GetString("GrossWeight", resourceCulture);
            }
        }
        
        internal static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        internal static string GSTPercent {
            get {
                return ResourceManager.GetString("GSTPercent", resourceCulture);
            }
        }
        
        internal static string Guadeloupe {
            get {
                return ResourceManager.GetString("Guadeloupe", resourceCulture);
            }
        }
        
        internal static string Guam {
            get {
                return ResourceManager.GetString("Guam", resourceCulture);
            }
        }
        
        internal static string Guatemala {
            get {
                return ResourceManager.GetString("Guatemala", resourceCulture);
            }
        }
        
        internal static string Guernsey {
            get {
                return ResourceManager.GetString("Guernsey", resourceCulture);
            }
        }
        
        internal static string GuildofIndustrialCommercialandInstitutionalAccountantsCanada {
            get {
                return ResourceManager.GetString("GuildofIndustrialCommercialandInstitutionalAccountantsCanada", resourceCulture);
            }
        }
        
        internal static string Guinea {
            get {
                return ResourceManager.GetString("Guinea", resourceCulture);
            }
        }
        
        internal static string GuineaBissau {
            get {
                return ResourceManager.GetString("GuineaBissau", resourceCulture);
            }
        }
        
        internal static string Guyana {
            get {
                return ResourceManager.GetString("Guyana", resourceCulture);
            }
        }
        
        internal static string Haiti {
            get {
                return ResourceManager.GetString("Haiti", resourceCulture);
            }
        }
        
        internal static string Header_Hidden {
            get {
                return ResourceManager.GetString("Header_Hidden", resourceCulture);
            }
        }
        
        internal static string HeardAndMcDonaldIslands {
            get {
                return ResourceManager.GetString("HeardAndMcDonaldIslands", resourceCulture);
            }
        }
        
        internal static string Height {
            get {
                return ResourceManager.GetString("Height", resourceCulture);
            }
        }
        
        internal static string Hi {
            get {
                return ResourceManager.GetString("Hi", resourceCulture);
            }
        }
        
        internal static string Hidden {
            get {
                return ResourceManager.GetString("Hidden", resourceCulture);
            }
        }
        
        internal static string Hidden_All {
            get {
                return ResourceManager.GetString("Hidden_All", resourceCulture);
            }
        }
        
        internal static string HKD {
            get {
                return ResourceManager.GetString("HKD", resourceCulture);
            }
        }
        
        internal static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        
        internal static string Honduras {
            get {
                return ResourceManager.GetString("Honduras", resourceCulture);
            }
        }
        
        internal static string HongKongInstituteofCertifiedPublicAccountants {
            get {
                return ResourceManager.GetString("HongKongInstituteofCertifiedPublicAccountants", resourceCulture);
            }
        }
        
        internal static string Hungary {
            get {
                return ResourceManager.GetString("Hungary", resourceCulture);
            }
        }
        
        internal static string Iceland {
            get {
                return ResourceManager.GetString("Iceland", resourceCulture);
            }
        }
        
        internal static string IfApplicable {
            get {
                return ResourceManager.GetString("IfApplicable", resourceCulture);
            }
        }
        
        internal static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }
        
        internal static string ImgAccountInput {
            get {
                return ResourceManager.GetString("ImgAccountInput", resourceCulture);
            }
        }
        
        internal static string ImgAllInOne {
            get {
                return ResourceManager.GetString("ImgAllInOne", resourceCulture);
            }
        }
        
        internal static string ImgCommission {
            get {
                return ResourceManager.GetString("ImgCommission", resourceCulture);
            }
        }
        
        internal static string ImgCreditLimit {
            get {
                return ResourceManager.GetString("ImgCreditLimit", resourceCulture);
            }
        }
        
        internal static string ImgCreditTerm {
            get {
                return ResourceManager.GetString("ImgCreditTerm", resourceCulture);
            }
        }
        
        internal static string ImgDeliveryNote {
            get {
                return ResourceManager.GetString("ImgDeliveryNote", resourceCulture);
            }
        }
        
        internal static string ImgExpenditures {
            get {
                return ResourceManager.GetString("ImgExpenditures", resourceCulture);
            }
        }
        
        internal static string ImgGL {
            get {
                return ResourceManager.GetString("ImgGL", resourceCulture);
            }
        }
        
        internal static string ImgInvCash {
            get {
                return ResourceManager.GetString("ImgInvCash", resourceCulture);
            }
        }
        
        internal static string ImgInvCustomer {
            get {
                return ResourceManager.GetString("ImgInvCustomer", resourceCulture);
            }
        }
        
        internal static string ImgLocation {
            get {
                return ResourceManager.GetString("ImgLocation", resourceCulture);
            }
        }
        
        internal static string ImgObject {
            get {
                return ResourceManager.GetString("ImgObject", resourceCulture);
            }
        }
        
        internal static string ImgPackingList {
            get {
                return ResourceManager.GetString("ImgPackingList", resourceCulture);
            }
        }
        
        internal static string ImgPayment {
            get {
                return ResourceManager.GetString("ImgPayment", resourceCulture);
            }
        }
        
        internal static string ImgPL {
            get {
                return ResourceManager.GetString("ImgPL", resourceCulture);
            }
        }
        
        internal static string ImgPurchaseCash {
            get {
                return ResourceManager.GetString("ImgPurchaseCash", resourceCulture);
            }
        }
        
        internal static string ImgPurchaseOrder {
            get {
                return ResourceManager.GetString("ImgPurchaseOrder", resourceCulture);
            }
        }
        
        internal static string ImgPurchaseSup {
            get {
                return ResourceManager.GetString("ImgPurchaseSup", resourceCulture);
            }
        }
        
        internal static string ImgQuotation {
            get {
                return ResourceManager.GetString("ImgQuotation", resourceCulture);
            }
        }
        
        internal static string ImgRecepits {
            get {
                return ResourceManager.GetString("ImgRecepits", resourceCulture);
            }
        }
        
        internal static string ImgSubjectList {
            get {
                return ResourceManager.GetString("ImgSubjectList", resourceCulture);
            }
        }
        
        internal static string ImgSummary {
            get {
                return ResourceManager.GetString("ImgSummary", resourceCulture);
            }
        }
        
        internal static string ImgUploadInvPic {
            get {
                return ResourceManager.GetString("ImgUploadInvPic", resourceCulture);
            }
        }
        
        internal static string In {
            get {
                return ResourceManager.GetString("In", resourceCulture);
            }
        }
        
        internal static string IndexLang {
            get {
                return ResourceManager.GetString("IndexLang", resourceCulture);
            }
        }
        
        internal static string IndexLanguage1 {
            get {
                return ResourceManager.GetString("IndexLanguage1", resourceCulture);
            }
        }
        
        internal static string IndexLanguage2 {
            get {
                return ResourceManager.GetString("IndexLanguage2", resourceCulture);
            }
        }
        
        internal static string IndexLanguage3 {
            get {
                return ResourceManager.GetString("IndexLanguage3", resourceCulture);
            }
        }
        
        internal static string IndexLanguageImg1 {
            get {
                return ResourceManager.GetString("IndexLanguageImg1", resourceCulture);
            }
        }
        
        internal static string IndexLanguageImg2 {
            get {
                return ResourceManager.GetString("IndexLanguageImg2", resourceCulture);
            }
        }
        
        internal static string IndexLanguageImg3 {
            get {
                return ResourceManager.GetString("IndexLanguageImg3", resourceCulture);
            }
        }
        
        internal static string IndexLanguage_1 {
            get {
                return ResourceManager.GetString("IndexLanguage_1", resourceCulture);
            }
        }
        
        internal static string IndexLanguage_2 {
            get {
                return ResourceManager.GetString("IndexLanguage_2", resourceCulture);
            }
        }
        
        internal static string IndexLanguage_3 {
            get {
                return ResourceManager.GetString("IndexLanguage_3", resourceCulture);
            }
        }
        
        internal static string India {
            get {
                return ResourceManager.GetString("India", resourceCulture);
            }
        }
        
        internal static string IndianaCPASociety {
            get {
                return ResourceManager.GetString("IndianaCPASociety", resourceCulture);
            }
        }
        
        internal static string Industry {
            get {
                return ResourceManager.GetString("Industry", resourceCulture);
            }
        }
        
        internal static string IndustryAccounting {
            get {
                return ResourceManager.GetString("IndustryAccounting", resourceCulture);
            }
        }
        
        internal static string IndustryAdminHR {
            get {
                return ResourceManager.GetString("IndustryAdminHR", resourceCulture);
            }
        }
        
        internal static string IndustryAdvertising {
            get {
                return ResourceManager.GetString("IndustryAdvertising", resourceCulture);
            }
        }
        
        internal static string IndustryAirlineTravelTourism {
            get {
                return ResourceManager.GetString("IndustryAirlineTravelTourism", resourceCulture);
            }
        }
        
        internal static string IndustryAuditingTaxation {
            get {
                return ResourceManager.GetString("IndustryAuditingTaxation", resourceCulture);
            }
        }
        
        internal static string IndustryBakery {
            get {
                return ResourceManager.GetString("IndustryBakery", resourceCulture);
            }
        }
        
        internal static string IndustryBankingFinanceSecurities {
            get {
                return ResourceManager.GetString("IndustryBankingFinanceSecurities", resourceCulture);
            }
        }
        
        internal static string IndustryBeautyCareHealth {
            get {
                return ResourceManager.GetString("IndustryBeautyCareHealth", resourceCulture);
            }
        }
        
        internal static string IndustryBuildingConstruction {
            get {
                return ResourceManager.GetString("IndustryBuildingConstruction", resourceCulture);
            }
        }
        
        internal static string IndustryCafeRestaurant {
            get {
                return ResourceManager.GetString("IndustryCafeRestaurant", resourceCulture);
            }
        }
        
        internal static string IndustryCateringService {
            get {
                return ResourceManager.GetString("IndustryCateringService", resourceCulture);
            }
        }
        
        internal static string IndustryCustomerService {
            get {
                return ResourceManager.GetString("IndustryCustomerService", resourceCulture);
            }
        }
        
        internal static string IndustryDesign {
            get {
                return ResourceManager.GetString("IndustryDesign", resourceCulture);
            }
        }
        
        internal static string IndustryEducation {
            get {
                return ResourceManager.GetString("IndustryEducation", resourceCulture);
            }
        }
        
        internal static string IndustryEngineering {
            get {
                return ResourceManager.GetString("IndustryEngineering", resourceCulture);
            }
        }
        
        internal static string IndustryGovernmentSectors {
            get {
                return ResourceManager.GetString("IndustryGovernmentSectors", resourceCulture);
            }
        }
        
        internal static string IndustryGrocery {
            get {
                return ResourceManager.GetString("IndustryGrocery", resourceCulture);
            }
        }
        
        internal static string IndustryHealthBeauty {
            get {
                return ResourceManager.GetString("IndustryHealthBeauty", resourceCulture);
            }
        }
        
        internal static string IndustryHospital {
            get {
                return ResourceManager.GetString("IndustryHospital", resourceCulture);
            }
        }
        
        internal static string IndustryHospitalityHotel {
            get {
                return ResourceManager.GetString("IndustryHospitalityHotel", resourceCulture);
            }
        }
        
        internal static string IndustryHR {
            get {
                return ResourceManager.GetString("IndustryHR", resourceCulture);
            }
        }
        
        internal static string IndustryInsurance {
            get {
                return ResourceManager.GetString("IndustryInsurance", resourceCulture);
            }
        }
        
        internal static string IndustryIT {
            get {
                return ResourceManager.GetString("IndustryIT", resourceCulture);
            }
        }
        
        internal static string IndustryJournalism {
            get {
                return ResourceManager.GetString("IndustryJournalism", resourceCulture);
            }
        }
        
        internal static string IndustryLegalService {
            get {
                return ResourceManager.GetString("IndustryLegalService", resourceCulture);
            }
        }
        
        internal static string IndustryLogisticsTransportationShipping {
            get {
                return ResourceManager.GetString("IndustryLogisticsTransportationShipping", resourceCulture);
            }
        }
        
        internal static string IndustryManagementService {
            get {
                return ResourceManager.GetString("IndustryManagementService", resourceCulture);
            }
        }
        
        internal static string IndustryManufacturing {
            get {
                return ResourceManager.GetString("IndustryManufacturing", resourceCulture);
            }
        }
        
        internal static string IndustryMarket {
            get {
                return ResourceManager.GetString("IndustryMarket", resourceCulture);
            }
        }
        
        internal static string IndustryMedia {
            get {
                return ResourceManager.GetString("IndustryMedia", resourceCulture);
            }
        }
        
        internal static string IndustryMedicalServices {
            get {
                return ResourceManager.GetString("IndustryMedicalServices", resourceCulture);
            }
        }
        
        internal static string IndustryMerchandisingPurchasing {
            get {
                return ResourceManager.GetString("IndustryMerchandisingPurchasing", resourceCulture);
            }
        }
        
        internal static string IndustryOthers {
            get {
                return ResourceManager.GetString("IndustryOthers", resourceCulture);
            }
        }
        
        internal static string IndustryProfessionalServices {
            get {
                return ResourceManager.GetString("IndustryProfessionalServices", resourceCulture);
            }
        }
        
        internal static string IndustryPropertyRealEstate {
            get {
                return ResourceManager.GetString("IndustryPropertyRealEstate", resourceCulture);
            }
        }
        
        internal static string IndustryPublicCivil {
            get {
                return ResourceManager.GetString("IndustryPublicCivil", resourceCulture);
            }
        }
        
        internal static string IndustryPublishingPrinting {
            get {
                return ResourceManager.GetString("IndustryPublishingPrinting", resourceCulture);
            }
        }
        
        internal static string IndustryQualityAssuranceControlTesting {
            get {
                return ResourceManager.GetString("IndustryQualityAssuranceControlTesting", resourceCulture);
            }
        }
        
        internal static string IndustryRD {
            get {
                return ResourceManager.GetString("IndustryRD", resourceCulture);
            }
        }
        
        internal static string IndustryRetail {
            get {
                return ResourceManager.GetString("IndustryRetail", resourceCulture);
            }
        }
        
        internal static string IndustrySales {
            get {
                return ResourceManager.GetString("IndustrySales", resourceCulture);
            }
        }
        
        internal static string IndustryTrading {
            get {
                return ResourceManager.GetString("IndustryTrading", resourceCulture);
            }
        }
        
        internal static string IndustryTransportation {
            get {
                return ResourceManager.GetString("IndustryTransportation", resourceCulture);
            }
        }
        
        internal static string IndustryWholesale {
            get {
                return ResourceManager.GetString("IndustryWholesale", resourceCulture);
            }
        }
        
        internal static string InformationSystemsAuditandControlAssociation {
            get {
                return ResourceManager.GetString("InformationSystemsAuditandControlAssociation", resourceCulture);
            }
        }
        
        internal static string InputZone {
            get {
                return ResourceManager.GetString("InputZone", resourceCulture);
            }
        }
        
        internal static string INR {
            get {
                return ResourceManager.GetString("INR", resourceCulture);
            }
        }
        
        internal static string InstituteofAccountingTechnicians {
            get {
                return ResourceManager.GetString("InstituteofAccountingTechnicians", resourceCulture);
            }
        }
        
        internal static string InstituteofCertifiedPublicAccountantsofSingapore {
            get {
                return ResourceManager.GetString("InstituteofCertifiedPublicAccountantsofSingapore", resourceCulture);
            }
        }
        
        internal static string InstituteofCharteredAccountantsInEnglandAndWales {
            get {
                return ResourceManager.GetString("InstituteofCharteredAccountantsInEnglandAndWales", resourceCulture);
            }
        }
    }
}
