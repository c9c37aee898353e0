/*
 * Page class that holds common-information and currency service fields and defines no handlers or
 * other members.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Unity;
using Zero.WebHelper;
using Zero.Core.Services;
namespace QuadaVan.Main
{
    public partial class FacebookRed : Page
    {
        private ICommonInformation commonInformation;
        private ICurrencyService currencyService;
        
    }
}
