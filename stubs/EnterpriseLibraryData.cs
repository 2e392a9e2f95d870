// Stand-in for Enterprise Library Data: runs stored procedures on MariaDB in place of SQL Server.
using System.Data;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public static Database CreateDatabase(string connectionString, bool isConnectionString)
        {
            return new Database(connectionString);
        }
    }

    public class Database
    {
        private readonly string connectionString;

        public Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(storedProcedureName, conn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                MySqlCommandBuilder.DeriveParameters(cmd);
                // Enterprise Library throws when value and procedure parameter counts differ; this
                // stub doesn't check, so missing values leave parameters unset.
                for (int i = 0; i < parameterValues.Length; i++)
                {
                    cmd.Parameters[i].Value = parameterValues[i];
                }
                DataSet ds = new DataSet();
                new MySqlDataAdapter(cmd).Fill(ds);
                return ds;
            }
        }
    }
}
