/*
 * Runs the SQL Server queries behind the transaction summary and the project profit-and-loss
 * report, each on its own connection built from sqlString, and returns raw DataTables or a
 * PPLReport that holds three of them. Every method builds its SQL text and fills a table through
 * SqlDataAdapter, which opens the closed connection and closes it again after the fill. GetTS
 * lists bills, and getBillType, getRealCurrency and getRealRate then read single fields of one
 * tbill row by id. getSalesReturn and getPurchasesReturn turn a comma-separated text of reference
 * numbers into SQL parameters through BindInList.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : Zero.Core.Repositories.IReportRepository
    {
        #region IReportRepository Members

        /// <summary>
        /// Returns one row per distinct (fidbe, fidbill, fbilltype) among the entry rows for idab
        /// whose fdate lies in the inclusive range, joined to tbill on both fidab and fidbill.
        /// </summary>
        public DataTable GetTS(long idab, DateTime dateFrom, DateTime dateTo)
        {
            SqlConnection SqlConn = new SqlConnection(sqlString);
            DataTable myDataTable = new DataTable();

            // Only the date part is used, with no zero padding: month 3 and day 5 give "-3-5" at
            // the end of the string.
            string strStartDate = dateFrom.Year + "-" + dateFrom.Month + "-" + dateFrom.Day;
            string strEndDate = dateTo.Year + "-" + dateTo.Month + "-" + dateTo.Day;

            SqlDataAdapter dataAdapetr = new SqlDataAdapter("select b.fidbe,a.fidbill,a.fbilltype from tbillentryaccount a\r\n                                                        join tbill b on a.fidab=b.fidab and a.fidbill=b.fidbill\r\n                                                        where a.fidab=" + idab + " and a.fdate >='" + strStartDate + "' and a.fdate <='" + strEndDate + "' group by b.fidbe,a.fidbill,a.fbilltype", SqlConn);
            dataAdapetr.Fill(myDataTable);
            return myDataTable;
        }

        /// <summary>
        /// Same result shape as the date overload, but filtered by a text match instead of a date
        /// range.
        /// </summary>
        public DataTable GetTS(long idab, string voucherNO)
        {
            SqlConnection SqlConn = new SqlConnection(sqlString);
            DataTable myDataTable = new DataTable();

            string strVoucherNO = "";
            // A null or empty voucherNO adds no filter, so every bill for idab comes back.
            if (!string.IsNullOrEmpty(voucherNO))
            {
                // Matches the text anywhere in either the entry's voucher number or the bill's
                // number, with single quotes doubled so they stay inside the SQL literal.
                strVoucherNO = " and  (a.fvoucherno like '%" + voucherNO.Replace("'", "''") + "%' or  b.fnobill like '%" + voucherNO.Replace("'", "''") + "%')";
            }

            SqlDataAdapter dataAdapetr = new SqlDataAdapter("select b.fidbe,a.fidbill,a.fbilltype from tbillentryaccount a\r\n                                                        join tbill b on a.fidab=b.fidab and a.fidbill=b.fidbill\r\n                                                        where a.fidab=" + idab + strVoucherNO + "   group by b.fidbe,a.fidbill,a.fbilltype ", SqlConn);
            dataAdapetr.Fill(myDataTable);
            return myDataTable;
        }

        /// <summary>
        /// Maps a bill to the page name and query string used to open it, chosen by fbilltype and
        /// by whether fidbe is "-1".
        /// </summary>
        public string getBillType(string idbill)
        {
            string returnValue = "";
            DataTable myDT = new DataTable();

            SqlConnection SqlConn = new SqlConnection(sqlString);

            SqlDataAdapter myDa = new SqlDataAdapter("select * from tbill where fidbill = @idbill", SqlConn);
            myDa.SelectCommand.Parameters.AddWithValue("@idbill", idbill.Replace("'", "''"));

            myDa.Fill(myDT);

            // Zero matching rows or more than one leave the empty string, and so does a row whose
            // type matches none of the cases below.
            if ( myDT.Rows.Count == 1 )
            {
                DataRow myDR = myDT.Rows[0];

                // For inv, pur and exp, fidbe "-1" selects the General page and any other value
                // selects the edit page; recpt, pay, vou and payexp ignore fidbe.
                if (myDR["fbilltype"].ToString() == "inv" && myDR["fidbe"].ToString() == "-1")
                    returnValue = "InvoiceGeneral.aspx?type=inv";

                else if (myDR["fbilltype"].ToString() == "inv" && myDR["fidbe"].ToString() != "-1")
                    returnValue = "InvoiceEdit.aspx?type=inv";

                else if (myDR["fbilltype"].ToString() == "recpt" )
                    returnValue = "Settlement.aspx?type=recpt";

                else if (myDR["fbilltype"].ToString() == "pur" && myDR["fidbe"].ToString() == "-1" )
                    returnValue = "InvoiceGeneral.aspx?type=pur";

                else if (myDR["fbilltype"].ToString() == "pur" && myDR["fidbe"].ToString() != "-1")
                    returnValue = "InvoiceEdit.aspx?type=pur";

                else if (myDR["fbilltype"].ToString() == "pay" )
                    returnValue = "Settlement.aspx?type=pay";

                else if (myDR["fbilltype"].ToString() == "exp" && myDR["fidbe"].ToString() == "-1")
                    returnValue = "ExpenseGeneral.aspx?1=1";

                else if (myDR["fbilltype"].ToString() == "exp" && myDR["fidbe"].ToString() != "-1")
                    returnValue = "Expense.aspx?1=1";

                else if (myDR["fbilltype"].ToString() == "vou" )
                    returnValue = "voucherEdit.aspx?1=1" ;

                else if (myDR["fbilltype"].ToString() == "payexp" )
                    returnValue = "Settlement.aspx?type=payexp";
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the bill's fcur as text, or the empty string unless exactly one tbill row has
        /// that id.
        /// </summary>
        public string getRealCurrency(string idbill)
        {
            string returnValue = "";
            DataTable myDT = new DataTable();

            SqlConnection SqlConn = new SqlConnection(sqlString);

            SqlDataAdapter myDa = new SqlDataAdapter("select * from tbill where fidbill = @idbill", SqlConn);
            myDa.SelectCommand.Parameters.AddWithValue("@idbill", idbill);

            myDa.Fill(myDT);

            if (myDT.Rows.Count == 1)
            {
                returnValue = myDT.Rows[0]["fcur"].ToString();
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the bill's frate, defaulting to 1 when no row or more than one row matches.
        /// </summary>
        public decimal getRealRate(string idbill)
        {
            decimal returnValue = 1;
            DataTable myDT = new DataTable();

            SqlConnection SqlConn = new SqlConnection(sqlString);

            SqlDataAdapter myDa = new SqlDataAdapter("select * from tbill where fidbill = @idbill", SqlConn);
            myDa.SelectCommand.Parameters.AddWithValue("@idbill", idbill);

            myDa.Fill(myDT);

            if (myDT.Rows.Count == 1)
            {
                returnValue = Convert.ToDecimal( myDT.Rows[0]["frate"]);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the SalesReturn entry rows for idab whose frefno is one of the numbers in the
        /// list.
        /// </summary>
        public DataTable getSalesReturn(string numbers,long idab)
        {
            DataTable myDT = new DataTable();
            SqlConnection SqlConn = new SqlConnection(sqlString);
            SqlCommand command = new SqlCommand();
            command.Connection = SqlConn;
            // Parameters must be added to the same command before CommandText is set, because the
            // returned names are placed into its IN clause.
            string inList = BindInList(command, numbers);
            command.CommandText = "select * from tbillentryaccount where fidab=" + idab + " and fnonature ='SalesReturn' and frefno in (" + inList + ")";
            SqlDataAdapter myDa = new SqlDataAdapter(command);

            myDa.Fill(myDT);

            return myDT;
        }

        /// <summary>
        /// Same as getSalesReturn, but for entries whose fnonature is PurchasesReturn.
        /// </summary>
        public DataTable getPurchasesReturn(string numbers, long idab)
        {
            DataTable myDT = new DataTable();
            SqlConnection SqlConn = new SqlConnection(sqlString);
            SqlCommand command = new SqlCommand();
            command.Connection = SqlConn;
            string inList = BindInList(command, numbers);
            command.CommandText = "select * from tbillentryaccount where fidab=" + idab + " and fnonature ='PurchasesReturn' and frefno in (" + inList + ")";
            SqlDataAdapter myDa = new SqlDataAdapter(command);
            myDa.Fill(myDT);

            return myDT;
        }

        private static string BindInList(SqlCommand command, string list)
        {
            List<string> names = new List<string>();
            int i = 0;
            while (list != null && i < list.Length)
            {
                while (i < list.Length && char.IsWhiteSpace(list[i])) i++;
                StringBuilder value = new StringBuilder();
                bool quoted = false;
                // An N or n directly before a quote is skipped, so N'C' is read like 'C'.
                if (i + 1 < list.Length && (list[i] == 'N' || list[i] == 'n') && list[i + 1] == '\'') i++;
                if (i < list.Length && list[i] == '\'')
                {
                    quoted = true;
                    i++;
                    // Stops at a quote that is not followed by a second quote, and reading runs to
                    // the end of the text when no closing quote is found.
                    while (i < list.Length && !(list[i] == '\'' && (i + 1 >= list.Length || list[i + 1] != '\'')))
                    {
                        // A doubled quote inside a quoted item adds one quote to the value.
                        if (list[i] == '\'') i++;
                        value.Append(list[i++]);
                    }
                    // After the closing quote, anything up to the next comma is skipped.
                    i++;
                    while (i < list.Length && list[i] != ',') i++;
                }
                else
                {
                    while (i < list.Length && list[i] != ',') value.Append(list[i++]);
                }
                // Moves past the comma; at the end of the text this only ends the outer loop.
                i++;
                // Unquoted items are trimmed, while quoted items keep their inner spaces.
                string item = quoted ? value.ToString() : value.ToString().Trim();
                // Empty unquoted items such as the gap in "a,,b" are dropped, but a quoted '' is
                // kept as an empty string.
                if (!quoted && item.Length == 0) continue;
                string name = "@n" + names.Count;
                command.Parameters.AddWithValue(name, item);
                names.Add(name);
            }
            // With no items, for example a null or blank list, the clause becomes "in (NULL)",
            // which matches no rows.
            return names.Count == 0 ? "NULL" : string.Join(",", names);
        }

        /// <summary>
        /// Returns every tproject row for idab.
        /// </summary>
        public DataTable getProject(long idab)
        {
            DataTable myDT = new DataTable();
            SqlConnection SqlConn = new SqlConnection(sqlString);
            SqlDataAdapter myDa = new SqlDataAdapter("select * from tproject where fidab =" + idab, SqlConn);

            myDa.Fill(myDT);

            return myDT;
        }

        /// <summary>
        /// Gathers the three tables behind a project profit-and-loss report and returns them in one
        /// PPLReport.
        /// </summary>
        public PPLReport GetPPL(long idab,long projectID,DateTime dateFrom, DateTime dateTo)
        {
            PPLReport returnValue = new PPLReport();
            SqlConnection SqlConn = new SqlConnection(sqlString);
            DataTable myDTPROJ = new DataTable();
            DataTable myDTNATURE = new DataTable();
            DataTable myDTITEMS = new DataTable();

            string strStartDate = dateFrom.Year + "-" + dateFrom.Month + "-" + dateFrom.Day;
            string strEndDate = dateTo.Year + "-" + dateTo.Month + "-" + dateTo.Day;

            SqlDataAdapter dadpROJ, dadpNATURE, dadpITEMS;

            dadpROJ = new SqlDataAdapter("select * from tproject where fidproj =" + projectID, SqlConn);

            // Loads the idab accounts whose nature is one of the eight income, cost or expense
            // kinds.
            dadpNATURE = new SqlDataAdapter("select * from taccount where fidab=" + idab + " and (fnonature = 'Revenue' or fnonature = 'SalesReturn' or fnonature = 'OtherIncome' or fnonature = 'COGS' or fnonature = 'PurchasesReturn' or fnonature = 'Expenses' or fnonature = 'ProvisionForBadDebt' or fnonature = 'OtherExpenses'  )", SqlConn);

            // Entry rows must belong to a bill of this project, post to an account of one of the
            // same eight natures, come from an inv, pur or exp bill, have fentrytype 3 and fall
            // within the inclusive date range.
            dadpITEMS = new SqlDataAdapter("select * from tbillentryaccount where fidbill in(select fidbill from tbill where fidab = " + idab + " and fidproj=" + projectID + ")" +
            "and fidacct in (select fidacct from taccount where fidab = " + idab + " and (fnonature = 'Revenue' or fnonature = 'SalesReturn' or fnonature = 'OtherIncome' or fnonature = 'COGS' or fnonature = 'PurchasesReturn' or fnonature = 'Expenses' or fnonature = 'ProvisionForBadDebt' or fnonature = 'OtherExpenses'  ))" +
            "and fbilltype in ('inv','pur','exp')" +
            "and fentrytype = 3 " +
            "and fdate >= '" + strStartDate + "' and fdate <= '" + strEndDate + "'", SqlConn);

            // The three fills are independent, and each opens and closes the shared connection
            // itself.
            dadpROJ.Fill(myDTPROJ);
            dadpNATURE.Fill(myDTNATURE);
            dadpITEMS.Fill(myDTITEMS);

            returnValue.taProject = myDTPROJ;
            returnValue.taNatue = myDTNATURE;
            returnValue.taItem = myDTITEMS;

            return returnValue;

        }

        #endregion
    }
}
