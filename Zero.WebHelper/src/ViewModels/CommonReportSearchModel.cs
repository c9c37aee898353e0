/*
 * Carries the settings for a report search form. These are a title, a URL and name pair, a search
 * URL, business type and cost rule strings, and a list of currency choices alongside a single
 * selected currency string. All members are plain get/set properties around private fields, so the
 * model does no lookups or checks itself.
 */
using System;
using System.Collections.Generic;
using Zero.Core.Model;

namespace Zero.WebHelper.ViewModels
{
    public class CommonReportSearchModel
    {
        private String _Title;
        private String _BEUrl;
        private String _BEName;
        private String _SearchUrl;
        private String _BusinessType;
        private String _CostRule;
        /// <summary>
        /// The getter returns the same List&lt;Currency&gt; instance the setter received, not a
        /// copy, so adding or removing items through Currencies changes that shared list. It stays
        /// null until assigned.
        /// </summary>
        private List<Currency> _Currencies;
        /// <summary>
        /// Currency is a separate string and is not checked against Currencies. It may hold a value
        /// absent from that list, or be set while the list is still null.
        /// </summary>
        private String _Currency;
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
        public String BEUrl
        {
            set
            {
                _BEUrl = value;
            }
            get
            {
                return _BEUrl;
            }
        }
        public String BEName
        {
            set
            {
                _BEName = value;
            }
            get
            {
                return _BEName;
            }
        }
        public String SearchUrl
        {
            set
            {
                _SearchUrl = value;
            }
            get
            {
                return _SearchUrl;
            }
        }
        public String BusinessType
        {
            set
            {
                _BusinessType = value;
            }
            get
            {
                return _BusinessType;
            }
        }
        public String CostRule
        {
            set
            {
                _CostRule = value;
            }
            get
            {
                return _CostRule;
            }
        }
        public List<Currency> Currencies
        {
            set
            {
                _Currencies = value;
            }
            get
            {
                return _Currencies;
            }
        }
        public String Currency
        {
            set
            {
                _Currency = value;
            }
            get
            {
                return _Currency;
            }
        }
    }
}
