/*
 * Web page whose load handler is empty and does no work.
 */
using System;
using Zero.WebHelper;

namespace QuadaVan.Main
{
    public partial class cpa_alliance : BaseWebPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
