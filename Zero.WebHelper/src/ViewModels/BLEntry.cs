/*
 * Holds one row of data as eight independent fields, six strings and two decimal amounts. Each
 * field is exposed through a plain get/set property with no validation or computed value. Nothing
 * ties the fields together, so a caller fills what the row needs and reads the rest back as
 * defaults.
 */
using System;
using System.Web;

namespace Zero.WebHelper.ViewModels
{
    public class BLEntry
    {
        private String _Title;
        /// <summary>
        /// CurAmount1 and CurAmount2 are separate decimals, and neither is derived from the other.
        /// An unset one reads back as 0 rather than null, so a view cannot tell an empty amount
        /// from a zero one.
        /// </summary>
        private Decimal _CurAmount1;
        private Decimal _CurAmount2;
        /// <summary>
        /// RowType, like the other string fields here, is null until assigned, so code that
        /// compares or formats it must allow for null.
        /// </summary>
        private String _RowType;
        private String _AccountNO;
        private String _ImgFace;
        private String _UrlFlag;
        private String _Nature;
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
        public Decimal CurAmount1
        {
            set
            {
                _CurAmount1 = value;
            }
            get
            {
                return _CurAmount1;
            }
        }
        public Decimal CurAmount2
        {
            set
            {
                _CurAmount2 = value;
            }
            get
            {
                return _CurAmount2;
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
        public String AccountNO
        {
            set
            {
                _AccountNO = value;
            }
            get
            {
                return _AccountNO;
            }
        }
        public String ImgFace
        {
            set
            {
                _ImgFace = value;
            }
            get
            {
                return _ImgFace;
            }
        }
        public String UrlFlag
        {
            set
            {
                _UrlFlag = value;
            }
            get
            {
                return _UrlFlag;
            }
        }
        public String Nature
        {
            set
            {
                _Nature = value;
            }
            get
            {
                return _Nature;
            }
        }
    }
}
