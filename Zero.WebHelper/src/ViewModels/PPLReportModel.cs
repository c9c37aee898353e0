/*
 * Holds a report built from eight sections, each kept twice: as a Decimal total in the s-prefixed
 * fields and as a List<PPLItem> of the documents behind it. Alongside these sit a company name, an
 * Int64 project id, a date range, a currency string and a DataTable. PPLItem describes one
 * document with its bill type, id and number, a date kept as text, an amount, and a second amount
 * with a code and rate. Totals and lists are set independently and no total is recomputed from its
 * list, so whoever fills the model must keep them in step.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Zero.WebHelper.ViewModels
{
    public class PPLReportModel
    {
        private String _CompanyName;
        private Int64 _projectID;
        private DateTime _DateFrom;
        private DateTime _DateTo;
        private String _Cur;
        /// <summary>
        /// Each section total defaults to 0 and is never summed from its matching list. For
        /// example, a revenue list holding amounts 100 and 50 still leaves sRevenue at 0 until
        /// sRevenue is assigned 150.
        /// </summary>
        private Decimal _sRevenue;
        private Decimal _sSalesReturn;
        private Decimal _sOtherIncome;
        private Decimal _sCOGS;
        private Decimal _sPurchasesReturn;
        private Decimal _sExpenses;
        private Decimal _sProvisionForBadDebt;
        private Decimal _sOtherExpenses;
        /// <summary>
        /// Section lists stay null until assigned, so a view iterating revenue or any other list
        /// must handle null as well as an empty list.
        /// </summary>
        private List<PPLItem> _revenue;
        private List<PPLItem> _salesReturn;
        private List<PPLItem> _otherIncome;
        private List<PPLItem> _COGS;
        private List<PPLItem> _purchasesReturn;
        private List<PPLItem> _expenses;
        private List<PPLItem> _provisionForBadDebt;
        private List<PPLItem> _otherExpenses;
        /// <summary>
        /// taProject holds a DataTable reference alongside projectID. Nothing here links the stored
        /// id to any row of that table.
        /// </summary>
        private DataTable _taProject;
        public String CompanyName
        {
            set
            {
                this._CompanyName = value;
            }
            get
            {
                return this._CompanyName;
            }
        }
        public Int64 projectID
        {
            set
            {
                this._projectID = value;
            }
            get
            {
                return this._projectID;
            }
        }
        public DateTime DateFrom
        {
            set
            {
                this._DateFrom = value;
            }
            get
            {
                return this._DateFrom;
            }
        }
        public DateTime DateTo
        {
            set
            {
                this._DateTo = value;
            }
            get
            {
                return this._DateTo;
            }
        }
        public String Cur
        {
            set
            {
                this._Cur = value;
            }
            get
            {
                return this._Cur;
            }
        }
        public Decimal sRevenue
        {
            set { this._sRevenue = value; }
            get { return this._sRevenue; }
        }
        public Decimal sSalesReturn
        {
            set { this._sSalesReturn = value; }
            get { return this._sSalesReturn; }
        }
        public Decimal sOtherIncome
        {
            set { this._sOtherIncome = value; }
            get { return this._sOtherIncome; }
        }
        public Decimal sCOGS
        {
            set { this._sCOGS = value; }
            get { return this._sCOGS; }
        }
        public Decimal sPurchasesReturn
        {
            set { this._sPurchasesReturn = value; }
            get { return this._sPurchasesReturn; }
        }
        public Decimal sExpenses
        {
            set { this._sExpenses = value; }
            get { return this._sExpenses; }
        }
        public Decimal sProvisionForBadDebt
        {
            set { this._sProvisionForBadDebt = value; }
            get { return this._sProvisionForBadDebt; }
        }
        public Decimal sOtherExpenses
        {
            set { this._sOtherExpenses = value; }
            get { return this._sOtherExpenses; }
        }
        public List<PPLItem> revenue
        {
            set { this._revenue = value; }
            get { return this._revenue; }
        }
        public List<PPLItem> salesReturn
        {
            set { this._salesReturn = value; }
            get { return this._salesReturn; }
        }
        public List<PPLItem> otherIncome
        {
            set { this._otherIncome = value; }
            get { return this._otherIncome; }
        }
        public List<PPLItem> COGS
        {
            set { this._COGS = value; }
            get { return this._COGS; }
        }
        public List<PPLItem> purchasesReturn
        {
            set { this._purchasesReturn = value; }
            get { return this._purchasesReturn; }
        }
        public List<PPLItem> expenses
        {
            set { this._expenses = value; }
            get { return this._expenses; }
        }
        public List<PPLItem> provisionForBadDebt
        {
            set { this._provisionForBadDebt = value; }
            get { return this._provisionForBadDebt; }
        }
        public List<PPLItem> otherExpenses
        {
            set { this._otherExpenses = value; }
            get { return this._otherExpenses; }
        }
        /// <summary>
        /// taProject declares get before set and omits this., unlike the other properties, but it
        /// behaves the same way.
        /// </summary>
        public DataTable taProject
        {

            get { return _taProject; }
            set { _taProject = value; }
        }
    }
    /// <summary>
    /// PPLItem is a plain record for one document line. It keeps no reference back to the list that
    /// holds it, so the same instance can sit in more than one section list.
    /// </summary>
    public class PPLItem
    {
        private String _billType;
        private Int64 _billID;
        private String _billNo;
        /// <summary>
        /// date is a String, not a DateTime, so its format is whatever the filler wrote. It is
        /// never parsed or compared here.
        /// </summary>
        private String _date;
        private Decimal _amount;
        /// <summary>
        /// foreAmount, foreCode and foreRate are stored exactly as given, and foreAmount is not
        /// computed from amount and foreRate. With amount 100 and foreRate 0.5, foreAmount stays at
        /// whatever was set, or 0 by default.
        /// </summary>
        private Decimal _foreAmount;
        private String _foreCode;
        private Decimal _foreRate;
        public String billType
        {
            set { this._billType = value; }
            get { return this._billType; }
        }
        public Int64 billID
        {
            set { this._billID = value; }
            get { return this._billID; }
        }
        public String billNo
        {
            set { this._billNo = value; }
            get { return this._billNo; }
        }
        public String date
        {
            set { this._date = value; }
            get { return this._date; }
        }
        public Decimal amount
        {
            set { this._amount = value; }
            get { return this._amount; }
        }
        public Decimal foreAmount
        {
            set { this._foreAmount = value; }
            get { return this._foreAmount; }
        }
        public String foreCode
        {
            set { this._foreCode = value; }
            get { return this._foreCode; }
        }
        public Decimal foreRate
        {
            set { this._foreRate = value; }
            get { return this._foreRate; }
        }
    }
}
