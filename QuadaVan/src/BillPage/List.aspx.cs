using System;
using System.Web.UI.WebControls;
using Zero.WebHelper;

namespace QuadaVan.BillPage
{
    // 单据列表 (type 同 RecurringList: Sal, Pur, SalGen, PurGen, Exp, ExpGen, Vou, Rec, Pay, PayExp, So, Po): 其模型取自 RecurringList, 表格取自 GetBillList
    public partial class List : RecurringList
    {
        protected void Page_PreRender(object sender, EventArgs e)
        {
            Model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetBillList.ashx";
            ((Label)Page.Master.FindControl("lbTitle")).Text = Model.ListName;
        }
    }
}
