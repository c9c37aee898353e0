using System.Configuration;
using System.Data.SqlClient;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// 数据库备份、还原, 删除公司的全部数据
    /// </summary>
    public class DBOperateRepository : IDBOperateRepository
    {
        private string sqlString = ConfigurationManager.ConnectionStrings["ApplicationServices"].ConnectionString;

        //公司数据所在的表 (都有 FIDAB)
        private static readonly string[] companyTables = new string[]
        {
            "TAccessRight", "TAccount", "TAccountLevel", "TBankRAddRows", "TBankRRmind", "TBill", "TBillCategory", "TBillCategoryEntry",
            "TBillCategoryTotal", "TBillColor", "TBillColorEntry", "TBillEntryAccount", "TBillEntryInv", "TBillLocation", "TBillLocationEntry",
            "TBillLocationTotal", "TBillSize", "TBillSizeEntry", "TBudget", "TBusinessEntity", "TCategory", "TColor", "TConsign",
            "TConsignEntryAccount", "TConsignEntryInv", "TConsignLocation", "TConsignLocationEntry", "TConsignLocationTotal", "TCurrency",
            "TDepartment", "TEmployee", "TFixedAssets", "TFixedAssetsNature", "TInvCategory", "TInvLocation", "TInventory", "TLocation",
            "TOperate", "TOrder", "TOrderEntryAccount", "TOrderEntryInv", "TProject", "TSalesCust", "TSize", "TSubscribe", "TSystemProfile",
            "TAccountBook"
        };

        public void BackUp(string path)
        {
            Execute("BACKUP DATABASE [" + DatabaseName() + "] TO DISK = @path WITH INIT", path);
        }

        public void Restore(string path)
        {
            Execute("USE master; RESTORE DATABASE [" + DatabaseName() + "] FROM DISK = @path WITH REPLACE", path);
        }

        public void DeleteCompany(long IDAB)
        {
            using (SqlConnection connection = new SqlConnection(sqlString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    string sql = "DELETE FROM TUser WHERE FIDUser IN (SELECT FIDUser FROM TUserAccount WHERE FIDAB = @IDAB); DELETE FROM TUserAccount WHERE FIDAB = @IDAB;";
                    foreach (string table in companyTables)
                    {
                        sql += " DELETE FROM " + table + " WHERE FIDAB = @IDAB;";
                    }
                    SqlCommand command = new SqlCommand(sql, connection, transaction);
                    command.Parameters.AddWithValue("@IDAB", IDAB);
                    command.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
        }

        private string DatabaseName()
        {
            return new SqlConnectionStringBuilder(sqlString).InitialCatalog;
        }

        private void Execute(string sql, string path)
        {
            using (SqlConnection connection = new SqlConnection(sqlString))
            {
                connection.Open();
                SqlCommand command = new SqlCommand(sql, connection);
                command.Parameters.AddWithValue("@path", path);
                command.ExecuteNonQuery();
            }
        }
    }
}
