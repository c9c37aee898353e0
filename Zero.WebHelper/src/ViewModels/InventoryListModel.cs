/*
 * Carries categories and locations as two plain strings for an inventory list view. The properties
 * only wrap their backing fields, with no validation, so either value may be null.
 */
using System.Data.Entity.Core.Objects;
using System.Data.Entity;
using System.Web;

using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using Zero.DatabaseProvider;
using Zero.Core;

namespace Zero.WebHelper.ViewModels
{
    public class InventoryListModel
    {
        private string _categories;
        private string _locations;

        public string Categories { get { return _categories; } set { _categories = value; } }

        public string Locations { get { return _locations; } set { _locations = value; } }

    }
}
