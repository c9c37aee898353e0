/*
 * Carries one inventory row keyed by location, category and item, with price, quantity and amount
 * for in, out and difference, all as public fields.
 */
namespace Zero.WebHelper.ViewModels
{
    public class IMRItem
    {

        /// <summary>
        /// 仓库
        /// </summary>
        public string location;
        /// <summary>
        /// 类别
        /// </summary>
        public string category;
        /// <summary>
        /// 产品
        /// </summary>
        public string itemCode;

        public string itemDesc;

        public string itemUnit;

        public decimal inPrice;
        public decimal inQt;

        public decimal inAmount;
        public decimal outPrice;
        public decimal outQt;
        public decimal outAmount;


        /// <summary>
        /// Nothing here computes the difference fields from the in and out values.
        /// </summary>
        public decimal difPrice;

        public decimal difQt;
        public decimal difAmout;
    }
}
