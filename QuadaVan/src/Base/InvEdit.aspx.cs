using System;
using System.Linq;
using Unity;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Base
{
    /// <summary>
    /// 物料编辑 (ID); 新物料取 SetInventorySession 存下的默认类别与仓库
    /// </summary>
    public class InvEdit : BasePage
    {
        protected TInventory Model;

        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            commonInformation.CheckAccess("Inventory", "All");
            long IDAB = commonInformation.GetSessionIDAB();
            long ID = RequestHelper.GetLong("ID", 0);
            Model = new Entities().TInventory.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDInv == ID);
            if (Model == null)
            {
                Model = new TInventory();
                Model.FIDCategory = Convert.ToInt64(Session["CategoryDefault"] ?? 0L);
                Model.FIDLocation = Convert.ToInt64(Session["LocationDefault"] ?? 0L);
            }
        }
    }
}
