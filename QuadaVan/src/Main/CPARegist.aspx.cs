/*
 * Plain Web Forms page whose load handler does no work.
 */
using System;

namespace QuadaVan.Main
{
    public partial class CPARegist : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
