/*
 * Describes one line in a listing. It pairs a date, a description and a decimal amount with a row
 * type, two Int16 values, a number string, and a bill reference made of a type string and an Int64
 * id. Every member is a get/set property over a private field with no logic, so rules about which
 * fields go together are kept by the code that fills it.
 */
using System;
using System.Web;

namespace Zero.WebHelper.ViewModels
{
    public class GLEntry
    {

        private String _Title;
        /// <summary>
        /// An unassigned Date reads back as DateTime.MinValue, not null, because DateTime is a
        /// value type.
        /// </summary>
        private DateTime _Date;
        private String _Desc;
        private Decimal _Amount;
        private String _RowType;
        /// <summary>
        /// DC and AccountDC are stored as Int16 with no range check, so any value from -32768 to
        /// 32767 is accepted as set.
        /// </summary>
        private Int16 _DC;
        private Int16 _AccountDC;
        private String _NO;
        /// <summary>
        /// BillType and BillID are stored apart and nothing here keeps the pair consistent. BillID
        /// reads as 0 when unset, even if BillType has a value.
        /// </summary>
        private String _BillType;
        private Int64 _BillID;

        public String Title
        {
            set
            {
                _Title = value;
            }
            get
            {
                return _Title;
            }
        }
        public DateTime Date
        {
            set
            {
                _Date = value;
            }
            get
            {
                return _Date;
            }
        }
        public String Desc
        {
            set
            {
                _Desc = value;
            }
            get
            {
                return _Desc;
            }
        }
        public Decimal Amount
        {
            set
            {
                _Amount = value;
            }
            get
            {
                return _Amount;
            }
        }
        public String RowType
        {
            set
            {
                _RowType = value;
            }
            get
            {
                return _RowType;
            }
        }
        public Int16 DC
        {
            set
            {
                _DC = value;
            }
            get
            {
                return _DC;
            }
        }
        public Int16 AccountDC
        {
            set
            {
                _AccountDC = value;
            }
            get
            {
                return _AccountDC;
            }
        }
        public String NO
        {
            set
            {
                _NO = value;
            }
            get
            {
                return _NO;
            }
        }
        public String BillType
        {
            set
            {
                _BillType = value;
            }
            get
            {
                return _BillType;
            }
        }
        public Int64 BillID
        {
            set
            {
                _BillID = value;
            }
            get
            {
                return _BillID;
            }
        }
    }
}
