/*
 * Holds a report's header, made up of a company name, a date range, a currency string and an acct
 * string. It also holds eleven separate lists of Zero.Core.Model.Voucher, the last of them named
 * allInOne. Every property is a bare get/set over a private field, so the model neither sorts
 * vouchers into the lists nor checks them against the date range or account. The caller decides
 * what goes into each list.
 */
using System;
using System.Collections.Generic;
using System.Web;
namespace Zero.WebHelper.ViewModels
{
    public class TSReportModel
    {
        private String _CompanyName;
        private DateTime _DateFrom;
        private DateTime _DateTo;
        private String _Cur;
        /// <summary>
        /// acct is a plain string and is not matched against the vouchers in acctIn or any other
        /// list.
        /// </summary>
        private String _acct;
        /// <summary>
        /// Each list is returned as the same reference that was set, not a copy, and starts as
        /// null. One Voucher object may appear in several lists, because nothing here keeps them
        /// apart.
        /// </summary>
        private List<Zero.Core.Model.Voucher> _acctIn;
        private List<Zero.Core.Model.Voucher> _invoCust;
        private List<Zero.Core.Model.Voucher> _receCust;
        private List<Zero.Core.Model.Voucher> _invoCash;
        private List<Zero.Core.Model.Voucher> _purSupp;
        private List<Zero.Core.Model.Voucher> _paySupp;
        private List<Zero.Core.Model.Voucher> _purCash;
        private List<Zero.Core.Model.Voucher> _expVen;
        private List<Zero.Core.Model.Voucher> _payVen;
        private List<Zero.Core.Model.Voucher> _expCash;
        /// <summary>
        /// allInOne is an independent list and is not built from the other ten. It reflects them
        /// only if the caller fills it that way, so an empty allInOne says nothing about whether
        /// the other lists are empty.
        /// </summary>
        private List<Zero.Core.Model.Voucher> _allInOne;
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
        public String acct
        {
            set { this._acct = value; }
            get { return this._acct; }
        }
        public List<Zero.Core.Model.Voucher> acctIn
        {
            set { this._acctIn = value; }
            get { return this._acctIn; }
        }
        public List<Zero.Core.Model.Voucher> invoCust
        {
            set { this._invoCust = value; }
            get { return this._invoCust; }
        }
        public List<Zero.Core.Model.Voucher> receCust
        {
            set { this._receCust = value; }
            get { return this._receCust; }
        }
        public List<Zero.Core.Model.Voucher> invoCash
        {
            set { this._invoCash = value; }
            get { return this._invoCash; }
        }
        public List<Zero.Core.Model.Voucher> purSupp
        {
            set { this._purSupp = value; }
            get { return this._purSupp; }
        }
        public List<Zero.Core.Model.Voucher> paySupp
        {
            set { this._paySupp = value; }
            get { return this._paySupp; }
        }
        public List<Zero.Core.Model.Voucher> purCash
        {
            set { this._purCash = value; }
            get { return this._purCash; }
        }
        public List<Zero.Core.Model.Voucher> expVen
        {
            set { this._expVen = value; }
            get { return this._expVen; }
        }
        public List<Zero.Core.Model.Voucher> payVen
        {
            set { this._payVen = value; }
            get { return this._payVen; }
        }
        public List<Zero.Core.Model.Voucher> expCash
        {
            set { this._expCash = value; }
            get { return this._expCash; }
        }
        public List<Zero.Core.Model.Voucher> allInOne
        {
            set { this._allInOne = value; }
            get { return this._allInOne; }
        }


    }
}
