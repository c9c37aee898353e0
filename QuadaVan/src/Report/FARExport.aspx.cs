/*
 * Builds a fixed-asset depreciation register and sends it as a CSV download. PreCal runs first and
 * fills the shared fields: it reads the date range and asset row range and loads the account
 * book's fixed assets. It also splits the range into month-end columns (aDateShow) and up to two
 * financial year-ends (aYearEnd). It then computes each selected asset's depreciation per column
 * into mainData, with column totals in sumOfMainData. Page_Load writes the header, one line per
 * selected asset and a totals line, adding year-end and period-end depreciation and net book value
 * columns through TotalStraDepre or TotalReduDepre. Each asset's nature code picks its method.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Unity;
using Zero.WebHelper;
using Zero.Core;
using System.Collections;
using System.Data;
using Zero.Core.Services;
using Zero.DatabaseProvider;

namespace QuadaVan.Report
{
    public partial class FARExport : System.Web.UI.Page
    {
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected SQLGetData sg;

        /// <summary>
        /// Account book id from the session. When it is 0, PreCal writes literal company and
        /// currency text instead of looking them up.
        /// </summary>
        protected long IDAB = 0L;
        protected string companyName = "";
        protected string Cur = "";
        protected DateTime dateFrom = DateTime.Now;
        protected DateTime dateTo = DateTime.Now;
        /// <summary>
        /// Zero-based asset row range, itemFrom inclusive and itemTo exclusive once PreCal has
        /// added one to the requested upper bound.
        /// </summary>
        protected int itemFrom = 0;
        protected int itemTo = 0;

        /// <summary>
        /// Every fixed asset of the account book; only rows inside the item range are reported.
        /// </summary>
        protected DataTable dtFixedAssets;
        /// <summary>
        /// Column dates: the last day of each month in the range, with the final entry being dateTo
        /// itself.
        /// </summary>
        protected DateTime[] aDateShow;
        /// <summary>
        /// Financial year-end dates within the range. Only the first tempEndYear entries, at most
        /// two, are filled.
        /// </summary>
        protected DateTime[] aYearEnd;
        protected int tempEndYear = 0;
        /// <summary>
        /// One double array per selected asset, in row order, each holding that asset's
        /// depreciation for every aDateShow column. sumOfMainData holds the per-column totals over
        /// those assets.
        /// </summary>
        protected ArrayList mainData;
        protected double[] sumOfMainData;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The browser's first language sets the culture unless the WA_Language cookie
            // overrides it. The number format is replaced by the invariant one, so amounts use a
            // dot as decimal separator. Dates still follow the chosen culture's short date
            // pattern.
            string lang = Request.UserLanguages[0];
            HttpCookie langCookie = System.Web.HttpContext.Current.Request.Cookies.Get("WA_Language");
            if (langCookie != null)
            {
                lang = langCookie.Value;
            }
            System.Globalization.CultureInfo newCulture = new System.Globalization.CultureInfo(lang);
            newCulture.NumberFormat = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
            System.Threading.Thread.CurrentThread.CurrentCulture = newCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = newCulture;

            // PreCal must run first, because every field read below (dates, columns, asset table,
            // mainData, sums) is set there.
            PreCal();

            int sumCol = 7 + aDateShow.Length + tempEndYear * 2;
            // Holds, for each year-end in aYearEnd order, the index of the month column after
            // which its two year-end columns appear. The data and totals rows use an entry's
            // position in this list as the index into aYearEnd.
            ArrayList queueOfEaryYear = new ArrayList();
            // Running totals over all assets for the totals line: first year-end, second year-end
            // and period-end depreciation and net book value.
            double Cum1Dep = 0;
            double Cum2Dep = 0;
            double YEndDep = 0;
            double Cum1NBV = 0;
            double Cum2NBV = 0;
            double YEndNBV = 0;
            double totalCostPrice = 0;
            // Set to false when the range ends exactly on a year-end, so the period-end pair would
            // only repeat the year-end pair and is left out.
            bool termEndDay = true;
            string TitleS = Resources.Report.FARReport;
            StringBuilder sb = new StringBuilder();
            sb.Append(companyName);
            sb.Append("\n");
            sb.Append(TitleS);
            sb.Append("\n");
            sb.AppendFormat(Resources.Report.PeriodFm + " {0} " + Resources.Report.To + " {1}", dateFrom.ToShortDateString(), dateTo.ToShortDateString());
            sb.Append("\n");
            sb.Append("\n");
            // The two empty leading cells sit above the asset code and description columns.
            sb.Append(",," + Resources.Report.AcquireDate + "," + Resources.Report.DepOnRatePercent + "," + Resources.Report.AcquireCost + " (" + Cur + "),");

            //日期
            for (int i = 0; i < aDateShow.Length; i++)
            {
                sb.AppendFormat(Resources.Report.DepOn1 + " {0},", aDateShow[i].ToShortDateString());

                for (int k = 0; k < tempEndYear; k++)
                {
                    // A year-end goes after month column i when it falls on or after that column's
                    // date and before the next column's, or, for the last column, on or after it.
                    if ((aYearEnd[k] >= aDateShow[i] && i + 1 == aDateShow.Length) || (aYearEnd[k] >= aDateShow[i] && aYearEnd[k] < aDateShow[i + 1]))
                    {
                        queueOfEaryYear.Add(i);
                        sb.AppendFormat(Resources.Report.YrEndTotalDep + " {0},", aYearEnd[k].ToShortDateString());
                        sb.AppendFormat(Resources.Report.NBV + " {0},", aYearEnd[k].ToShortDateString());
                    }
                }
                // This check runs only on the last column, against every year-end date.
                if (i + 1 == aDateShow.Length)
                {
                    foreach (DateTime item in aYearEnd)
                    {
                        if (aDateShow[i] == item)
                        {
                            termEndDay = false;
                        }
                    }
                }
                if (i + 1 == aDateShow.Length && termEndDay)
                {
                    sb.AppendFormat(Resources.Report.PeriodEndTotalDep + " {0},", aDateShow[i].ToShortDateString());
                    sb.AppendFormat(Resources.Report.NBV + " {0},", aDateShow[i].ToShortDateString());
                }
            }
            sb.Append("\n");

            //数据
            int indexMainData = 0;
            for (int j = 0; j < dtFixedAssets.Rows.Count; j++)
            {
                // This is the same row filter PreCal uses, so indexMainData walks mainData in step
                // with these rows.
                if (j >= itemFrom && j < itemTo)
                {
                    double Dep1Y = 0;
                    double Dep2Y = 0;
                    string[] temp1 = dtFixedAssets.Rows[j]["facquiredate"].ToString().Split(' ')[0].Split('/');
                    DateTime acquireDate = new DateTime();
                    DateTime.TryParse(dtFixedAssets.Rows[j]["facquiredate"].ToString(), out acquireDate);
                    // A zero rate on the asset falls back to the rate of its nature code. Both are
                    // stored as percentages, so 20 becomes 0.2.
                    double rate = Convert.ToDouble(dtFixedAssets.Rows[j]["frate"]) / 100;
                    if (rate == 0)
                    {
                        rate = sg.GetDpreRate(IDAB, dtFixedAssets.Rows[j]["fnaturecode"].ToString()) / 100;
                    }
                    double cost = Convert.ToDouble(dtFixedAssets.Rows[j]["facquirecost"]);
                    totalCostPrice = totalCostPrice + cost;
                    //1 直折;2 余折;
                    int depMethod = sg.GetDpreMethod(IDAB, dtFixedAssets.Rows[j]["fnaturecode"].ToString());

                    sb.Append(dtFixedAssets.Rows[j]["fassetscode"].ToString() + ",");
                    // The description passes through Helper.CsvField, while the asset code is
                    // written as it is.
                    sb.Append(Helper.CsvField(dtFixedAssets.Rows[j]["fdescription"].ToString()) + ",");
                    sb.Append(acquireDate.ToShortDateString() + ",");
                    // Group separators are removed so an N2 value such as 1,234.50 does not split
                    // into two CSV cells. Every amount below gets the same treatment.
                    sb.Append((rate * 100).ToString("N2").Replace(",", "") + ",");
                    sb.Append(dtFixedAssets.Rows[j]["facquirecost"] + ",");

                    // Running sum of this asset's column values up to the current column.
                    double allCounts = 0;
                    double[] tempArray = (double[])(mainData[indexMainData]);
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        sb.Append(tempArray[i].ToString("N2").Replace(",", "") + ",");
                        allCounts += tempArray[i];
                        int index = 0;
                        foreach (var item in queueOfEaryYear)
                        {
                            int work = (int)item;
                            if (work == i)
                            {
                                double TotalDep = 0;
                                double TotalNBV = 0;
                                if (depMethod == 1)
                                {
                                    // Net book value at a year-end uses depreciation since the
                                    // acquisition date. The depreciation cell beside it covers
                                    // only what falls inside the report range.
                                    TotalDep = TotalStraDepre(acquireDate, rate, cost, aYearEnd[index]);
                                    TotalNBV = cost - TotalDep;
                                }
                                else
                                {
                                    TotalDep = TotalReduDepre(acquireDate, rate, cost, aYearEnd[index]);
                                    TotalNBV = cost - TotalDep;
                                }

                                if (index == 0) //当年累积折旧:另算
                                {
                                    // For the first year-end, the depreciation cell is everything
                                    // accumulated in the range up to that column.
                                    Dep1Y = allCounts;
                                    Cum1Dep += Dep1Y;
                                    Cum1NBV += TotalNBV;
                                    sb.Append(Dep1Y.ToString("N2").Replace(",", "") + ",");
                                    sb.Append(TotalNBV.ToString("N2").Replace(",", "") + ",");
                                }
                                else if (index == 1)//第二年累积折旧
                                {
                                    // The second year-end cell holds only the depreciation between
                                    // the two year-ends. For example, 900 accumulated minus 400 at
                                    // the first year-end gives 500.
                                    Dep2Y = allCounts - Dep1Y;
                                    Cum2Dep += Dep2Y;
                                    Cum2NBV += TotalNBV;
                                    sb.Append(Dep2Y.ToString("N2").Replace(",", "") + ",");
                                    sb.Append(TotalNBV.ToString("N2").Replace(",", "") + ",");
                                }
                            }
                            index++;
                        }
                        // After the last column, the period-end cells hold depreciation since the
                        // last year-end: allCounts minus both year-end amounts, which are zero
                        // when absent. The net book value is taken at dateTo.
                        if (i + 1 == tempArray.Length) //总折旧
                        {
                            double YEndred = 0;
                            double TotalDep = 0;
                            double TotalNBV = 0;
                            if (depMethod == 1)
                            {
                                TotalDep = TotalStraDepre(acquireDate, rate, cost, aDateShow[i]);
                                TotalNBV = cost - TotalDep;
                            }
                            else
                            {
                                TotalDep = TotalReduDepre(acquireDate, rate, cost, aDateShow[i]);
                                TotalNBV = cost - TotalDep;
                            }
                            YEndred = allCounts - Dep1Y - Dep2Y;
                            // These totals build up even when termEndDay is false, but they are
                            // written only when it is true.
                            YEndDep += YEndred;
                            YEndNBV += TotalNBV;
                            if (termEndDay)
                            {
                                sb.Append(YEndred.ToString("N2").Replace(",", "") + ",");
                                sb.Append(TotalNBV.ToString("N2").Replace(",", "") + ",");
                            }
                        }
                    }
                    sb.Append("\n");
                    indexMainData++;
                }
            }

            //共计、汇总
            sb.AppendFormat(Resources.Report.Total + ",,,,{0},", totalCostPrice.ToString());
            // The totals line mirrors the header: each column total, the year-end pairs after the
            // same columns, and the period-end pair at the end. The total cost before them is
            // written with plain ToString, not N2.
            for (int i = 0; i < sumOfMainData.Length; i++)
            {
                sb.Append(sumOfMainData[i].ToString("N2").Replace(",", "") + ",");

                int index = 0;
                foreach (var item in queueOfEaryYear)
                {
                    int work = (int)item;
                    if (work == i)
                    {
                        if (index == 0) //当年累积折旧:另算
                        {
                            sb.Append(Cum1Dep.ToString("N2").Replace(",", "") + ",");
                            sb.Append(Cum1NBV.ToString("N2").Replace(",", "") + ",");
                        }
                        else if (index == 1)//第二年累积折旧
                        {
                            sb.Append(Cum2Dep.ToString("N2").Replace(",", "") + ",");
                            sb.Append(Cum2NBV.ToString("N2").Replace(",", "") + ",");
                        }
                    }
                    index++;
                }
                if (i + 1 == sumOfMainData.Length && termEndDay)
                {
                    sb.Append(YEndDep.ToString("N2").Replace(",", "") + ",");
                    sb.Append(YEndNBV.ToString("N2").Replace(",", "") + ",");
                }
            }
            // The whole CSV is sent as UTF-8 bytes under the name FARReport.csv.
            Helper.ExportFile(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), "application/CSV", "FARReport.csv");
        }

        #region PreCal 导出前处理数据
        /// <summary>
        /// 导出前处理数据
        /// </summary>
        public void PreCal()
        {
            #region 预处理
            // The system profile service is a local here and is used only to find the financial
            // start date.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            ISystemProfileService systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            // Limits both the length of the range and the number of year-end dates to two.
            int termEndYear = 2;   //保留年数
            

            IDAB = commonInformation.GetSessionIDAB();
            // Without an account book id, literal company name and currency are written instead of
            // being looked up.
            if (IDAB == 0)
            {
                companyName = "testing company";
                Cur = "HKD";
            }
            else
            {
                companyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
                Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            }
            // The financial year starts on the profile's start day, and the day before it is the
            // year-end. For example, a 1 April start gives 31 March year-ends.
            DateTime StartTime = new DateTime(systemProfileService.GetStartYear(IDAB), systemProfileService.GetStartMonth(IDAB), systemProfileService.GetStartDay(IDAB));
            DateTime PreStartTime = StartTime.AddDays(-1);

            dateFrom = RequestHelper.GetDateTime("DateFrom", DateTime.Now);
            dateTo = RequestHelper.GetDateTime("DateTo", DateTime.Now.AddMonths(1));
            // Reversed bounds are swapped and the upper one made exclusive. ItemFrom=5 and
            // ItemTo=2 become rows 2 to 5 with itemTo 6. With neither given, only row 0 is
            // selected.
            itemFrom = RequestHelper.GetInt("ItemFrom", 0);
            itemTo = RequestHelper.GetInt("ItemTo", 0);
            if (itemFrom > itemTo)
            {
                int temp = itemFrom;
                itemFrom = itemTo;
                itemTo = temp;
            }
            itemTo = itemTo + 1;
            if (dateFrom > dateTo)
            {
                DateTime tempDate = dateFrom;
                dateFrom = dateTo;
                dateTo = tempDate;
            }
            // The range is capped at two years: from 2021-03-15, a dateTo of 2024-01-01 becomes
            // 2023-03-15.
            DateTime DateFromTime = dateFrom.AddYears(termEndYear);
            if (dateTo > DateFromTime)
            {
                dateTo = DateFromTime;
            }
            sg = new SQLGetData();
            dtFixedAssets = sg.FixedAssets(IDAB);
            // An itemFrom equal to the row count would select nothing, so it is reset to 0 and the
            // range starts at the first row.
            if (itemFrom == dtFixedAssets.Rows.Count)
            {
                itemFrom = 0;
            }

            //第二部分 一期 Start
            DateTime EndOfOnePeriod = new DateTime(dateFrom.Year, dateFrom.Month, System.DateTime.DaysInMonth(dateFrom.Year, dateFrom.Month));
            // Counts month columns including both end months. For 2021-03-15 to 2021-06-10, tempFY
            // is -1 and tempFM is 6+9=15, so -12+15+1=4 columns: 31 Mar, 30 Apr, 31 May and 10
            // Jun. A range inside one month gives 1.
            int tempFY = dateTo.Year - dateFrom.Year - 1;
            int tempFM = dateTo.Month + (12 - dateFrom.Month);
            int theCountOfShow = tempFY * 12 + tempFM + 1;
            aDateShow = new DateTime[theCountOfShow];
            // A one-month range has the single column dateTo. Otherwise the first column ends on
            // the last day of dateFrom's month.
            aDateShow[0] = theCountOfShow == 1 ? dateTo : EndOfOnePeriod;
            for (int i = 1; i < theCountOfShow; i++)
            {
                if (i == theCountOfShow - 1)
                {
                    aDateShow[i] = dateTo;
                }
                else
                {
                    // Each middle column is the last day of the month after the previous column.
                    DateTime temp = aDateShow[i - 1].AddDays(1);
                    int dmax = System.DateTime.DaysInMonth(temp.Year, temp.Month);
                    aDateShow[i] = new DateTime(temp.Year, temp.Month, dmax);
                }
            }
            //共几年
            aYearEnd = new DateTime[termEndYear];
            int theRealYear=0;
            // Counts the years touched, rounding the month count up. The loop below tries one year
            // more so a late year-end in the last year is not missed.
            if(theCountOfShow%12>0){
                theRealYear = theCountOfShow / 12 + 1;
            }
            else{
                theRealYear = theCountOfShow / 12 ;
            }
            tempEndYear = 0;
            for(int i=0;i<theRealYear+1;i++)
            {
                // Year-end candidate for each year from dateFrom's year on, with Math.Min turning
                // a 29 February into 28 in common years. Candidates within dateFrom..dateTo are
                // kept, up to two. For 2021-03-15 to 2022-06-10 with 31 December year-ends, only
                // 2021-12-31 is kept.
                DateTime tt = new DateTime(dateFrom.Year + i, PreStartTime.Month, Math.Min(PreStartTime.Day, System.DateTime.DaysInMonth(dateFrom.Year + i, PreStartTime.Month)));
                if(tt>=dateFrom&&tt<=dateTo&&tempEndYear<termEndYear)
                {
                    aYearEnd[tempEndYear]=tt;
                    tempEndYear++;
                }
            }
            #endregion

            #region 主体数据
            mainData = new ArrayList();
            sumOfMainData = new double[theCountOfShow];
            for (int i = 0; i < dtFixedAssets.Rows.Count; i++)
            {
                if (i >= itemFrom && i < itemTo)
                {
                    double[] OfOneRow = new double[theCountOfShow];

                    // The acquisition date is read from the text before the first space.
                    string temp1 = dtFixedAssets.Rows[i]["facquiredate"].ToString().Split(' ')[0];
                    DateTime acquireDate = commonInformation.GetDateByString(temp1);
                    double rate = Convert.ToDouble(dtFixedAssets.Rows[i]["frate"]) / 100;
                    if (rate == 0)
                    {
                        rate = sg.GetDpreRate(IDAB, dtFixedAssets.Rows[i]["fnaturecode"].ToString()) / 100;
                    }
                    double cost = Convert.ToDouble(dtFixedAssets.Rows[i]["facquirecost"]);
                    //1 直折;2 余折;
                    int depMethod = sg.GetDpreMethod(IDAB, dtFixedAssets.Rows[i]["fnaturecode"].ToString());
                    if (depMethod == 1)
                    {
                        // Straight line spreads a fixed yearly amount, cost times rate, per day,
                        // dividing by 366 when the column's year is a leap year. For example, cost
                        // 36,500 at 10% gives 3,650 a year, or 10 a day in a common year.
                        double yearDep = cost * rate;
                        double day1 = yearDep / 365;
                        for (int j = 0; j < aDateShow.Length; j++)
                        {
                            #region 每月的 折旧值
                            if (DateTime.IsLeapYear(aDateShow[j].Year))
                            {
                                day1 = yearDep / 366;
                            }
                            else
                            {
                                day1 = yearDep / 365;
                            }
                            // An asset acquired after the column date gets no depreciation for
                            // that column.
                            if (acquireDate > aDateShow[j])
                            {
                                OfOneRow[j] = 0;
                            }
                            else if (acquireDate.Year == aDateShow[j].Year && acquireDate.Month == aDateShow[j].Month)
                            {
                                // In the acquisition month, days run from the acquisition day to
                                // the column day inclusive. In the first column, when dateFrom is
                                // on or after the acquisition day, they run from dateFrom instead.
                                // For example, acquired 10 March with column 31 March gives 22
                                // days, or 220 at 10 a day.
                                if (j > 0 || dateFrom.Day < acquireDate.Day)
                                {
                                    OfOneRow[j] = ((aDateShow[j].Day - acquireDate.Day + 1) * day1);
                                }
                                else
                                {
                                    OfOneRow[j] = ((aDateShow[j].Day - dateFrom.Day + 1) * day1);
                                }
                            }
                            else
                            {
                                // Later months count every day up to the column day; the last
                                // column stops at dateTo's day. The first column starts at
                                // dateFrom when the asset was acquired before it.
                                if (j == 0 && dateFrom.CompareTo(acquireDate) > 0)
                                {
                                    OfOneRow[j] = ((aDateShow[j].Day - dateFrom.Day + 1) * day1);
                                }
                                else
                                {
                                    OfOneRow[j] = (aDateShow[j].Day * day1);
                                }
                            }
                            sumOfMainData[j] += OfOneRow[j];
                            #endregion
                        }

                    }
                    else
                    {
                        for (int j = 0; j < aDateShow.Length; j++)
                        {
                            #region 每月的 折旧值
                            // For reducing balance, tempday2 is the asset's year number on the
                            // column date, whole years since acquisition plus one. tempdouble2 is
                            // that year's depreciation, cost x (1-rate)^(n-1) x rate, spread per
                            // day. For example, cost 10,000 at 20% and 400 days on gives year 2
                            // and 1,600, about 4.38 a day.
                            int tempYear = 0;
                            if (DateTime.IsLeapYear(aDateShow[j].Year))
                            {
                                tempYear = 366;
                            }
                            else
                            {
                                tempYear = 365;
                            }
                            TimeSpan ts = aDateShow[j] - acquireDate;
                            int tempday = ts.Days;
                            int tempday2 = tempday / tempYear;
                            tempday2++;

                            double tempdouble = cost * Math.Pow((1 - rate), tempday2);
                            double tempdouble2 = cost * Math.Pow((1 - rate), tempday2 - 1) * rate;

                            if (acquireDate > aDateShow[j])
                            {
                                OfOneRow[j] = 0;
                            }
                            else if (acquireDate.Year == aDateShow[j].Year && acquireDate.Month == aDateShow[j].Month)
                            {
                                if (j > 0 || dateFrom.Day < acquireDate.Day)
                                {
                                    OfOneRow[j] = (tempdouble2 / Convert.ToDouble(tempYear) * (aDateShow[j].Day - acquireDate.Day + 1));
                                }
                                else
                                {
                                    OfOneRow[j] = (tempdouble2 / Convert.ToDouble(tempYear) * (aDateShow[j].Day - dateFrom.Day + 1));
                                }
                            }
                            else if (acquireDate.Month == aDateShow[j].Month)
                            {
                                DateTime ttt = new DateTime(aDateShow[j].Year, aDateShow[j].Month, 1);
                                OfOneRow[j] = TotalReduDepre(acquireDate, rate, cost, ttt, aDateShow[j]);
                            }
                            else
                            {
                                // A first column starting after the acquisition date is summed day
                                // by day from dateFrom's day to the column date.
                                if (j == 0 && dateFrom.CompareTo(acquireDate) > 0)
                                {
                                    DateTime ttt = new DateTime(aDateShow[j].Year, aDateShow[j].Month, dateFrom.Day);
                                    OfOneRow[j] = TotalReduDepre(acquireDate, rate, cost, ttt, aDateShow[j]);
                                }
                                else
                                {
                                    // A whole month that stays inside one asset year uses that
                                    // year's daily amount times the column day.
                                    OfOneRow[j] = (tempdouble2 / Convert.ToDouble(tempYear) * (aDateShow[j].Day));
                                }
                            }
                            sumOfMainData[j] += OfOneRow[j];
                            #endregion
                        }
                    }
                    // Arrays are added in row order, and Page_Load depends on this order to pair
                    // them with rows.
                    mainData.Add(OfOneRow);
                }
            }
            #endregion
        }
        #endregion

        #region 直折
        /// <summary>
        /// 直折
        /// </summary>
        /// <param name="acquireDate">acquireDate 购入日期</param>
        /// <param name="rate">rate 比例</param>
        /// <param name="cost">cost 购入价格</param>
        /// <param name="endDate">endDate 到哪天结束</param>
        /// <returns></returns>
        public double TotalStraDepre(DateTime acquireDate, double rate, double cost, DateTime endDate)
        {
            // Adds straight-line depreciation for each day after acquisition up to and including
            // endDate. Each day gets the yearly amount over 365, or over 366 when that day falls
            // in a leap year. An endDate on or before the acquisition date gives 0. For example,
            // acquired 2021-01-01 and ended 2021-12-31 gives 364 days at yearDep/365.
            double Cum1Dep = 0;
            double yearDep = cost * rate;
            double day1 = yearDep / 365;
            double day2 = yearDep / 366;
            TimeSpan ts = endDate - acquireDate;
            int tempday = ts.Days;
            if (tempday < 0)
            {
                tempday = 0;
            }
            for (int i = 0; i < tempday; i++)
            {
                DateTime tempd = new DateTime(acquireDate.Year, acquireDate.Month, acquireDate.Day);
                tempd = tempd.AddDays(i + 1);
                if (DateTime.IsLeapYear(tempd.Year))
                {
                    Cum1Dep = Cum1Dep + day2;
                }
                else
                {
                    Cum1Dep = Cum1Dep + day1;
                }
            }
            return Cum1Dep;
        }
        #endregion

        #region 余额折扣
        /// <summary>
        /// 余额折扣
        /// </summary>
        /// <param name="acquireDate">acquireDate 购入日期</param>
        /// <param name="rate">rate 比例</param>
        /// <param name="cost">cost 购入价格</param>
        /// <param name="endDate">endDate 到哪天结束</param>
        /// <returns></returns>
        public double TotalReduDepre(DateTime acquireDate, double rate, double cost, DateTime endDate)
        {
            // For each day k from 1 to the number of days between acquisition and endDate, adds
            // that day's share of its asset year's reducing-balance depreciation. The year number
            // is k/365 (or k/366) plus one, and the daily share is cost x (1-rate)^(n-1) x rate
            // over the day count. A negative span gives 0.
            double Cum2Dep = 0;
            TimeSpan ts = endDate - acquireDate;
            int tempday = ts.Days;
            if (tempday < 0)
            {
                tempday = 0;
            }
            for (int i = 0; i < tempday; i++)
            {
                DateTime tempd = new DateTime(acquireDate.Year, acquireDate.Month, acquireDate.Day);
                tempd = tempd.AddDays(i + 1);
                int tempYear = 0;
                if (DateTime.IsLeapYear(tempd.Year))
                {
                    tempYear = 366;
                }
                else
                {
                    tempYear = 365;
                }
                int tempday2 = (i + 1) / tempYear;
                tempday2++;
                double tempdouble = cost * Math.Pow((1 - rate), tempday2);
                double tempdouble2 = cost * Math.Pow((1 - rate), tempday2 - 1) * rate;
                Cum2Dep = Cum2Dep + tempdouble2 / Convert.ToDouble(tempYear);
            }
            return Cum2Dep;
        }

        /// <summary>
        /// Adds the same daily shares, limited to the days from startDate through endDate, counted
        /// from the acquisition date. For example, acquired 2020-05-10, start 2021-05-01 and end
        /// 2021-05-31 give startday 356, lowered to 355, and endday 386. That sums 31 days, the
        /// 356th to the 386th after acquisition.
        /// </summary>
        public double TotalReduDepre(DateTime acquireDate, double rate, double cost, DateTime startDate, DateTime endDate)
        {
            double Cum2Dep = 0;
            TimeSpan ts = endDate - acquireDate;
            int endday = ts.Days;
            if (endday < 0)
            {
                endday = 0;
            }
            TimeSpan ts2 = startDate - acquireDate;
            int startday = ts2.Days;
            if (startday < 0)
            {
                startday = 0;
            }
            // Moving back one day includes startDate itself, since each pass adds day i+1.
            startday--;
            for (int i = startday; i < endday; i++)
            {
                DateTime tempd = new DateTime(acquireDate.Year, acquireDate.Month, acquireDate.Day);
                tempd = tempd.AddDays(i + 1);
                int tempYear = 0;
                if (DateTime.IsLeapYear(tempd.Year))
                {
                    tempYear = 366;
                }
                else
                {
                    tempYear = 365;
                }
                int tempday2 = (i + 1) / tempYear;
                tempday2++;
                double tempdouble = cost * Math.Pow((1 - rate), tempday2);
                double tempdouble2 = cost * Math.Pow((1 - rate), tempday2 - 1) * rate;
                Cum2Dep = Cum2Dep + tempdouble2 / Convert.ToDouble(tempYear);
            }
            return Cum2Dep;
        }
        #endregion
    }
}
