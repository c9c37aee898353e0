// Stand-in for SQL Server Management Objects (Microsoft.SqlServer.Management.Smo / .Common), which no registry here serves.
// Only the members that Zero/CustomInstaller.cs uses: the script is split into batches at GO lines, as SMO does,
// and each batch runs through SqlClient on the given connection (here: the SQL Server stand-in).
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace Microsoft.SqlServer.Management.Common
{
    public class ServerConnection
    {
        private readonly SqlConnection connection;

        public ServerConnection(SqlConnection connection)
        {
            this.connection = connection;
        }

        public int ExecuteNonQuery(string sqlCommand)
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            int count = 0;
            foreach (string batch in Regex.Split(sqlCommand, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length == 0)
                {
                    continue;
                }
                using (SqlCommand command = new SqlCommand(batch, connection))
                {
                    count += command.ExecuteNonQuery();
                }
            }
            return count;
        }
    }
}

namespace Microsoft.SqlServer.Management.Smo
{
    using Microsoft.SqlServer.Management.Common;

    public class Server
    {
        public Server(ServerConnection serverConnection)
        {
            ConnectionContext = serverConnection;
        }

        public ServerConnection ConnectionContext { get; private set; }
    }
}
