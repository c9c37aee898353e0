/*
 * Property bag with no logic that groups a GLEntry list with Cur, a date range, an account range
 * and a company name.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Zero.Core.Model;

namespace Zero.WebHelper.ViewModels
{
    public class GLReportModel
    {
        public string Cur { get; set; }
        /// <summary>
        /// Stays null until a caller assigns it, since nothing here creates the list.
        /// </summary>
        public List<GLEntry> list { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string AcctFrom { get; set; }
        public string AcctTo { get; set; }
        public string CompanyName { get; set; }
    }
}
