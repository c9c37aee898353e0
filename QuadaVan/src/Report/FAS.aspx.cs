/*
 * Builds a fixed-asset depreciation schedule for the session's account book. Page_Load reads the
 * date range and row range from the request, derives one column per month and the fiscal year ends
 * inside the range, then computes each selected asset's depreciation per column by straight-line
 * or declining-balance rules. Results are held in protected fields (aDateShow, aYearEnd with
 * tempEndYear, mainData, sumOfMainData, companyName, Cur) for the markup to render. In
 * declining-balance months where the rate can change partway through, the amount is summed day by
 * day with the five-argument TotalReduDepre.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Unity;
using Zero.WebHelper;
using Zero.Core.Services;
using System.Collections;
using Zero.DatabaseProvider;
using System.Data;

namespace QuadaVan.Report
{
    public class FAS : BasePage
    {
        protected HtmlForm form1;
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected SQLGetData sg;
        protected DataTable dtFixedAssets;
        /// <summary>
        /// Column end dates, one per calendar month in the range: each is a month end except the
        /// last, which is dateTo itself.
        /// </summary>
        protected DateTime[] aDateShow;
        /// <summary>
        /// Fiscal year-end dates that fall within the range; only the first tempEndYear entries are
        /// filled.
        /// </summary>
        protected DateTime[] aYearEnd;
        /// <summary>
        /// One double[] per selected asset row, in row order, each aligned index by index with
        /// aDateShow.
        /// </summary>
        protected ArrayList mainData;
        /// <summary>
        /// Per-column totals over all selected rows.
        /// </summary>
        protected double[] sumOfMainData;

        protected long IDAB = 0l;
        protected string companyName = "";
        protected string Cur = "";
        protected DateTime dateFrom = DateTime.Now;
        protected DateTime dateTo = DateTime.Now;
        /// <summary>
        /// Zero-based row positions into dtFixedAssets; after loading, itemTo is exclusive.
        /// </summary>
        protected int itemFrom = 0;
        protected int itemTo = 0;
        protected int tempEndYear = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            ISystemProfileService systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            // Maximum span in years: dateTo is clamped to dateFrom plus this, and aYearEnd gets
            // one more slot than this value.
            int year_end = 2;
            IDAB = commonInformation.GetSessionIDAB();
            // With no account book in session, a fixed name and currency are used instead of the
            // service lookups.
            if (IDAB == 0l)
            {
                companyName = "testing company";
                Cur = "HKD";
            }
            else
            {
                companyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
                Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            }

            DateTime FirstDate = new DateTime(systemProfileService.GetStartYear(IDAB), systemProfileService.GetStartMonth(IDAB), systemProfileService.GetStartDay(IDAB));
            // Only the month and day of this date are used below, to place a fiscal year end in
            // each calendar year.
            DateTime EndDate = FirstDate.AddDays(-1);//會計年度結束日期

            dateFrom = RequestHelper.GetDateTime("DateFrom", DateTime.Now);
            dateTo = RequestHelper.GetDateTime("DateTo", DateTime.Now.AddMonths(1));
            itemFrom = RequestHelper.GetInt("ItemFrom", 0);
            itemTo = RequestHelper.GetInt("ItemTo", 0);
            if (itemFrom > itemTo)
            {
                int temp = itemFrom;
                itemFrom = itemTo;
                itemTo = temp;
            }
            // Makes ItemTo inclusive: ItemFrom=2 and ItemTo=5 select row indices 2 to 5, and with
            // both parameters absent only row 0 is selected.
            itemTo++;
            if (dateFrom > dateTo)
            {
                DateTime tempDate = dateFrom;
                dateFrom = dateTo;
                dateTo = tempDate;
            }
            // Caps the range at year_end years: from 2023-03-15, any dateTo after 2025-03-15
            // becomes 2025-03-15.
            DateTime tempTIme = dateFrom.AddYears(year_end);
            if (dateTo > tempTIme)
            {
                dateTo = tempTIme;
            }

            sg = new SQLGetData();//初始化一个SQLGetData
            dtFixedAssets = sg.FixedAssets(IDAB);//获得固定资产

            DateTime dateYearBef = new DateTime(dateFrom.Year, dateFrom.Month, DateTime.DaysInMonth(dateFrom.Year, dateFrom.Month));
            // Counts the calendar months the range touches: from 2023-03-15 to 2023-05-10, dY=-1,
            // dM=5+12-3=14 and dYM=-12+14+1=3 (March, April, May); a range inside one month gives
            // 1.
            int dY = dateTo.Year - dateFrom.Year - 1;
            int dM = dateTo.Month + (12 - dateFrom.Month);
            int dYM = dY * 12 + dM + 1;
            aDateShow = new DateTime[dYM];  //all months end date
            // The first column ends at the end of dateFrom's month, or at dateTo when there is
            // only one column, so the example above yields 2023-03-31, 2023-04-30 and 2023-05-10.
            aDateShow[0] = dYM == 1 ? dateTo : dateYearBef;
            for (int i = 1; i < dYM; i++)
            {
                if (i == dYM - 1)
                {
                    aDateShow[i] = dateTo;
                }
                else
                {
                    DateTime t = aDateShow[i - 1].AddDays(1);
                    int d = DateTime.DaysInMonth(t.Year, t.Month);
                    aDateShow[i] = new DateTime(t.Year, t.Month, d);
                }
            }
            aYearEnd = new DateTime[year_end + 1];
            // Number of 12-month blocks, rounded up (dYM=3 gives 1); the loop tries the calendar
            // years dateFrom.Year through dateFrom.Year+dY.
            dY = dYM % 12 > 0 ? (dYM / 12 + 1) : (dYM / 12);
            tempEndYear = 0;
            for (int i = 0; i < dY + 1; i++) //all year end date
            {
                // Clamps the year-end day to the month length, so a 29 February year end becomes
                // 28 February in a non-leap year; only dates within dateFrom to dateTo are kept.
                DateTime dt = new DateTime((dateFrom.Year + i), EndDate.Month, Math.Min(EndDate.Day, DateTime.DaysInMonth(dateFrom.Year + i, EndDate.Month)));
                if (dt >= dateFrom && dt <= dateTo)
                {
                    aYearEnd[tempEndYear] = dt;
                    tempEndYear++;                    
                }

            }

            mainData = new ArrayList();
            sumOfMainData = new double[dYM];
            // An ItemFrom equal to the row count is reset to 0, so the selection starts at the
            // first row.
            if (itemFrom == dtFixedAssets.Rows.Count)
            {
                itemFrom = 0;
            }
            // Rows are selected by their position in the table, not by any asset code.
            for (int i = 0; i < dtFixedAssets.Rows.Count; i++)
            {
                if (i >= itemFrom && i < itemTo)
                {
                    #region

                    double[] arrdepre = new double[dYM];
                    #region //先求开始时的折旧费
                    string[] lastdate = dtFixedAssets.Rows[i]["facquiredate"].ToString().Split(' ');
                    // Acquisition date, parsed from the part of facquiredate before the first
                    // space; depreciation is counted from this day.
                    DateTime dateEnd = commonInformation.GetDateByString(lastdate[0]);
                    #endregion

                    #region//某一类证券（单类,如计算机设备,房产,桌椅）的折旧费

                    // The rate is converted to a fraction, and a zero rate on the row falls back
                    // to the rate for the row's nature code.
                    double dpr = Convert.ToDouble(dtFixedAssets.Rows[i]["frate"]) / 100;

                    if (dpr == 0)//折旧率
                    {
                        dpr = sg.GetDpreRate(IDAB, dtFixedAssets.Rows[i]["fnaturecode"].ToString()) / 100;
                    }

                    double price = Convert.ToDouble(dtFixedAssets.Rows[i]["facquirecost"]);//证券原价

                    int dpm = sg.GetDpreMethod(IDAB, dtFixedAssets.Rows[i]["fnaturecode"].ToString());//折旧方法

                    // Method 1 takes the straight-line branch; every other value takes the
                    // declining-balance branch.
                    if (dpm == 1) //平均年限法  
                    {
                        Double eachprice = price * dpr;//每年折旧费
                        Double eachdaypirce = eachprice / 365;//没天折旧费
                        // The daily charge is the annual charge divided by 365 or 366, by the
                        // column's year; cost 12000 at 10% gives 1200/365 ≈ 3.29 a day in 2023.
                        for (int k = 0; k < aDateShow.Length; k++)
                        {
                            if (DateTime.IsLeapYear(aDateShow[k].Year))
                            {
                                eachdaypirce = eachprice / 366;
                            }
                            else
                            {
                                eachdaypirce = eachprice / 365;
                            }
                            // Columns ending before acquisition get 0. In the acquisition month,
                            // days are counted from the acquisition day through the column end
                            // (acquired on the 13th of a 30-day month gives 18 days), except that
                            // in the first column counting starts at dateFrom's day when dateFrom
                            // falls on or after the acquisition day.
                            if (dateEnd > aDateShow[k])
                            {
                                arrdepre[k] = 0;
                            }
                            else if (dateEnd.Year == aDateShow[k].Year && dateEnd.Month == aDateShow[k].Month)
                            {
                                if (k > 0 || dateFrom.Day < dateEnd.Day)
                                {
                                     arrdepre[k] = ((aDateShow[k].Day - dateEnd.Day + 1) * eachdaypirce); //30-13+1
                                }
                                else
                                {
                                    arrdepre[k] = ((aDateShow[k].Day - dateFrom.Day + 1) * eachdaypirce); //30-13+1
                                }
                            }
                            else
                            {
                                // Later months charge every day up to the column's end day, so the
                                // last column stops at dateTo's day; the first column starts at
                                // dateFrom's day when dateFrom is after acquisition.
                                if (k == 0 && dateFrom.CompareTo(dateEnd) > 0)
                                {
                                    arrdepre[k] = ((aDateShow[k].Day - dateFrom.Day + 1) * eachdaypirce); //30-13+1
                                }
                                else //如果是连续循环月份，则为月底可用总天数* 每天折旧
                                {
                                    arrdepre[k] = (aDateShow[k].Day) * eachdaypirce;
                                }
                            }
                            sumOfMainData[k] += arrdepre[k];
                        }
                    }
                    else//余额递减法
                    {
                        for (int k = 0; k < aDateShow.Length; k++)
                        {
                            int aYear = 0;
                            if (DateTime.IsLeapYear(aDateShow[k].Year))
                            {
                                aYear = 366;
                            }
                            else
                            {
                                aYear = 365;
                            }
                            // Whole days from acquisition to the column end, divided by the year
                            // length, give the 1-based depreciation year, whose charge is cost ×
                            // (1−rate)^(year−1) × rate. For example, cost 10000 at rate 0.2, 400
                            // days into a 365-day year, gives year 2 and 10000×0.8×0.2 = 1600,
                            // about 4.38 a day.
                            TimeSpan daydif = aDateShow[k] - dateEnd;//天数差
                            int days = daydif.Days;//按照天算

                            int dprtimes = days / aYear;//已折旧多少年
                            dprtimes++;//已折旧多少年

                            Double bookvalue = price * (Math.Pow((1 - dpr), (double)dprtimes));//dprtimes年末账面价值=原值*{(1-残值率r)^dprtimes}

                            double tY = price * Math.Pow((1 - dpr), (double)(dprtimes - 1)) * dpr; //当年折旧费=上年账面价值*(1-残值率)^上年计算折旧年度*残值率

                            if (dateEnd > aDateShow[k])  //未开算
                            {
                                arrdepre[k] = 0;
                            }
                            else if (dateEnd.Year == aDateShow[k].Year && dateEnd.Month == aDateShow[k].Month)
                            {
                                // Same day counting as in the straight-line branch, at the current
                                // year's daily charge.
                                if (k > 0 || dateFrom.Day < dateEnd.Day)
                                    arrdepre[k] = ((double)tY) / Convert.ToDouble(aYear) * (aDateShow[k].Day - dateEnd.Day + 1);//30-13+1
                                else
                                {
                                    arrdepre[k] = ((double)tY) / Convert.ToDouble(aYear) * (aDateShow[k].Day - dateFrom.Day + 1);//30-13+1
                                }
                            }
                            else if (dateEnd.Month == aDateShow[k].Month)
                            {
                                DateTime tempMDate = new DateTime(aDateShow[k].Year, aDateShow[k].Month, 1);
                                arrdepre[k] = TotalReduDepre(dateEnd, dpr, price, tempMDate, aDateShow[k]);
                            }
                            else
                            {
                                // A first column that starts after acquisition is summed day by
                                // day from dateFrom's day; other months take the year's daily
                                // charge times the column's end day.
                                if (k == 0 && dateFrom.CompareTo(dateEnd) > 0)
                                {
                                    DateTime tempMDate = new DateTime(aDateShow[k].Year, aDateShow[k].Month, dateFrom.Day);
                                    arrdepre[k] = TotalReduDepre(dateEnd, dpr, price, tempMDate, aDateShow[k]);
                                }
                                else //如果是连续循环月份，则为月底可用总天数* 每天折旧
                                {
                                    arrdepre[k] = ((double)tY) / Convert.ToDouble(aYear) * aDateShow[k].Day;
                                }
                            }

                            sumOfMainData[k] += arrdepre[k];
                        }
                    }
                    #endregion
                    #endregion

                    // Added even when every column is 0, so mainData has one entry per row in the
                    // selected range.
                    mainData.Add(arrdepre);
                }
            }
        }

        /// <summary>
        /// Sums straight-line daily charges for each day after acquireDate through endDate,
        /// dividing by 366 for days in leap years; an endDate on or before acquireDate gives 0. For
        /// example, acquired 2023-12-30 and ending 2024-01-02 gives one day at /365 and two days at
        /// /366.
        /// </summary>
        public double TotalStraDepre(DateTime acquireDate, double rate, double cost, DateTime endDate)
        {
            double value = 0;
            double srate = cost * rate;
            double eachPrice = srate / 365;
            double eachPrice2 = srate / 366;

            TimeSpan daydif = endDate - acquireDate;
            int days = daydif.Days;//按照天算

            if (days < 0)
                days = 0;

            for (int i = 0; i < days; i++)
            {
                DateTime tempTime = new DateTime(acquireDate.Year, acquireDate.Month, acquireDate.Day);
                tempTime = tempTime.AddDays(i + 1);


                if (DateTime.IsLeapYear(tempTime.Year))
                {
                    value += eachPrice2;
                }
                else
                {
                    value += eachPrice;
                }
            }
            return value;
        }

        /// <summary>
        /// Declining-balance total for each day after acquireDate through endDate. Day n (counting
        /// from 1) falls in depreciation year n/365 + 1, using 366 in leap years, and adds that
        /// year's charge divided by the year length, so day 365 of a non-leap year already uses the
        /// second year's charge.
        /// </summary>
        public double TotalReduDepre(DateTime acquireDate, double rate, double cost, DateTime endDate)
        {
            double value = 0;

            TimeSpan daydif = endDate - acquireDate;
            int days = daydif.Days;//按照天算

            if (days < 0)
                days = 0;

            for (int i = 0; i < days; i++)
            {
                DateTime tempTime = new DateTime(acquireDate.Year, acquireDate.Month, acquireDate.Day);
                tempTime = tempTime.AddDays(i + 1);
                int mDays = 0;
                if (DateTime.IsLeapYear(tempTime.Year))
                {
                    mDays = 366;
                }
                else
                {
                    mDays = 365;
                }

                int dprtimes = (i + 1) / mDays;//已折旧多少年
                dprtimes++;//已折旧多少年

                Double bookvalue = cost * (Math.Pow((1 - rate), (double)dprtimes));//dprtimes年末账面价值=原值*{(1-残值率r)^dprtimes}

                double tY = cost * Math.Pow((1 - rate), (double)(dprtimes - 1)) * rate; //当年折旧费=上年账面价值*(1-残值率)^上年计算折旧年度*残值率


                value += ((double)tY) / Convert.ToDouble(mDays);

            }
            return value;
        }

        /// <summary>
        /// Same daily sum as the four-argument overload, but only from startDate through endDate,
        /// both inclusive.
        /// </summary>
        public double TotalReduDepre(DateTime acquireDate, double rate, double cost, DateTime startDate, DateTime endDate)
        {
            double value = 0;

            TimeSpan daydif2 = endDate - acquireDate;
            int days2 = daydif2.Days;//按照天算
            if (days2 < 0)
                days2 = 0;

            TimeSpan daydif = startDate - acquireDate;
            int days = daydif.Days;//按照天算
            if (days < 0)
                days = 0;
            // The decrement makes the first iteration's date startDate itself; a startDate on or
            // before acquireDate starts the sum at the acquisition day. For example, acquired
            // 2022-03-15 and summing 2023-03-01 to 2023-03-31, i runs from 350 to 380: 1–14 March
            // use year 1's charge and 15–31 March use year 2's.
            days--;
            for (int i = days; i < days2; i++)
            {
                DateTime tempTime = new DateTime(acquireDate.Year, acquireDate.Month, acquireDate.Day);
                tempTime = tempTime.AddDays(i + 1);
                int mDays = 0;
                if (DateTime.IsLeapYear(tempTime.Year))
                {
                    mDays = 366;
                }
                else
                {
                    mDays = 365;
                }

                int dprtimes = (i + 1) / mDays;//已折旧多少年
                dprtimes++;//已折旧多少年

                Double bookvalue = cost * (Math.Pow((1 - rate), (double)dprtimes));//dprtimes年末账面价值=原值*{(1-残值率r)^dprtimes}

                double tY = cost * Math.Pow((1 - rate), (double)(dprtimes - 1)) * rate; //当年折旧费=上年账面价值*(1-残值率)^上年计算折旧年度*残值率


                value += ((double)tY) / Convert.ToDouble(mDays);

            }
            return value;
        }
    }
}
