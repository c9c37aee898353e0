/*
 * Plain data for a tax rate, holding a decimal rate, location strings, a province list that is
 * null until set, and descriptive text.
 */
using System.Collections.Generic;

namespace Zero.WebHelper.ViewModels
{
    public class TaxRateModel
    {
        public decimal Rate { get; set; }
        public string Country { get; set; }
        public string Province { get; set; }
        public List<Core.Model.Province> ProvinceList { get; set; }
        public string GSTName { get; set; }
        public string Desc { get; set; }
        public string URL { get; set; }
    }
}
