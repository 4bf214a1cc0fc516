// Stand-in for Enterprise Library's Data block (Microsoft.Practices.EnterpriseLibrary.Data), which NuGet
// does not serve: only the members that src/DBComponent.cs calls. The ADO.NET provider that the
// caller's config registers does the work.
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        /// <summary>
        /// Opens the connectionStrings entry that &lt;dataConfiguration defaultDatabase="..."/&gt; names,
        /// through the provider factory registered under its providerName.
        /// </summary>
        public static Database CreateDatabase()
        {
            // The section is cast to a plain IDictionary, so the config must register a handler
            // that yields a dictionary. Enterprise Library reads dataConfiguration as its own
            // DatabaseSettings section.
            IDictionary section = (IDictionary)ConfigurationManager.GetSection("dataConfiguration");
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[(string)section["defaultDatabase"]];
            return new Database(DbProviderFactories.GetFactory(settings.ProviderName), settings.ConnectionString);
        }
    }

    /// <summary>
    /// Enterprise Library's Database is abstract, and providers derive from it. This stub is one
    /// concrete class, built directly from a provider factory and a connection string.
    /// </summary>
    public class Database
    {
        private readonly DbProviderFactory factory;
        private readonly string connectionString;

        public Database(DbProviderFactory factory, string connectionString)
        {
            this.factory = factory;
            this.connectionString = connectionString;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return CreateCommand(CommandType.StoredProcedure, storedProcedureName);
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            return CreateCommand(CommandType.Text, query);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            AddParameter(command, name, dbType, ParameterDirection.Input, 0, value);
        }

        public void AddOutParameter(DbCommand command, string name, DbType dbType, int size)
        {
            AddParameter(command, name, dbType, ParameterDirection.Output, size, null);
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (Open(command))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns every result set of the command, as Table, Table1, ... in the order they come.
        /// </summary>
        public DataSet ExecuteDataSet(DbCommand command)
        {
            using (Open(command))
            {
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.SelectCommand = command;
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }

        private DbCommand CreateCommand(CommandType commandType, string commandText)
        {
            DbCommand command = factory.CreateCommand();
            command.CommandType = commandType;
            command.CommandText = commandText;
            return command;
        }

        private static void AddParameter(DbCommand command, string name, DbType dbType, ParameterDirection direction, int size, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Direction = direction;
            parameter.Size = size;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }

        private DbConnection Open(DbCommand command)
        {
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            command.Connection = connection;
            return connection;
        }
    }
}
