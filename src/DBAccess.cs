/*
 * Builds ADO.NET objects from the "DBAccess" connection string and runs SQL text through them.
 * CreateInstance reads the provider and connection text once; each ExecuteQuery call then makes
 * its own connection, command and adapter from them and disposes all three.
 */
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace DataAccessServices
{
    /// <summary>
    /// Runs queries on the database named by the connection string "DBAccess" in the program's config,
    /// through the provider that the connection string names.
    /// </summary>
    public class DBAccess
    {
        private readonly DbProviderFactory factory;
        private readonly string connectionString;

        /// <summary>
        /// Private, so instances come only from CreateInstance.
        /// </summary>
        private DBAccess(DbProviderFactory factory, string connectionString)
        {
            this.factory = factory;
            this.connectionString = connectionString;
        }

        public static DBAccess CreateInstance()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["DBAccess"];
            // Throws if the config has no "DBAccess" entry, since settings is then null.
            return new DBAccess(DbProviderFactories.GetFactory(settings.ProviderName), settings.ConnectionString);
        }

        public void ExecuteQuery(string sql, out DataSet dataSet)
        {
            dataSet = new DataSet();
            using (DbConnection connection = factory.CreateConnection())
            using (DbCommand command = connection.CreateCommand())
            using (DbDataAdapter adapter = factory.CreateDataAdapter())
            {
                connection.ConnectionString = connectionString;
                command.CommandText = sql;
                adapter.SelectCommand = command;
                // Fill opens the closed connection itself and closes it afterwards, so no Open
                // call is needed; each result set becomes one table.
                adapter.Fill(dataSet);
            }
        }
    }
}
