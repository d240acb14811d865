/*
 * Keeps one OracleCommand for the instance's lifetime: ExecuteParaProcedure opens a connection
 * only for the call, and parameters stay on the command, so a second call sends them again.
 */
using System.Configuration;
using System.Data;
using System.Data.OracleClient;

namespace PageEditor
{
    /// <summary>
    /// 执行带参数的存储过程：参数先加入 OracleCmd，执行后从 OracleCmd 读取输出参数
    /// </summary>
    public class OracleDB
    {
        public OracleCommand OracleCmd { get; } = new OracleCommand();

        public void SetParameters(string name, object value, OracleType type)
        {
            // Direction stays Input, the OracleParameter default; an output parameter needs its
            // Direction set through OracleCmd.Parameters.
            OracleCmd.Parameters.Add(new OracleParameter(name, value) { OracleType = type });
        }

        public void ExecuteParaProcedure(string procedureName)
        {
            using (var conn = new OracleConnection(ConfigurationManager.ConnectionStrings["CheckUp"].ConnectionString))
            {
                conn.Open();
                OracleCmd.Connection = conn;
                OracleCmd.CommandType = CommandType.StoredProcedure;
                OracleCmd.CommandText = procedureName;
                OracleCmd.ExecuteNonQuery();
            }
        }
    }
}
