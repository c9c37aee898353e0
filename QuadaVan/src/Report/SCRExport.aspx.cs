/*
 * Builds a salesman commission report as comma-separated text and sends it as a file download, all
 * within Page_Load. SQLGetData returns the data as DataTables keyed by the session account book
 * and the salesman id: cash sales, one tier row for them, the customer list and, per customer,
 * tier rows, invoices in the date range, returns and receipts. Cash sales get one tier table on
 * their total. Each customer with invoices gets an invoice list, totals and tier tables evaluated
 * on sales, net sales and received amounts. Three running sums carry those commissions into the
 * closing total row.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Unity;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Zero.Core.Services;
namespace QuadaVan.Report
{
    public partial class SCRExport : BasePage
    {
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected IBusinessEntityService businessEntityService;
        protected MonthlyReportModel Model = new MonthlyReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Each service is resolved from the shared container on every request; the session
            // account book read through commonInformation keys every lookup below.
            commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Zero.WebHelper.Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Zero.WebHelper.Helper.getContainer().Resolve<CurrencyService>();
            reportService = Zero.WebHelper.Helper.getContainer().Resolve<ReportService>();
            accountService = Zero.WebHelper.Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Zero.WebHelper.Helper.getContainer().Resolve<SystemProfileService>();
            businessEntityService = Zero.WebHelper.Helper.getContainer().Resolve<BusinessEntityService>();

            StringBuilder sb = new StringBuilder();
            // SQLGetData takes the account book as a string, while the services take the long id
            // directly, so the session value is read in both forms.
            String accountbook = commonInformation.GetSessionIDAB().ToString();
            string company = accountBookService.GetAccountBookByIDAB(commonInformation.GetSessionIDAB()).Name;
            string cur = currencyService.GetSystemCurrency(commonInformation.GetSessionIDAB()).Cur;
            // Both bounds default to DateTime.Now when absent from the query string, so a request
            // without dates gets the same moment for both ends; they feed the period line and
            // DataOfSCR.
            DateTime dtFrom = RequestQueryStringHelper.GetDateTime("DateFrom", DateTime.Now);
            DateTime dtTo = RequestQueryStringHelper.GetDateTime("DateTo", DateTime.Now);
            // The salesman id defaults to "0" when absent; every salesman-scoped query below
            // receives it as a string.
            string id = RequestHelper.GetString("salesmanid", "0");
            SQLGetData db = new SQLGetData();
            // Only the first matching row is used, for the "FNO - FName" line; with no match that
            // line is left out of the header.
            DataTable dtSalesman = db.SalesmanInfo(accountbook, RequestHelper.GetString("salesmanid", "0"));

            // Header block: company name, report title, the optional salesman line and the period,
            // each on its own line, then a blank line before the table.
            sb.Append(company);
            sb.Append("\n");
            sb.Append(Resources.Report.SCR);
            sb.Append("\n");
            if (dtSalesman.Rows.Count > 0)
            {
                string str = dtSalesman.Rows[0]["FNO"].ToString() + " - " + dtSalesman.Rows[0]["FName"].ToString();
                sb.Append(str);
                sb.Append("\n");
            }

            // Both bounds are printed in the short date format of the current culture.
            sb.AppendFormat(Resources.Report.PeriodFm + " {0} " + Resources.Report.To + " {1}", dtFrom.ToShortDateString(), dtTo.ToShortDateString());
            sb.AppendFormat("\n");
            sb.AppendFormat("\n");
            // -----填充invoice数据--------
            DataTable dtInvoice = db.CashSalesForSalesMan(accountbook, id);


            // ------数据填充结束--------



            // ------客户数据填充--------
            DataTable dtBeCust = db.SalesCust(accountbook, id, "-1");
            // ------数据填充结束--------



            // ------客户数据填充--------
            DataTable dtCust = db.CustomerInfo(accountbook);
            // ------数据填充结束--------



            double totalComm, fTotalComm, tTotalComm;
            // Grand commission sums for the closing row: totalComm for the sales column,
            // tTotalComm for the net-sales column and fTotalComm for the received column. Both the
            // cash and customer sections add to them.
            totalComm = 0;
            fTotalComm = 0;
            tTotalComm = 0;

            // 其次计算，销售给某个客户的所有现金合计
            sb.Append(Resources.Report.SalesDetails + ",,,," + Resources.Report.SalesAmt + "," + Resources.Report.SalesReturn + "," + Resources.Report.NetSales + "," + Resources.Report.RecAmt + "," + Resources.Report.UnpaidAmt);
            sb.Append("\n");
            // Repeats the currency code above each of the five amount columns E to I.
            sb.AppendFormat(",,,,{0},{0},{0},{0},{0}", cur);
            sb.Append("\n");

            // The cash-sales section appears only when the salesman has cash invoices, and it is
            // written before any customer block.
            if (dtInvoice.Rows.Count > 0)
            {
                double invTotal = 0;
                double salesComm = 0;
                sb.Append(Resources.Report.CashSales + ",");
                sb.Append("\n");
                sb.Append(Resources.Report.InvDetails + ",");
                sb.Append("\n");

                foreach (DataRow dr in dtInvoice.Rows)
                {
                    // Each cash invoice puts its full amount in sales, net and received and leaves
                    // returns and unpaid empty; an amount of 250 prints "250.00,,250.00,250.00".
                    sb.Append(dr["fnobill"].ToString() + " - " + DateTime.Parse(dr["fdate"].ToString()).ToShortDateString() + ",,,,");
                    // N2 adds group separators, so commas are stripped to keep each number in one
                    // CSV field. With a comma separator, 1234.5 becomes "1,234.50" and then
                    // "1234.50".
                    sb.Append(Convert.ToDouble(dr["FCurAmount"]).ToString("N2").Replace(",", "") + ",,");
                    sb.Append(Convert.ToDouble(dr["FCurAmount"]).ToString("N2").Replace(",", "") + ",");
                    sb.Append(Convert.ToDouble(dr["FCurAmount"]).ToString("N2").Replace(",", ""));
                    sb.Append("\n");

                    // invTotal is the base for the cash commission tiers below.
                    invTotal += Convert.ToDouble(dr["FCurAmount"]);
                }

                // The cash section computes no returns or unpaid amounts, so the total row shows
                // "-" in F and I.
                sb.Append(",,," + Resources.Report.Total + ",");
                sb.Append(invTotal.ToString("N2").Replace(",", "") + ",-,");
                sb.Append(invTotal.ToString("N2").Replace(",", "") + ",");
                sb.Append(invTotal.ToString("N2").Replace(",", "") + ",");
                sb.Append("-,\n");

                // The tier table appears only when the SalesCust query with "-1" returns a row,
                // and only the first row is read. Without a row, salesComm stays 0.
                if (dtBeCust.Rows.Count > 0)
                {
                    DataRow row = dtBeCust.Rows[0];
                    sb.Append(",");
                    sb.Append(Resources.Report.FmSalesFig + ",");
                    sb.Append(Resources.Report.ToSalesFig + ",");
                    sb.Append(Resources.Report.CommRatePercent + ",");
                    sb.Append("\n");

                    #region  非空判断


                    // Tier 1 spans 0 to frange1 - 1 and matches when invTotal is below frange1.
                    // Tier k spans frange(k-1) to frange(k) - 1 and matches when frange(k-1) <=
                    // invTotal < frange(k).
                    sb.Append(",0,");
                    sb.Append((Convert.ToDouble(row["frange1"]) - 1).ToString("N2").Replace(",", "") + ",");
                    sb.Append(Convert.ToDouble(row["frate1"]).ToString("N2").Replace(",", "") + ",");

                    // The matching tier's rate applies to the whole total, not to a slice. With
                    // frange1 = 1000, frate1 = 2, frange2 = 5000, frate2 = 3 and invTotal = 3000,
                    // tier 1 prints dashes and tier 2 prints 3000 * 3 / 100 = 90.00 in E, G and H.
                    if (invTotal < Convert.ToDouble(row["frange1"]))
                    {
                        double salesComm1 = invTotal * Convert.ToDouble(row["frate1"]) / 100;
                        sb.AppendFormat("{0},,{0},{0}", salesComm1.ToString("N2").Replace(",", ""));
                        salesComm += salesComm1;
                    }
                    else
                    {
                        // A tier that does not match shows dashes in the same three commission
                        // columns.
                        sb.Append(" - ,, - , - ,");
                    }

                    sb.Append("\n");
                    // Tiers 2 to 5 are printed only when their upper bound is not DBNull. A total
                    // at or above the last defined bound matches no tier and adds 0.
                    if (!(row["frange2"] is DBNull))
                    {
                        // The lower bound of tier k is printed as frange(k-1) itself, so adjacent
                        // rows read 0 to 999.00 and 1000.00 to 4999.00 in the example.
                        sb.Append("," + Convert.ToDouble(row["frange1"]).ToString("N2").Replace(",", "") + ",");
                        sb.Append((Convert.ToDouble(row["frange2"]) - 1).ToString("N2").Replace(",", "") + ",");
                        sb.Append(Convert.ToDouble(row["frate2"]).ToString("N2").Replace(",", "") + ",");

                        // The lower bound is inclusive and the upper exclusive, so a total of
                        // exactly frange1 falls into tier 2, not tier 1.
                        if (invTotal < Convert.ToDouble(row["frange2"]) && invTotal >= Convert.ToDouble(row["frange1"]))
                        {
                            double salesComm2 = invTotal * Convert.ToDouble(row["frate2"]) / 100;
                            sb.AppendFormat("{0},,{0},{0}", salesComm2.ToString("N2").Replace(",", ""));
                            salesComm += salesComm2;
                        }
                        else
                        {
                            sb.Append(" - ,, - , - ,");
                        }
                        sb.Append("\n");
                    }

                    // Tier 3 takes frange2 as its lower bound and frange3 as its upper; tiers 4
                    // and 5 shift the same way.
                    if (!(row["frange3"] is DBNull))
                    {
                        sb.Append("," + Convert.ToDouble(row["frange2"]).ToString("N2").Replace(",", "") + ",");
                        sb.Append((Convert.ToDouble(row["frange3"]) - 1).ToString("N2").Replace(",", "") + ",");
                        sb.Append(Convert.ToDouble(row["frate3"]).ToString("N2").Replace(",", "") + ",");

                        if (invTotal < Convert.ToDouble(row["frange3"]) && invTotal >= Convert.ToDouble(row["frange2"]))
                        {
                            double salesComm3 = invTotal * Convert.ToDouble(row["frate3"]) / 100;
                            sb.AppendFormat("{0},,{0},{0}", salesComm3.ToString("N2").Replace(",", ""));
                            salesComm += salesComm3;
                        }
                        else
                        {
                            sb.Append(" - ,, - , - ,");
                        }
                        sb.Append("\n");


                    }
                    if (!(row["frange4"] is DBNull))
                    {
                        sb.Append("," + Convert.ToDouble(row["frange3"]).ToString("N2").Replace(",", "") + ",");
                        sb.Append((Convert.ToDouble(row["frange4"]) - 1).ToString("N2").Replace(",", "") + ",");
                        sb.Append(Convert.ToDouble(row["frate4"]).ToString("N2").Replace(",", "") + ",");

                        if (invTotal < Convert.ToDouble(row["frange4"]) && invTotal >= Convert.ToDouble(row["frange3"]))
                        {
                            double salesComm4 = invTotal * Convert.ToDouble(row["frate4"]) / 100;
                            sb.AppendFormat("{0},,{0},{0}", salesComm4.ToString("N2").Replace(",", ""));
                            salesComm += salesComm4;
                        }
                        else
                        {
                            sb.Append(" - ,, - , - ,");
                        }
                        sb.Append("\n");

                    }

                    if (!(row["frange5"] is DBNull))
                    {
                        sb.Append("," + Convert.ToDouble(row["frange4"]).ToString("N2").Replace(",", "") + ",");
                        sb.Append((Convert.ToDouble(row["frange5"]) - 1).ToString("N2").Replace(",", "") + ",");
                        sb.Append(Convert.ToDouble(row["frate5"]).ToString("N2").Replace(",", "") + ",");

                        if (invTotal < Convert.ToDouble(row["frange5"]) && invTotal >= Convert.ToDouble(row["frange4"]))
                        {
                            double salesComm5 = invTotal * Convert.ToDouble(row["frate5"]) / 100;
                            sb.AppendFormat("{0},,{0},{0}", salesComm5.ToString("N2").Replace(",", ""));
                            salesComm += salesComm5;
                        }
                        else
                        {
                            sb.Append(" - ,, - , - ,");
                        }
                        sb.Append("\n");
                    }
                    #endregion



                    // The commission line repeats salesComm in the sales, net and received
                    // columns.
                    sb.Append("," + Resources.Report.SalesCommCS + ",,,");
                    sb.Append(salesComm.ToString("N2").Replace(",", "") + ",,");
                    sb.Append(salesComm.ToString("N2").Replace(",", "") + ",");
                    sb.Append(salesComm.ToString("N2").Replace(",", ""));
                    totalComm += salesComm;
                    sb.Append("\n");
                    sb.Append("\n");

                }

                // Cash commission counts equally toward all three grand sums, since this section
                // uses a single base for every column.
                tTotalComm += salesComm;
                fTotalComm += salesComm;
            }


            // 接着计算，销售给某个客户的所有salesman 的合计
            if (dtCust.Rows.Count > 0)
            {
                // Customers come from CustomerInfo for the whole account book. A customer with no
                // transactions in the range produces no output, although its tier rows are still
                // queried.
                for (int i = 0; i < dtCust.Rows.Count; i++)
                {

                    // Per-customer sums, reset for each customer: toalAmount sums invoice amounts,
                    // outstanding sums return amounts and totalOutStand1 sums received amounts.
                    double toalAmount = 0;
                    double outstanding = 0;
                    double totalOutStand1 = 0;
                    #region 客户
                    DataTable dtSalesCust = db.SalesCust(accountbook, id, dtCust.Rows[i]["fidbe"].ToString());
                    // DataOfSCR is the only query here given the date range; it returns this
                    // salesman's invoices to this customer.
                    DataTable dtTransaction = db.DataOfSCR(accountbook, id, dtCust.Rows[i]["fidbe"].ToString(), dtFrom, dtTo);
                    // The customer heading, invoice list, totals and tier tables are written only
                    // when the customer has transactions in the range.
                    if (dtTransaction.Rows.Count > 0)
                    {

                        sb.AppendFormat(Resources.Report.SalesTo + " {0} - {1}", dtCust.Rows[i]["fno"], dtCust.Rows[i]["fname"]);
                        sb.Append("\n");
                        sb.Append(Resources.Report.InvDetails);

                        sb.Append("\n");

                        // Each invoice triggers two more queries by bill number, ReturnSales and
                        // ReceivedAmount. Only their first rows are read, and a missing row counts
                        // as 0.00.
                        foreach (DataRow dr in dtTransaction.Rows)
                        {
                            double invAmt = 0;
                            double retAmt = 0;
                                DataTable dtReturnSales = db.ReturnSales(accountbook, dr["fnobill"].ToString());
                                DataTable dtReceivedAmount = db.ReceivedAmount(accountbook, dr["fnobill"].ToString());
                            

                              
                            
                                sb.AppendFormat("{0} - {1},,,,", dr["fnobill"], DateTime.Parse(dr["fdate"].ToString()).ToShortDateString());
                                sb.Append(Convert.ToDouble(dr["FCurAmount"]).ToString("N2").Replace(",", "") + ",");
                                toalAmount += Convert.ToDouble(dr["FCurAmount"]);

                                if (dtReturnSales.Rows.Count > 0)
                                {
                                    sb.Append(Convert.ToDouble(dtReturnSales.Rows[0]["FCurAmount"]).ToString("N2").Replace(",", "") + ",");
                                    // invAmt is the invoice's net sale after the first ReturnSales
                                    // row is subtracted.
                                    invAmt = Convert.ToDouble(dr["FCurAmount"]) - Convert.ToDouble(dtReturnSales.Rows[0]["FCurAmount"]);
                                    outstanding += Convert.ToDouble(dtReturnSales.Rows[0]["FCurAmount"]);
                                }
                                else
                                {
                                    sb.Append("0.00,");
                                    invAmt = Convert.ToDouble(dr["FCurAmount"]);
                                }
                                sb.Append(invAmt.ToString("N2").Replace(",", "") + ",");

                                if (dtReceivedAmount.Rows.Count > 0)
                                {
                                    sb.Append(Convert.ToDouble(dtReceivedAmount.Rows[0]["FCurAmount"]).ToString("N2").Replace(",", "") + ",");
                                    // retAmt holds this invoice's unpaid amount, not a return.
                                    retAmt = invAmt - Convert.ToDouble(dtReceivedAmount.Rows[0]["FCurAmount"]);
                                    totalOutStand1 += Convert.ToDouble(dtReceivedAmount.Rows[0]["FCurAmount"]);
                                }
                                else
                                {
                                    sb.Append("0.00,");
                                    retAmt = invAmt;
                                }
                                sb.Append(retAmt.ToString("N2").Replace(",", "") + ",");
                                sb.Append("\n");
                        }
                        // The customer total row uses the same columns: returns from outstanding,
                        // received from totalOutStand1, and unpaid as toalAmount - outstanding -
                        // totalOutStand1.
                        sb.Append(",,," + Resources.Report.Total + ",");
                        sb.Append(toalAmount.ToString("N2").Replace(",", "") + ",");
                        sb.Append(outstanding.ToString("N2").Replace(",", "") + ",");
                        sb.Append((toalAmount - outstanding).ToString("N2").Replace(",", "") + ",");
                        sb.Append(totalOutStand1.ToString("N2").Replace(",", "") + ",");
                        sb.Append((toalAmount - outstanding - totalOutStand1).ToString("N2").Replace(",", "") + ",");
                        sb.Append("\n");

                        // Commission needs at least one tier row for the customer. Every row of
                        // dtSalesCust prints its own tier table and commission line, and all rows
                        // add into invoice, returnCredit and receivedAmt.
                        if (dtSalesCust.Rows.Count > 0)
                        {
                            // Commission is computed on three bases: invoice on toalAmount,
                            // returnCredit on toalAmount - outstanding and receivedAmt on
                            // totalOutStand1. Each base picks its own tier.
                            double invoice, returnCredit, receivedAmt;
                            invoice = 0;
                            returnCredit = 0;
                            receivedAmt = 0;

                            sb.Append(",");
                            sb.Append(Resources.Report.FmSalesFig + ",");
                            sb.Append(Resources.Report.ToSalesFig + ",");
                            sb.Append(Resources.Report.CommRatePercent);
                            sb.Append("\n");
                            for (int index = 0; index < dtSalesCust.Rows.Count; index++)
                            {
                                #region 计算佣金
                                // Example: frange1 = 1000, frate1 = 2, frange2 = 5000, frate2 = 3,
                                // toalAmount = 1200, returns 300, received 600. This row prints
                                // ",0,999.00,2.00, - ,,18.00,12.00," because 1200 is not below
                                // 1000 but 900 and 600 are.
                                sb.Append(",0,");
                                sb.Append((Convert.ToDouble(dtSalesCust.Rows[index]["frange1"]) - 1).ToString("N2").Replace(",", "") + ",");
                                sb.Append(Convert.ToDouble(dtSalesCust.Rows[index]["frate1"]).ToString("N2").Replace(",", "") + ",");

                                #region 第一条记录
                                // Tier 1 uses a strict less-than, the same rule as the cash
                                // section.
                                if (toalAmount < Convert.ToDouble(dtSalesCust.Rows[index]["frange1"]))
                                {
                                    double salesComm1 = toalAmount * Convert.ToDouble(dtSalesCust.Rows[index]["frate1"]) / 100;
                                    sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                    invoice += salesComm1;
                                }
                                else
                                {
                                    sb.Append(" - ,");
                                }

                                // This empty field keeps returns column F blank, so net commission
                                // lands in G and received commission in H.
                                sb.Append(",");

                                // Once returns are taken off, net sales can fall into a lower tier
                                // than the sales total, so the columns may show commission in
                                // different rows.
                                if (toalAmount - outstanding < Convert.ToDouble(dtSalesCust.Rows[index]["frange1"]))
                                {
                                    double salesComm1 = (toalAmount - outstanding) * Convert.ToDouble(dtSalesCust.Rows[index]["frate1"]) / 100;
                                    sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                    returnCredit += salesComm1;
                                }
                                else
                                {
                                    sb.Append(" - ,");
                                }

                                // Received amounts are tested against the same bounds,
                                // independently of the sales and net tests.
                                if (totalOutStand1 < Convert.ToDouble(dtSalesCust.Rows[index]["frange1"]))
                                {
                                    double salesComm1 = totalOutStand1 * Convert.ToDouble(dtSalesCust.Rows[index]["frate1"]) / 100;
                                    sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                    receivedAmt += salesComm1;
                                }
                                else
                                {
                                    sb.Append(" - ");
                                }

                                sb.Append("\n");
                                #endregion 第一条记录

                                #region  第二条记录
                                // A tier row is printed only when frange2 and frate1 both read as
                                // non-empty text. Later tiers pair frange(k) with frate(k-1) the
                                // same way, and DBNull reads as empty.
                                if (dtSalesCust.Rows[index]["frange2"].ToString() != "" && dtSalesCust.Rows[index]["frate1"].ToString() != "")
                                {
                                    sb.AppendFormat(",{0},", Convert.ToDouble(dtSalesCust.Rows[index]["frange1"]).ToString("N2").Replace(",", ""));
                                    sb.Append((Convert.ToDouble(dtSalesCust.Rows[index]["frange2"]) - 1).ToString("N2").Replace(",", "") + ",");
                                    sb.Append(Convert.ToDouble(dtSalesCust.Rows[index]["frate2"]).ToString("N2").Replace(",", "") + ",");

                                    // Continuing the example, 1200 lies in [1000, 5000), so sales
                                    // commission is 1200 * 3 / 100 = 36.00, while net and received
                                    // show dashes in this row.
                                    if (toalAmount < Convert.ToDouble(dtSalesCust.Rows[index]["frange2"]) && toalAmount >= Convert.ToDouble(dtSalesCust.Rows[index]["frange1"]))
                                    {
                                        double salesComm1 = toalAmount * Convert.ToDouble(dtSalesCust.Rows[index]["frate2"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        invoice += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    sb.Append(",");

                                    if (toalAmount - outstanding < Convert.ToDouble(dtSalesCust.Rows[index]["frange2"]) && toalAmount - outstanding >= Convert.ToDouble(dtSalesCust.Rows[index]["frange1"]))
                                    {
                                        double salesComm1 = (toalAmount - outstanding) * Convert.ToDouble(dtSalesCust.Rows[index]["frate2"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        returnCredit += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    if (totalOutStand1 < Convert.ToDouble(dtSalesCust.Rows[index]["frange2"]) && totalOutStand1 >= Convert.ToDouble(dtSalesCust.Rows[index]["frange1"]))
                                    {
                                        double salesComm1 = totalOutStand1 * Convert.ToDouble(dtSalesCust.Rows[index]["frate2"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        receivedAmt += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    sb.Append("\n");
                                }
                                #endregion  第二条记录

                                #region 第三条记录
                                if (dtSalesCust.Rows[index]["frange3"].ToString() != "" && dtSalesCust.Rows[index]["frate2"].ToString() != "")
                                {
                                    sb.AppendFormat(",{0},", Convert.ToDouble(dtSalesCust.Rows[index]["frange2"]).ToString("N2").Replace(",", ""));
                                    sb.Append((Convert.ToDouble(dtSalesCust.Rows[index]["frange3"]) - 1).ToString("N2").Replace(",", "") + ",");
                                    sb.Append(Convert.ToDouble(dtSalesCust.Rows[index]["frate3"]).ToString("N2").Replace(",", "") + ",");

                                    if (toalAmount < Convert.ToDouble(dtSalesCust.Rows[index]["frange3"]) && toalAmount >= Convert.ToDouble(dtSalesCust.Rows[index]["frange2"]))
                                    {
                                        double salesComm1 = toalAmount * Convert.ToDouble(dtSalesCust.Rows[index]["frate3"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        invoice += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    sb.Append(",");

                                    if (toalAmount - outstanding < Convert.ToDouble(dtSalesCust.Rows[index]["frange3"]) && toalAmount - outstanding >= Convert.ToDouble(dtSalesCust.Rows[index]["frange2"]))
                                    {
                                        double salesComm1 = (toalAmount - outstanding) * Convert.ToDouble(dtSalesCust.Rows[index]["frate3"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        returnCredit += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    if (totalOutStand1 < Convert.ToDouble(dtSalesCust.Rows[index]["frange3"]) && totalOutStand1 >= Convert.ToDouble(dtSalesCust.Rows[index]["frange2"]))
                                    {
                                        double salesComm1 = totalOutStand1 * Convert.ToDouble(dtSalesCust.Rows[index]["frate3"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        receivedAmt += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    sb.Append("\n");
                                }
                                #endregion

                                #region 第四条记录
                                if (dtSalesCust.Rows[index]["frange4"].ToString() != "" && dtSalesCust.Rows[index]["frate3"].ToString() != "")
                                {
                                    sb.AppendFormat(",{0}", Convert.ToDouble(dtSalesCust.Rows[index]["frange3"]).ToString("N2").Replace(",", "") + ",");
                                    sb.Append((Convert.ToDouble(dtSalesCust.Rows[index]["frange4"]) - 1).ToString("N2").Replace(",", "") + ",");
                                    sb.Append(Convert.ToDouble(dtSalesCust.Rows[index]["frate4"]).ToString("N2").Replace(",", "") + ",");

                                    if (toalAmount < Convert.ToDouble(dtSalesCust.Rows[index]["frange4"]) && toalAmount >= Convert.ToDouble(dtSalesCust.Rows[index]["frange3"]))
                                    {
                                        double salesComm1 = toalAmount * Convert.ToDouble(dtSalesCust.Rows[index]["frate4"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        invoice += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    sb.Append(",");

                                    if (toalAmount - outstanding < Convert.ToDouble(dtSalesCust.Rows[index]["frange4"]) && toalAmount - outstanding >= Convert.ToDouble(dtSalesCust.Rows[index]["frange3"]))
                                    {
                                        double salesComm1 = (toalAmount - outstanding) * Convert.ToDouble(dtSalesCust.Rows[index]["frate4"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        returnCredit += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    if (totalOutStand1 < Convert.ToDouble(dtSalesCust.Rows[index]["frange4"]) && totalOutStand1 >= Convert.ToDouble(dtSalesCust.Rows[index]["frange3"]))
                                    {
                                        double salesComm1 = totalOutStand1 * Convert.ToDouble(dtSalesCust.Rows[index]["frate4"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        receivedAmt += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append("- ,");
                                    }

                                    sb.Append("\n");

                                }
                                #endregion

                                #region 第五条记录

                                if (dtSalesCust.Rows[index]["frange5"].ToString() != "" && dtSalesCust.Rows[index]["frate4"].ToString() != "")
                                {
                                    sb.AppendFormat(",{0},", Convert.ToDouble(dtSalesCust.Rows[index]["frange4"]).ToString("N2").Replace(",", ""));
                                    sb.Append((Convert.ToDouble(dtSalesCust.Rows[index]["frange5"]) - 1).ToString("N2").Replace(",", "") + ",");
                                    sb.Append(Convert.ToDouble(dtSalesCust.Rows[index]["frate5"]).ToString("N2").Replace(",", "") + ",");

                                    // A base at or above frange5 matches no row here and adds
                                    // nothing to its sum.
                                    if (toalAmount < Convert.ToDouble(dtSalesCust.Rows[index]["frange5"]) && toalAmount >= Convert.ToDouble(dtSalesCust.Rows[index]["frange4"]))
                                    {
                                        double salesComm1 = toalAmount * Convert.ToDouble(dtSalesCust.Rows[index]["frate5"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        invoice += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    sb.Append(",");

                                    if (toalAmount - outstanding < Convert.ToDouble(dtSalesCust.Rows[index]["frange5"]) && toalAmount - outstanding >= Convert.ToDouble(dtSalesCust.Rows[index]["frange4"]))
                                    {
                                        double salesComm1 = (toalAmount - outstanding) * Convert.ToDouble(dtSalesCust.Rows[index]["frate5"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        returnCredit += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    if (totalOutStand1 < Convert.ToDouble(dtSalesCust.Rows[index]["frange5"]) && totalOutStand1 >= Convert.ToDouble(dtSalesCust.Rows[index]["frange4"]))
                                    {
                                        double salesComm1 = totalOutStand1 * Convert.ToDouble(dtSalesCust.Rows[index]["frate5"]) / 100;
                                        sb.Append(salesComm1.ToString("N2").Replace(",", "") + ",");
                                        receivedAmt += salesComm1;
                                    }
                                    else
                                    {
                                        sb.Append(" - ,");
                                    }

                                    sb.Append("\n");
                                }
                                    #endregion

                                // Commission line for the customer: label with the customer's fno
                                // and fname in column B, then sales, net and received commission
                                // in E, G and H. The example gives "36.00,,18.00,12.00".
                                sb.AppendFormat("," + Resources.Report.SalesComm + " {0} - {1},,,", dtCust.Rows[i]["fno"], dtCust.Rows[i]["fname"]);
                                sb.AppendFormat("{0},,{1},{2}", invoice.ToString("N2").Replace(",", ""), returnCredit.ToString("N2").Replace(",", ""), receivedAmt.ToString("N2").Replace(",", ""));
                                sb.Append("\n");
                                #endregion
                            }

                            // Each customer's three commissions are added to the grand sums after
                            // all its tier rows are done.
                            totalComm += invoice;
                            tTotalComm += returnCredit;
                            fTotalComm += receivedAmt;
                            
                        }

                        // Two blank lines separate consecutive customer blocks.
                        sb.Append("\n");
                        sb.Append("\n");
                    }
                    #endregion
                }
            }
           
            // The closing total row is written when the customer list is non-empty or the cash
            // section printed a tier table. The grand sums go in E, G and H.
            if (dtCust.Rows.Count > 0 || (dtInvoice.Rows.Count > 0 && dtBeCust.Rows.Count > 0))
            {
                sb.Append(",,," + Resources.Report.TotalSalesComm + ",");
                sb.Append(totalComm.ToString("N2").Replace(",", "") + ",,");
                sb.Append(tTotalComm.ToString("N2").Replace(",", "") + ",");
                sb.Append(fTotalComm.ToString("N2").Replace(",", "") + "  ,");
            }
            
            // The report is encoded as UTF-8 and handed to Helper.ExportFile with a CSV content
            // type and a fixed file name; Encoding.UTF8.GetBytes adds no byte order mark.
            Helper.ExportFile(Encoding.UTF8.GetBytes(sb.ToString()), "application/CSV", "Salesman Commission Report.csv");
        }
    }
}
