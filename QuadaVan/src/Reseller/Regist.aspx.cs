/*
 * Web Forms page class for Regist whose Page_Load handler is empty.
 */
using System;

namespace QuadaVan.Reseller
{
    public class Regist : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
