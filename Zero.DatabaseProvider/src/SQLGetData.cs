using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// 直接用 SQL 读取数据: 固定资产, 银行对账, 销售员佣金报表, 凭证汇总
    /// </summary>
    public class SQLGetData
    {
        private string sqlString = ConfigurationManager.ConnectionStrings["ApplicationServices"].ConnectionString;

        #region 固定资产

        /// <summary>
        /// 帐套的全部固定资产 (按资产编号排序; FAS/FARExport 的 ItemFrom/ItemTo 是这个次序的行号)
        /// </summary>
        public DataTable FixedAssets(long idab)
        {
            return GetTable("select FIDFixedAssets, FAssetsCode, FNatureCode, FAcquireDate, FAcquireCost, FDescription, FRate from TFixedAssets where FIDAB = @idab order by FAssetsCode, FIDFixedAssets",
                new SqlParameter("@idab", idab));
        }

        /// <summary>
        /// 帐套的全部固定资产类别
        /// </summary>
        public DataTable FixedAssetsNature(long idab)
        {
            return GetTable("select FIDFixedAssetsNature, FNatureCode, FName, FUldRate, FIsUse from TFixedAssetsNature where FIDAB = @idab order by FNatureCode, FIDFixedAssetsNature",
                new SqlParameter("@idab", idab));
        }

        /// <summary>
        /// 类别的折旧方法: 1 直线法 (平均年限法), 其他 余额递减法 (FIsUse, 新增类别时 method=true 存 1)
        /// 找不到类别时按直线法
        /// </summary>
        public int GetDpreMethod(long idab, string natureCode)
        {
            DataTable dt = GetTable("select FIsUse from TFixedAssetsNature where FIDAB = @idab and FNatureCode = @code order by FIDFixedAssetsNature",
                new SqlParameter("@idab", idab),
                new SqlParameter("@code", natureCode ?? ""));
            if (dt.Rows.Count == 0 || dt.Rows[0][0] is DBNull)
            {
                return 1;
            }
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        /// <summary>
        /// 类别的年折旧率 (百分数, 如 20 表示 20%; 调用处再除以 100), 找不到类别时为 0
        /// </summary>
        public double GetDpreRate(long idab, string natureCode)
        {
            DataTable dt = GetTable("select FUldRate from TFixedAssetsNature where FIDAB = @idab and FNatureCode = @code order by FIDFixedAssetsNature",
                new SqlParameter("@idab", idab),
                new SqlParameter("@code", natureCode ?? ""));
            if (dt.Rows.Count == 0 || dt.Rows[0][0] is DBNull)
            {
                return 0;
            }
            return Convert.ToDouble(dt.Rows[0][0]);
        }

        /// <summary>
        /// 类别下是否还有固定资产 (有则不能删除类别)
        /// </summary>
        public bool NatureHasAssets(long idab, string natureCode)
        {
            DataTable dt = GetTable("select count(*) as FCount from TFixedAssets where FIDAB = @idab and FNatureCode = @code",
                new SqlParameter("@idab", idab),
                new SqlParameter("@code", natureCode ?? ""));
            return dt.Rows.Count > 0 && Convert.ToInt64(dt.Rows[0][0]) > 0;
        }

        #endregion

        #region 银行对账

        /// <summary>
        /// 做过对账的日期 (TBankRRmind 与 TBankRAddRows 的 FBRDate)
        /// </summary>
        public DataTable BRDistinctDate(long idab)
        {
            return GetTable("select FBRDate from TBankRRmind where FIDAB = @idab union select FBRDate from TBankRAddRows where FIDAB = @idab order by FBRDate",
                new SqlParameter("@idab", idab));
        }

        /// <summary>
        /// 某对账日期 (yyyy-M-d) 对过账的科目 FIDAcct
        /// </summary>
        public DataTable BRDistinctAcct(long idab, string date)
        {
            DateTime day = ToDate(date);
            return GetTable("select FIDAcct from TBankRRmind where FIDAB = @idab and FBRDate >= @dateFrom and FBRDate < @dateTo union select FIDAcct from TBankRAddRows where FIDAB = @idab and FBRDate >= @dateFrom and FBRDate < @dateTo order by FIDAcct",
                new SqlParameter("@idab", idab),
                new SqlParameter("@dateFrom", day),
                new SqlParameter("@dateTo", day.AddDays(1)));
        }

        #endregion

        #region 销售员佣金报表 (SCR)

        /// <summary>
        /// 销售员 (TEmployee) 的编号和名称
        /// </summary>
        public DataTable SalesmanInfo(string idab, string idEmp)
        {
            return GetTable("select FIDEmp, FNO, FName from TEmployee where FIDAB = @idab and FIDEmp = @idemp",
                new SqlParameter("@idab", ToLong(idab)),
                new SqlParameter("@idemp", ToLong(idEmp)));
        }

        /// <summary>
        /// 销售员的现金销售发票 (FIDBE = -1)
        /// </summary>
        public DataTable CashSalesForSalesMan(string idab, string idEmp)
        {
            return GetTable("select FIDBill, FNoBill, FDate, FCurAmount from TBill where FIDAB = @idab and FBillType = 'inv' and FIDBE = -1 and FIDEmp = @idemp order by FDate, FNoBill",
                new SqlParameter("@idab", ToLong(idab)),
                new SqlParameter("@idemp", ToLong(idEmp)));
        }

        /// <summary>
        /// 销售员对某客户 (现金销售为 -1) 的佣金档次: 销售额上限 FRange1..5 与佣金率 FRate1..5 (百分数)
        /// </summary>
        public DataTable SalesCust(string idab, string idEmp, string idBE)
        {
            return GetTable("select FIDSalesCust, FIDBE, FIDEmp, FRange1, FRate1, FRange2, FRate2, FRange3, FRate3, FRange4, FRate4, FRange5, FRate5 from TSalesCust where FIDAB = @idab and FIDEmp = @idemp and FIDBE = @idbe order by FIDSalesCust",
                new SqlParameter("@idab", ToLong(idab)),
                new SqlParameter("@idemp", ToLong(idEmp)),
                new SqlParameter("@idbe", ToLong(idBE)));
        }

        /// <summary>
        /// 帐套的全部客户 (TBusinessEntity.FType = -1)
        /// </summary>
        public DataTable CustomerInfo(string idab)
        {
            return GetTable("select FIDBE, FNO, FName from TBusinessEntity where FIDAB = @idab and FType = -1 order by FNO, FIDBE",
                new SqlParameter("@idab", ToLong(idab)));
        }

        /// <summary>
        /// 销售员在期间内开给某客户的发票
        /// </summary>
        public DataTable DataOfSCR(string idab, string idEmp, string idBE, DateTime dateFrom, DateTime dateTo)
        {
            return GetTable("select FIDBill, FNoBill, FDate, FCurAmount from TBill where FIDAB = @idab and FBillType = 'inv' and FIDEmp = @idemp and FIDBE = @idbe and FDate >= @dateFrom and FDate < @dateTo order by FDate, FNoBill",
                new SqlParameter("@idab", ToLong(idab)),
                new SqlParameter("@idemp", ToLong(idEmp)),
                new SqlParameter("@idbe", ToLong(idBE)),
                new SqlParameter("@dateFrom", dateFrom.Date),
                new SqlParameter("@dateTo", dateTo.Date.AddDays(1)));
        }

        /// <summary>
        /// 发票的销售退回合计 (FNoNature = SalesReturn, FRefNo = 发票号); 没有退回时无行
        /// </summary>
        public DataTable ReturnSales(string idab, string noBill)
        {
            return GetTable("select FRefNo, sum(FCurAmount) as FCurAmount from TBillEntryAccount where FIDAB = @idab and FNoNature = 'SalesReturn' and FRefNo = @nobill group by FRefNo",
                new SqlParameter("@idab", ToLong(idab)),
                new SqlParameter("@nobill", noBill ?? ""));
        }

        /// <summary>
        /// 发票已收款合计 (收款单核销应收的分录: FBillType = recpt, FSettleType = inv, FRefNo = 发票号); 没有收款时无行
        /// </summary>
        public DataTable ReceivedAmount(string idab, string noBill)
        {
            return GetTable("select FRefNo, sum(FCurAmount) as FCurAmount from TBillEntryAccount where FIDAB = @idab and FBillType = 'recpt' and FSettleType = 'inv' and FNoNature = 'AccountsReceivable' and FRefNo = @nobill group by FRefNo",
                new SqlParameter("@idab", ToLong(idab)),
                new SqlParameter("@nobill", noBill ?? ""));
        }

        #endregion

        #region 凭证汇总 (TS)

        /// <summary>
        /// 单据的币别和汇率
        /// </summary>
        public DataTable Bill(long idab, string noBill)
        {
            return GetTable("select FIDBill, FBillType, FNoBill, FCur, FRate from TBill where FIDAB = @idab and FNoBill = @nobill order by FIDBill",
                new SqlParameter("@idab", idab),
                new SqlParameter("@nobill", noBill ?? ""));
        }

        #endregion

        private DataTable GetTable(string sql, params SqlParameter[] parameters)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(sqlString))
            {
                using (SqlCommand command = new SqlCommand(sql, conn))
                {
                    command.Parameters.AddRange(parameters);
                    SqlDataAdapter adapter = new SqlDataAdapter(command);
                    adapter.Fill(dt);
                }
            }
            return dt;
        }

        private static long ToLong(string value)
        {
            long result;
            if (long.TryParse(value, out result))
            {
                return result;
            }
            return 0;
        }

        private static DateTime ToDate(string value)
        {
            DateTime result;
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result.Date;
            }
            if (DateTime.TryParse(value, out result))
            {
                return result.Date;
            }
            return new DateTime(1900, 1, 1);
        }
    }
}
