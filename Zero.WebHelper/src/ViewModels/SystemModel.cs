/*
 * Holds three plain data classes with no logic. The two print models have the same members, except
 * that their bill property is a Bill in one and an Order in the other.
 */
using Zero.Core.Model;

namespace Zero.WebHelper.ViewModels
{
    public class SystemModel
    {
        /// <summary>
        /// Three separate ints that are not checked as a valid date and default to zero.
        /// </summary>
        public int Month { get; set; }
        public int Day { get; set; }
        public int Year { get; set; }

        public AccountBook company { get; set; }

        public string ImagesServer { get; set; }
    }

    public class BillPrintModel
    {
        public string Title { get; set; }

        public Bill bill { get; set; }
        public BusinessEntity BE { get; set; }
        public AccountBook book { get; set; }

        public string PrintType { get; set; }
        public string ImgURL { get; set; }
    }

    public class OrderPrintModel
    {
        public string Title { get; set; }

        public Order bill { get; set; }
        public BusinessEntity BE { get; set; }
        public AccountBook book { get; set; }

        public string PrintType { get; set; }
        public string ImgURL { get; set; }
    }
}
