using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// 银行对账的一行 (Bank reconciliation line: a bill entry or an added row, as TBankRAddRows holds it)
    /// </summary>
    public class BRCommonItem
    {
        public long fidab;              //帐套
        public long fidacct;            //银行/现金科目
        public string fbilltype;        //单据类型
        public string fname;            //单号或名称
        public DateTime datetime;       //日期
        public decimal amount;          //金额
        public string desc;             //摘要
        public string bigAcct;          //对方科目

        public BRCommonItem(long fidab, long fidacct, string fbilltype, string fname, DateTime datetime, decimal amount, string desc, string bigAcct)
        {
            this.fidab = fidab;
            this.fidacct = fidacct;
            this.fbilltype = fbilltype;
            this.fname = fname;
            this.datetime = datetime;
            this.amount = amount;
            this.desc = desc;
            this.bigAcct = bigAcct;
        }

        public long IDAB
        {
            get { return fidab; }
        }

        public long IDAcct
        {
            get { return fidacct; }
        }

        public string BillType
        {
            get { return fbilltype; }
        }

        public string Name
        {
            get { return fname; }
        }

        public DateTime Date
        {
            get { return datetime; }
        }

        public decimal Amount
        {
            get { return amount; }
        }

        public string Desc
        {
            get { return desc; }
        }

        public string BigAcct
        {
            get { return bigAcct; }
        }
    }
}
