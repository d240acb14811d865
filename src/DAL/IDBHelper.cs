/*
 * Declares entity reads and writes that take table and column names from attributes on the class,
 * plus two members that run SQL text directly.
 */
using System.Collections.Generic;
using System.Data;

namespace Checkup.DAL
{
    /// <summary>
    /// 按实体特性（DataTable、DataField）读写数据库
    /// </summary>
    public interface IDBHelper
    {
        int Add<T>(T t) where T : new();

        int AddList<T>(List<T> list) where T : new();

        List<T> QueryAll<T>(string where, string orderby) where T : new();

        /// <summary>
        /// Takes orderby before where, the reverse of QueryAll.
        /// </summary>
        T Query<T>(string orderby, string where) where T : new();

        int Update<T>(T t) where T : new();

        int Delete<T>(T t) where T : new();

        int ExecuteNonQuery(string sql, params object[] values);

        DataTable Query(string sql);
    }
}
