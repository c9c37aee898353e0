/*
 * Runs the CalcCost stored procedure for one identifier through Entity Framework's entity client,
 * reading and discarding any rows it returns.
 */
using System;
using System.Data;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;

using Zero.Core.Model;
using Zero.Core.Repositories;
using System.Data.Entity.Core;



namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {

        private void SetCost(long IDAB)
        {
            // The "name=" form makes EntityConnection look up the Entities connection string in
            // configuration.
            string connectionString = "name=Entities";

            using (EntityConnection connection = new EntityConnection(connectionString))
            {
                connection.Open();

                try
                {
                    using (EntityCommand cmd = connection.CreateCommand())
                    {
                        // The function import is named with its container prefix.
                        cmd.CommandText = "Entities.CalcCost";
                        cmd.CommandType = CommandType.StoredProcedure;
                        EntityParameter eParam = new EntityParameter();
                        eParam.Value = IDAB.ToString();
                        eParam.ParameterName = "pIDAB";
                        cmd.Parameters.Add(eParam);
                        using (EntityDataReader rdr = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
                        {
                            // Rows are read only to run the procedure to completion; nothing is
                            // kept.
                            while (rdr.Read())
                            {

                            }
                        }
                    }
                }
                catch (EntityException x)
                {
                    // The plain Exception keeps the full text of the original, including its stack
                    // trace, but callers can no longer catch it by type.
                    throw new Exception(x.ToString());
                }
                // If an exception escapes, this is skipped, but the using block still disposes the
                // connection.
                connection.Close();
            }
        }
    }
}
