// Stand-in for System.Data.OracleClient and the Oracle server behind it. No Oracle server can be had
// here, so each command hands on to PostgreSQL through Npgsql. The SQL stays as its callers wrote it;
// only what PostgreSQL lacks is bridged: bare sysdate, a sequence's nextval, stored procedures called with named arguments
// (lower-cased, as PostgreSQL stores unquoted names) and their output values read back into the
// command's parameters. OracleClient.sql supplies dual and sys_guid().
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace System.Data.OracleClient
{
    /// <summary>
    /// Only three provider types exist in this stub; the OracleType of System.Data.OracleClient has
    /// many more, such as Number and DateTime.
    /// </summary>
    public enum OracleType
    {
        Blob,
        Int32,
        VarChar
    }

    public sealed class OracleConnection : IDisposable
    {
        internal readonly NpgsqlConnection Inner;

        public OracleConnection(string connectionString)
        {
            Inner = new NpgsqlConnection(connectionString);
        }

        public ConnectionState State => Inner.State;

        public void Open() => Inner.Open();

        public void Close() => Inner.Close();

        public OracleTransaction BeginTransaction() => new OracleTransaction(Inner.BeginTransaction());

        public void Dispose() => Inner.Dispose();
    }

    public sealed class OracleTransaction
    {
        internal readonly NpgsqlTransaction Inner;

        internal OracleTransaction(NpgsqlTransaction inner)
        {
            Inner = inner;
        }

        public void Commit() => Inner.Commit();

        public void Rollback() => Inner.Rollback();
    }

    public sealed class OracleParameter
    {
        internal OracleType? OracleTypeSet;
        internal DbType? DbTypeSet;

        public OracleParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public int Size { get; set; }

        public OracleType OracleType
        {
            get { return OracleTypeSet ?? OracleType.VarChar; }
            set { OracleTypeSet = value; }
        }

        public DbType DbType
        {
            get { return DbTypeSet ?? DbType.String; }
            set { DbTypeSet = value; }
        }

        internal bool IsInput => Direction == ParameterDirection.Input || Direction == ParameterDirection.InputOutput;

        internal NpgsqlParameter ToNpgsql(string name)
        {
            var p = new NpgsqlParameter(name, Value ?? DBNull.Value);
            if (OracleTypeSet.HasValue)
                p.NpgsqlDbType = OracleTypeSet == OracleType.Blob ? NpgsqlDbType.Bytea
                    : OracleTypeSet == OracleType.Int32 ? NpgsqlDbType.Integer : NpgsqlDbType.Varchar;
            else if (DbTypeSet.HasValue)
                p.DbType = DbTypeSet.Value;
            return p;
        }
    }

    public sealed class OracleParameterCollection : IEnumerable<OracleParameter>
    {
        private readonly List<OracleParameter> _items = new List<OracleParameter>();

        public OracleParameter this[string name] =>
            _items.First(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase));

        public int Count => _items.Count;

        public OracleParameter Add(OracleParameter parameter)
        {
            _items.Add(parameter);
            return parameter;
        }

        public OracleParameter AddWithValue(string name, object value) => Add(new OracleParameter(name, value));

        public IEnumerator<OracleParameter> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class OracleCommand
    {
        private static readonly Regex BareSysdate = new Regex(@"\bsysdate\b(?!\s*\()", RegexOptions.IgnoreCase);
        private static readonly Regex NextVal = new Regex(@"\b(\w+)\.nextval\b", RegexOptions.IgnoreCase);

        public OracleCommand()
        {
        }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public OracleConnection Connection { get; set; }
        public OracleTransaction Transaction { get; set; }
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        public int ExecuteNonQuery()
        {
            if (CommandType != CommandType.StoredProcedure)
                return Build().ExecuteNonQuery();
            using (var reader = Build().ExecuteReader())
            {
                if (reader.Read())
                {
                    foreach (var p in Parameters.Where(p => p.Direction != ParameterDirection.Input))
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            if (string.Equals(reader.GetName(i), p.ParameterName, StringComparison.OrdinalIgnoreCase))
                                p.Value = reader.GetValue(i);
                        }
                    }
                }
            }
            return -1;
        }

        internal NpgsqlCommand Build()
        {
            var cmd = new NpgsqlCommand { Connection = Connection.Inner, Transaction = Transaction?.Inner };
            if (CommandType == CommandType.StoredProcedure)
            {
                // A procedure becomes a function call in named notation; its out parameters come
                // back as the columns of the single row it returns.
                var args = new List<string>();
                foreach (var p in Parameters.Where(p => p.IsInput))
                {
                    string name = p.ParameterName.ToLowerInvariant();
                    args.Add(string.Format("{0} => @{0}", name));
                    cmd.Parameters.Add(p.ToNpgsql(name));
                }
                // The real provider calls the procedure by name with its bound parameters; here,
                // for CommandText save_main with input P_ID and output P_MSG, the text becomes
                // "select * from save_main(p_id => @p_id)", and ExecuteNonQuery copies the p_msg
                // column of the first row into P_MSG.
                cmd.CommandText = string.Format("select * from {0}({1})", CommandText, string.Join(", ", args));
            }
            else
            {
                // The real provider sends the text to Oracle unchanged; here "select s_id.nextval,
                // sysdate from dual" becomes "select nextval('s_id'), localtimestamp(0) from
                // dual", while sysdate followed by "(" is left alone.
                cmd.CommandText = NextVal.Replace(BareSysdate.Replace(CommandText, "localtimestamp(0)"), "nextval('$1')");
                foreach (var p in Parameters)
                    cmd.Parameters.Add(p.ToNpgsql(p.ParameterName));
            }
            return cmd;
        }
    }

    public sealed class OracleDataAdapter
    {
        private readonly OracleCommand _command;

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            _command = selectCommand;
        }

        public int Fill(DataSet dataSet) => new NpgsqlDataAdapter(_command.Build()).Fill(dataSet);

        public int Fill(DataTable dataTable) => new NpgsqlDataAdapter(_command.Build()).Fill(dataTable);
    }
}
