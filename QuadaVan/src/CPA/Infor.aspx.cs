/*
 * Page with an empty load handler, so it runs only what CPABasePage provides.
 */
using System;

using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;

namespace QuadaVan.CPA
{
    public partial class Infor : CPABasePage
    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
