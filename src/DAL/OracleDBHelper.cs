/*
 * Builds Oracle SQL from entity classes by reflection: TableName reads the class's
 * DataTableAttribute, and Fields gives the public properties carrying DataFieldAttribute; insert,
 * select and update list columns in that order. Add, AddList, Update and Delete pass Write a
 * callback that fills one command per entity. Write runs those commands in one transaction and
 * turns any exception into a rollback and a result of 0. Values travel as :p0, :p1 … parameters
 * numbered by AddParameter.
 */
using CheckUpBE;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;
using System.Linq;
using System.Reflection;

namespace Checkup.DAL
{
    /// <summary>
    /// 按实体特性读写 Oracle：表名取自 DataTable，列取自 DataField（含继承的属性），值以参数传递
    /// </summary>
    public class OracleDBHelper : IDBHelper
    {
        /// <summary>
        /// Read when the helper is constructed; with no CheckUp connection string configured, the
        /// lookup gives null and construction throws.
        /// </summary>
        private readonly string _connectionString = ConfigurationManager.ConnectionStrings["CheckUp"].ConnectionString;

        /// <summary>
        /// 增加实体，返回写入的行数，失败返回 0
        /// </summary>
        public int Add<T>(T t) where T : new()
        {
            return AddList(new List<T> { t });
        }

