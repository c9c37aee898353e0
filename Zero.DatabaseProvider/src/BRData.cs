/*
 * Holds a titled list of BRCommonItem entries plus the bfAmount and cfAmount decimals; CreateItem
 * builds each entry from its arguments and appends it.
 */
using System;
using System.Collections.Generic;

namespace Zero.DatabaseProvider
{
    public class BRData
    {
        public String title;

        public List<BRCommonItem> commonItem = new List<BRCommonItem>();
        public List<BRCommonItem> CommonItem
        {
            get
            {
                return commonItem;
            }
            set 
            {

                // A null assignment is ignored, so commonItem stays non-null through this setter
                // and CreateItem can add to it.
                if (value != null)
                    commonItem = value;
            }
        }

        public decimal bfAmount;
        public decimal cfAmount;



        public void CreateItem(long fidab, long fidacct, string fbilltype, string fname, DateTime datetime, decimal amount, string desc, string bigAcct)
        {
            BRCommonItem gitem = new BRCommonItem(fidab, fidacct, fbilltype, fname, datetime, amount, desc,bigAcct);
            commonItem.Add(gitem);
        }


    }

   
}
