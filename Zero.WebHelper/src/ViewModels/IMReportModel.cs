/*
 * Gathers the data for a report in one object. It holds a company name and title, a date range, a
 * currency string, four filter strings, the result rows as a list of IMRItem, and two DataTables.
 * The properties only store and return values or references, so they can be set in any order and
 * none of them depends on another.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Zero.WebHelper.ViewModels
{
    public class IMReportModel
    {
        private String _CompanyName;
        private String _Title;
        /// <summary>
        /// DateFrom and DateTo are independent, and nothing here checks that DateFrom is not after
        /// DateTo. Both read as DateTime.MinValue until set.
        /// </summary>
        private DateTime _DateFrom;
        private DateTime _DateTo;
        private String _Cur;
        /// <summary>
        /// invFrom, invTo, category and location are free strings that are never parsed or checked
        /// here. A null or empty value passes through unchanged.
        /// </summary>
        private String _invFrom;
        private String _invTo;
        private String _category;
        private String _location;
        /// <summary>
        /// The list and both DataTables are returned by reference. Changes made through data,
        /// dtLocation or dtCategory therefore affect the same objects the setter was given, and
        /// each stays null until assigned.
        /// </summary>
        private List<IMRItem> _data;
        private DataTable _dtLocation;
        private DataTable _dtCategory;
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
        public String Title
        {
            set
            {
                this._Title = value;
            }
            get
            {
                return this._Title;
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
        public String invFrom
        {
            set { this._invFrom = value; }
            get { return this._invFrom; }
        }
        public String invTo
        {
            set { this._invTo = value; }
            get { return this._invTo; }
        }
        public String category
        {
            set { this._category = value; }
            get { return this._category; }
        }
        public String location
        {
            set { this._location = value; }
            get { return this._location; }
        }
        public List<IMRItem> data
        {
            set { this._data = value; }
            get { return this._data; }
        }
        public DataTable dtLocation
        {
            set { this._dtLocation = value; }
            get { return this._dtLocation; }
        }
        public DataTable dtCategory
        {
            set { this._dtCategory = value; }
            get { return this._dtCategory; }
        }

    }
}
