/*
 * Builds the model for an inventory list page: after an access check, it loads the categories and
 * locations whose FIDAB matches the session's IDAB and packs each set into an "id:name" string
 * separated by semicolons, or leaves an empty string when none match.
 */
using System;
using System.Linq;
using System.Text;
using Unity;
using Resources;
using Zero.Core.Model;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan
{
    namespace Base
    {
        public partial class InvList : BasePage
        {
            /// <summary>
            /// Assigned only once Page_Load has finished building both strings.
            /// </summary>
            protected InventoryListModel Model;

            protected void Page_Load(object sender, EventArgs e)
            {
                var model = new InventoryListModel();
                var commonInformation = Helper.getContainer().Resolve<CommonInformation>();
                commonInformation.CheckAccess("Inventory", "All");
                var db = new Entities();
                model.Categories = "";
                var buffer = new StringBuilder();
                var IDAB = commonInformation.GetSessionIDAB();
                var cate = db.TCategory.Where(c => c.FIDAB == IDAB);
                // Without this check, an empty buffer would make Length - 1 equal -1 and ToString
                // would throw.
                if (cate.Count() > 0)
                {
                    foreach (var item in cate)
                    {
                        buffer.AppendFormat("{0}:{1};", item.FIDCategory, item.FName);
                    }
                    // Drops the trailing semicolon, so categories 3 "Tools" and 5 "Parts" give
                    // "3:Tools;5:Parts".
                    model.Categories = buffer.ToString(0, buffer.Length - 1);
                }
                model.Locations = "";
                // A fresh buffer keeps category entries out of the location string.
                buffer = new StringBuilder();
               
                var location = db.TLocation.Where(c => c.FIDAB == IDAB);
                if (location.Count() > 0)
                {
                    foreach (var item in location)
                    {
                        buffer.AppendFormat("{0}:{1};", item.FIDLocation, item.FName);
                    }
                    model.Locations = buffer.ToString(0, buffer.Length - 1);
                }
                Model = model;
            }
        }
    }
}
