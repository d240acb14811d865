// Stand-in for Websharp.Data's OracleDataAccess and QueryParameterCollection, which no registry
// serves. It runs its commands through the System.Data.OracleClient stand-in, on the connection
// string named CheckUp in the host's App.config.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;
using System.Linq;

namespace Websharp.Data
{
    public class QueryParameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public DbType DbType { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public int Size { get; set; }
    }

    public class QueryParameterCollection : List<QueryParameter>
    {
        public QueryParameter this[string name] =>
            this.First(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

        public QueryParameter Add(string name, object value, DbType dbType)
        {
            var parameter = new QueryParameter { Name = name, Value = value, DbType = dbType };
            Add(parameter);
            return parameter;
        }
    }

    public class OracleDataAccess
    {
        private readonly OracleConnection _connection =
            new OracleConnection(ConfigurationManager.ConnectionStrings["CheckUp"].ConnectionString);

        public bool IsClosed => _connection.State == ConnectionState.Closed;

        public void Open() => _connection.Open();

        public void Close() => _connection.Close();

        public DataSet ExecuteDataset(string sql) => ExecuteDataset(CommandType.Text, sql);

        public DataSet ExecuteDataset(CommandType commandType, string sql)
        {
            var ds = new DataSet();
            Run(new OracleCommand(sql, _connection) { CommandType = commandType }, cmd => new OracleDataAdapter(cmd).Fill(ds));
            return ds;
        }

        public int ExecuteNonQuery(string sql) => ExecuteNonQuery(CommandType.Text, sql, new QueryParameterCollection());

        public int ExecuteNonQuery(CommandType commandType, string sql, QueryParameterCollection parameters)
        {
            var cmd = new OracleCommand(sql, _connection) { CommandType = commandType };
            foreach (var p in parameters)
                cmd.Parameters.Add(new OracleParameter(p.Name, p.Value) { DbType = p.DbType, Direction = p.Direction, Size = p.Size });
            int rows = Run(cmd, c => c.ExecuteNonQuery());
            foreach (var p in parameters.Where(p => p.Direction != ParameterDirection.Input))
                p.Value = cmd.Parameters[p.Name].Value;
            return rows;
        }

        /// <summary>
        /// Runs the command on the open connection, or opens and closes it around the command.
        /// </summary>
        private int Run(OracleCommand cmd, Func<OracleCommand, int> work)
        {
            bool opened = IsClosed;
            if (opened)
                Open();
            try
            {
                return work(cmd);
            }
            finally
            {
                if (opened)
                    Close();
            }
        }
    }
}
