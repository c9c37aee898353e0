using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// 直接用 SQL 保存数据: 固定资产, 固定资产类别, 银行对账, 寄售转采购
    /// </summary>
    public class SQLSaveData
    {
        private string sqlString = ConfigurationManager.ConnectionStrings["ApplicationServices"].ConnectionString;

        #region 固定资产

        /// <summary>
        /// 新增固定资产 (rate: 年折旧率百分数, 0 表示用类别的折旧率)
        /// </summary>
        public int AddFixedAssets(long idab, string code, string natureCode, DateTime acquireDate, decimal acquireCost, string desc, decimal rate)
        {
            return Execute("insert into TFixedAssets (FIDAB, FAssetsCode, FNatureCode, FAcquireDate, FAcquireCost, FDescription, FRate) values (@idab, @code, @nature, @date, @cost, @desc, @rate)",
                new SqlParameter("@idab", idab),
                new SqlParameter("@code", code ?? ""),
                new SqlParameter("@nature", natureCode ?? ""),
                new SqlParameter("@date", acquireDate),
                new SqlParameter("@cost", acquireCost),
                new SqlParameter("@desc", desc ?? ""),
                new SqlParameter("@rate", rate));
        }

        /// <summary>
        /// 修改固定资产 (按资产编号)
        /// </summary>
        public int EditFixedAssets(long idab, string code, string natureCode, DateTime acquireDate, decimal acquireCost, string desc, decimal rate)
        {
            return Execute("update TFixedAssets set FNatureCode = @nature, FAcquireDate = @date, FAcquireCost = @cost, FDescription = @desc, FRate = @rate where FIDAB = @idab and FAssetsCode = @code",
                new SqlParameter("@idab", idab),
                new SqlParameter("@code", code ?? ""),
                new SqlParameter("@nature", natureCode ?? ""),
                new SqlParameter("@date", acquireDate),
                new SqlParameter("@cost", acquireCost),
                new SqlParameter("@desc", desc ?? ""),
                new SqlParameter("@rate", rate));
        }

        /// <summary>
        /// 删除固定资产 (按资产编号)
        /// </summary>
        public int DelFixedAssets(long idab, string code)
        {
            return Execute("delete from TFixedAssets where FIDAB = @idab and FAssetsCode = @code",
                new SqlParameter("@idab", idab),
                new SqlParameter("@code", code ?? ""));
        }

        #endregion

        #region 固定资产类别

        /// <summary>
        /// 新增固定资产类别 (uldRate: 年折旧率百分数; isUse: 折旧方法, 1 直线法, 0 余额递减法)
        /// </summary>
        public int AddFixedAssetsNature(long idab, string natureCode, string name, decimal uldRate, int isUse)
        {
            return Execute("insert into TFixedAssetsNature (FIDAB, FNatureCode, FName, FUldRate, FIsUse) values (@idab, @code, @name, @rate, @isuse)",
                new SqlParameter("@idab", idab),
                new SqlParameter("@code", natureCode ?? ""),
                new SqlParameter("@name", name ?? ""),
                new SqlParameter("@rate", uldRate),
                new SqlParameter("@isuse", isUse));
        }

        /// <summary>
        /// 删除固定资产类别 (按类别编号)
        /// </summary>
        public int DelFixedAssetsNature(long idab, string natureCode)
        {
            return Execute("delete from TFixedAssetsNature where FIDAB = @idab and FNatureCode = @code",
                new SqlParameter("@idab", idab),
                new SqlParameter("@code", natureCode ?? ""));
        }

        #endregion

        #region 银行对账

        /// <summary>
        /// 保存科目 idAcct 在对账日 brDate 的对账: 未达分录 reminds (TBankRRmind) 与银行有而账上无的补充行 addRows (TBankRAddRows), 先删去该日原有的
        /// </summary>
        public void SaveBR(long idab, long idAcct, DateTime brDate, List<TBillEntryAccount> reminds, List<BRCommonItem> addRows)
        {
            using (SqlConnection conn = new SqlConnection(sqlString))
            {
                conn.Open();
                using (SqlTransaction tran = conn.BeginTransaction())
                {
                    foreach (string table in new[] { "TBankRRmind", "TBankRAddRows" })
                    {
                        Execute(conn, tran, "delete from " + table + " where FIDAB = @idab and FIDAcct = @idacct and FBRDate = @brdate",
                            new SqlParameter("@idab", idab), new SqlParameter("@idacct", idAcct), new SqlParameter("@brdate", brDate.Date));
                    }
                    foreach (TBillEntryAccount entry in reminds)
                    {
                        Execute(conn, tran, "insert into TBankRRmind (FIDAB, FIDAcct, FBRDate, FIDBill, FIDBillEntryAccount, FAmount, FDesc) values (@idab, @idacct, @brdate, @idbill, @identry, @amount, @desc)",
                            new SqlParameter("@idab", idab), new SqlParameter("@idacct", idAcct), new SqlParameter("@brdate", brDate.Date), new SqlParameter("@idbill", entry.FIDBill),
                            new SqlParameter("@identry", entry.FIDBillEntryAccount), new SqlParameter("@amount", entry.FCurAmount * entry.FDC), new SqlParameter("@desc", entry.FDesc ?? ""));
                    }
                    foreach (BRCommonItem row in addRows)
                    {
                        Execute(conn, tran, "insert into TBankRAddRows (FIDAB, FIDAcct, FBRDate, FBillType, FName, FDate, FAmount, FDesc, FBigAcct) values (@idab, @idacct, @brdate, @type, @name, @date, @amount, @desc, @bigacct)",
                            new SqlParameter("@idab", idab), new SqlParameter("@idacct", idAcct), new SqlParameter("@brdate", brDate.Date), new SqlParameter("@type", row.BillType ?? ""),
                            new SqlParameter("@name", row.Name ?? ""), new SqlParameter("@date", row.Date), new SqlParameter("@amount", row.Amount), new SqlParameter("@desc", row.Desc ?? ""), new SqlParameter("@bigacct", row.BigAcct ?? ""));
                    }
                    tran.Commit();
                }
            }
        }

        #endregion

        #region 寄售转采购

        /// <summary>
        /// 删除已转为采购单 idBill 的寄售单 (TConsign.FIsConToPur = idBill) 的科目分录, 随后按采购单重写
        /// </summary>
        public int ConToPurAcctsDelete(long idBill)
        {
            return Execute("delete from TConsignEntryAccount where FIDBill in (select FIDBill from TConsign where FIsConToPur = @idbill and FIsConToPur > 0)",
                new SqlParameter("@idbill", idBill));
        }

        /// <summary>
        /// 删除已转为采购单 idBill 的寄售单 (TConsign.FIsConToPur = idBill) 的存货分录, 随后按采购单重写
        /// </summary>
        public int ConToPurInvsDelete(long idBill)
        {
            return Execute("delete from TConsignEntryInv where FIDBill in (select FIDBill from TConsign where FIsConToPur = @idbill and FIsConToPur > 0)",
                new SqlParameter("@idbill", idBill));
        }

        #endregion

        private int Execute(SqlConnection conn, SqlTransaction tran, string sql, params SqlParameter[] parameters)
        {
            using (SqlCommand command = new SqlCommand(sql, conn, tran))
            {
                command.Parameters.AddRange(parameters);
                return command.ExecuteNonQuery();
            }
        }

        private int Execute(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(sqlString))
            {
                conn.Open();
                return Execute(conn, null, sql, parameters);
            }
        }
    }
}
