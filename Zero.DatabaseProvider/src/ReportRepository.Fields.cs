/*
 * Holds the report repository's shared state: a raw SQL connection string and an Entities context,
 * both set when an instance is created.
 */
using System.Configuration;
using System.Data.SqlClient;
using Zero.Core.Repositories;
using Zero.Core.Model;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {
        private string sqlString = ConfigurationManager.ConnectionStrings["ApplicationServices"].ConnectionString;
        private Entities entities = new Entities();

        public ReportRepository()
        {
        }
    }
}