        /// <summary>
        /// 在一个事务中增加整个列表；保存成功返回正数（空列表也算保存成功），失败回滚并返回 0
        /// </summary>
        public int AddList<T>(List<T> list) where T : new()
        {
            // Returns 1 without opening a connection, so an empty save counts as success.
            if (list.Count == 0)
                return 1;
            return Write(list, (t, cmd) =>
            {
                var columns = new List<string>();
                var values = new List<string>();
                foreach (var f in Fields(typeof(T)))
                {
                    object value = f.Property.GetValue(t);
                    columns.Add(f.Field.ColumnName);
                    // Unset means null or the type's default value: an int of 0 with a
                    // DefaultValue takes that SQL expression, while an int of 0 without one is
                    // sent as a parameter.
                    bool unset = value == null || (value.GetType().IsValueType && value.Equals(Activator.CreateInstance(value.GetType())));
                    // A default goes into the SQL text and uses no parameter, so numbering stays
                    // contiguous: three fields with the middle one defaulted give (:p0, sysdate,
                    // :p1).
                    values.Add(unset && f.Field.DefaultValue != null ? f.Field.DefaultValue : AddParameter(cmd, value));
                }
                cmd.CommandText = string.Format("insert into {0} ({1}) values ({2})", TableName(typeof(T)), string.Join(", ", columns), string.Join(", ", values));
            });
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        public List<T> QueryAll<T>(string where, string orderby) where T : new()
        {
            var fields = Fields(typeof(T));
            // An empty where reads every row through 1=1; where and orderby go in verbatim, so
            // they must use column names, not property names.
            string sql = string.Format("select {0} from {1} where {2}", string.Join(", ", fields.Select(f => f.Field.ColumnName)), TableName(typeof(T)), string.IsNullOrEmpty(where) ? "1=1" : where);
            if (!string.IsNullOrEmpty(orderby))
                sql += " order by " + orderby;
            var list = new List<T>();
            foreach (DataRow row in Query(sql).Rows)
            {
                T t = new T();
                fields.ForEach(f =>
                {
                    object value = row[f.Field.ColumnName];
                    // DBNull leaves the value that new T() set; other values are converted, e.g. a
                    // NUMBER read as decimal becomes an int for an int property.
                    if (value != DBNull.Value)
                        f.Property.SetValue(t, Convert.ChangeType(value, f.Property.PropertyType));
                });
                list.Add(t);
            }
            return list;
        }

        /// <summary>
        /// 查询第一个符合条件的实体，没有则返回 null
        /// </summary>
        public T Query<T>(string orderby, string where) where T : new()
        {
            // Passes its arguments to QueryAll in swapped order; every matching row is read before
            // the first is taken, and no match gives default(T).
            return QueryAll<T>(where, orderby).FirstOrDefault();
        }

        /// <summary>
        /// 按主键修改除主键和不可修改列以外的所有列
        /// </summary>
        public int Update<T>(T t) where T : new()
        {
            // Returns 0 both when no row has the key and when the command fails.
            return Write(new List<T> { t }, (item, cmd) =>
            {
                // No DefaultValue applies here, so null and zero are written as they are; ToList
                // adds the SET parameters before KeyCondition adds the key's, so with two SET
                // columns the key is :p2.
                var sets = Fields(typeof(T)).Where(f => !f.Field.PrimaryKey && f.Field.CanModify)
                    .Select(f => string.Format("{0} = {1}", f.Field.ColumnName, AddParameter(cmd, f.Property.GetValue(item)))).ToList();
                cmd.CommandText = string.Format("update {0} set {1} where {2}", TableName(typeof(T)), string.Join(", ", sets), KeyCondition(item, cmd));
            });
        }

        /// <summary>
        /// 按主键删除
        /// </summary>
        public int Delete<T>(T t) where T : new()
        {
            return Write(new List<T> { t }, (item, cmd) =>
                cmd.CommandText = string.Format("delete from {0} where {1}", TableName(typeof(T)), KeyCondition(item, cmd)));
        }

        /// <summary>
        /// 执行 SQL，values 依次作为参数 :p0、:p1 …… 传递
        /// </summary>
        public int ExecuteNonQuery(string sql, params object[] values)
        {
            // No transaction or catch here: errors reach the caller, unlike the entity writes,
            // which return 0.
            using (var conn = new OracleConnection(_connectionString))
            {
                conn.Open();
                var cmd = new OracleCommand(sql, conn);
                foreach (object value in values)
                    AddParameter(cmd, value);
                return cmd.ExecuteNonQuery();
            }
        }

        public DataTable Query(string sql)
        {
            using (var conn = new OracleConnection(_connectionString))
            {
                conn.Open();
                var dt = new DataTable();
                new OracleDataAdapter(new OracleCommand(sql, conn)).Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// 在一个事务中为每个实体执行一条命令，返回影响的行数，出错时回滚并返回 0
        /// </summary>
        private int Write<T>(List<T> list, Action<T, OracleCommand> build)
        {
            // One connection and one transaction serve the whole list; each entity gets a fresh
            // command, so its parameters start again at :p0.
            using (var conn = new OracleConnection(_connectionString))
            {
                conn.Open();
                var tran = conn.BeginTransaction();
                try
                {
                    int rows = 0;
                    foreach (T t in list)
                    {
                        var cmd = new OracleCommand { Connection = conn, Transaction = tran };
                        // build runs inside try, so a class without DataTableAttribute, or, for
                        // Update and Delete, without exactly one PrimaryKey property, also ends in
                        // a rollback and 0.
                        build(t, cmd);
                        rows += cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                    return rows;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return 0;
                }
            }
        }

        private static string AddParameter(OracleCommand cmd, object value)
        {
            string name = "p" + cmd.Parameters.Count;
            cmd.Parameters.AddWithValue(name, value);
            return ":" + name;
        }

        private static string KeyCondition(object t, OracleCommand cmd)
        {
            var key = Fields(t.GetType()).Single(f => f.Field.PrimaryKey);
            return string.Format("{0} = {1}", key.Field.ColumnName, AddParameter(cmd, key.Property.GetValue(t)));
        }

        private static string TableName(Type type)
        {
            // DataTableAttribute is declared with Inherited = false, so a subclass of an entity
            // finds none unless it declares its own; the lookup then gives null and this line
            // throws.
            return type.GetCustomAttribute<DataTableAttribute>().TableName;
        }

        private static List<(PropertyInfo Property, DataFieldAttribute Field)> Fields(Type type)
        {
            return type.GetProperties()
                .Select(p => (Property: p, Field: p.GetCustomAttribute<DataFieldAttribute>()))
                .Where(f => f.Field != null).ToList();
        }
    }
}
