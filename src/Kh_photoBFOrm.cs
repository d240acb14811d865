/*
 * Reads, inserts, updates and deletes rows of the kh_photo table for one customer id (CID) in two
 * ways. The first way runs SQL text on the OracleDataAccess held in oda, which all the methods
 * share. The second way calls stored procedures through a new OracleDB made for each call. The
 * string-returning write methods catch any exception and hand back its message, or an empty string
 * on success, and they close oda in finally. The methods that take ref errString read an output
 * flag from the procedure; for any flag other than "0" they pass the code and worker id to
 * c_error_get_string_and_ins_log and copy the text it returns into errString. GetImageByCid turns
 * the first stored PHOTO into an Image that does not depend on the row's bytes.
 */
using System;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.OracleClient;

using Websharp.Data;
using CheckUpBE;
using System.Drawing;


namespace PageEditor 
{
    public class Kh_photoBFOrm
    {
        /// <summary>
        /// Created once per instance and used by every direct-SQL method; the write methods open it
        /// only when IsClosed is true and close it again when they finish.
        /// </summary>
        OracleDataAccess oda = null;
        public Kh_photoBFOrm()
        {
            oda = new OracleDataAccess();
        }
        /// <summary>
        /// 通过客户ｉｄ查询客户照片
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        public DataTable GetDateByID(int cid)
        {
            // Selects every column of every row for the customer, so the table can hold several
            // rows or none; Tables[0] is the only result set of this one select.
            string sql = "select  PHOTO_ID , CID , PHOTO , CREATE_BY , MODIFY_BY , CREATETIME , MODIFYTIME , USE_STATE_ID , PHOTO_MEMO from kh_photo where CID = " + cid;
            DataSet ds = this.oda.ExecuteDataset(CommandType.Text, sql);
            DataTable dataTable = ds.Tables[0];
            return dataTable;
        }

        /// <summary>
        /// 删除客户照片
        /// </summary>
        /// <param name="cId"></param>
        /// <returns></returns>
        public String DeleteKhPic(int cId) 
        {
            
            // Stays empty on success; when any step in the try throws, it is replaced with the
            // exception's message instead of the exception reaching the caller.
            String error = string.Empty;
            try
            {
                
                // Removes every photo row of the customer, not a single PHOTO_ID.
                string sql = string.Format(
                "  delete from KH_PHOTO t where t.cid = {0} ",
                cId
                );

                // Opening only when closed lets the call reuse a connection that is already open;
                // either way the finally below closes it.
                if (this.oda.IsClosed)
                {
                    this.oda.Open();
                }
                this.oda.ExecuteNonQuery(sql);
            }
            catch (Exception ee)
            {
                error = ee.Message;
            }
            finally
            {
                // Runs after success and after failure alike, including when Open itself throws,
                // so a connection opened here is not left open.
                this.oda.Close();
            }
            return error;
        }
        /// <summary>
        /// 新增客户照片
        /// </summary>
        /// <param name="kh_photoBE"></param>
        /// <returns></returns>
        public String AddKhPic(Kh_photoBE kh_photoBE) 
        {
            String error = string.Empty;
            try
            {               
                // The values travel as parameters; MODIFYTIME stays empty until the photo is
                // changed.
                string sql = "  insert into kh_photo (PHOTO_ID, CID, PHOTO, CREATE_BY, MODIFY_BY, CREATETIME, USE_STATE_ID, PHOTO_MEMO) values  (seq_kh_photo.nextval, " +
                            " :p_cid, " +
                            " :p_photo, " +
                            " :p_create_by, " +
                            " :p_modify_by, " +
                            "    sysdate,     1, " +
                            " :p_photo_memo ) ";
                // Parameter names match the :p_ placeholders without the colon; PHOTO_ID comes
                // from the sequence and CREATETIME from sysdate, so neither is taken from the
                // bean.
                QueryParameterCollection para_qc = new QueryParameterCollection();
                para_qc.Add("p_cid", kh_photoBE.Cid, DbType.Int32);
                para_qc.Add("p_photo", kh_photoBE.Photo, DbType.Binary);
                para_qc.Add("p_create_by", kh_photoBE.Create_by, DbType.Int32);
                para_qc.Add("p_modify_by", kh_photoBE.Modify_by, DbType.Int32);
                // The cast to object lets ?? pick between a string and DBNull.Value, so a null
                // memo is stored as a database NULL.
                para_qc.Add("p_photo_memo", (object)kh_photoBE.Photo_memo ?? DBNull.Value, DbType.String);

                if (this.oda.IsClosed)
                {
                    this.oda.Open();
                }
                this.oda.ExecuteNonQuery(CommandType.Text, sql, para_qc);
            }
            catch (Exception ee)
            {
                error = ee.Message;
            }
            finally
            {
                this.oda.Close();
            }
            return error;
        }
        /// <summary>
        /// 修改客户照片
        /// </summary>
        /// <param name="kh_photoBE"></param>
        /// <returns></returns>
        public String UpdateKhPic(Kh_photoBE kh_photoBE)
        {
            String error = string.Empty;
            try
            {
                // Changes every row with the given CID, stamps MODIFYTIME with the database clock
                // and leaves CREATE_BY, CREATETIME and PHOTO_MEMO untouched.
                string sql = "  update KH_PHOTO set " +
                    " PHOTO = :p_photo, " +   
                    " MODIFY_BY = :p_modify_by," +
                     " MODIFYTIME = sysdate " +
                     " where CID = :p_cid ";
                QueryParameterCollection para_qc = new QueryParameterCollection();
                para_qc.Add("p_photo", kh_photoBE.Photo, DbType.Binary);
                para_qc.Add("p_modify_by", kh_photoBE.Modify_by, DbType.Int32);
                para_qc.Add("p_cid", kh_photoBE.Cid, DbType.Int32);
                if (this.oda.IsClosed)
                {
                    this.oda.Open();
                }
                this.oda.ExecuteNonQuery(CommandType.Text, sql, para_qc);
            }
            catch (Exception ee)
            {
                error = ee.Message;
            }
            finally
            {
                this.oda.Close();
            }
            return error;
        }
        /// <summary>
        /// 通過Ｃｉｄ获取照片
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        public DataTable GetPhotoByCId(int cId)
        {
            // Runs the same query as GetDateByID, built with string.Format and passed to the
            // ExecuteDataset overload that takes only the SQL text.
            string sql = string.Format("select  PHOTO_ID , CID , PHOTO , CREATE_BY , MODIFY_BY , CREATETIME , MODIFYTIME , USE_STATE_ID , PHOTO_MEMO from kh_photo where CID ={0}",cId);
            DataTable dataTable = this.oda.ExecuteDataset(sql).Tables[0];
            return dataTable;
        }

        /// <summary>
        /// 通过cId获取照片
        /// </summary>
        /// <param name="cId"></param>
        /// <returns></returns>
        public Image GetImageByCid(int cId)
        {
            Image ima = null;
            // Only the PHOTO column is selected, so Rows[0][0] below is that column of the first
            // row.
            string sql = "select PHOTO from KH_PHOTO where cid=" + cId;
            DataTable dataTable = this.oda.ExecuteDataset(sql).Tables[0];
            // Returns null when there is no row, when PHOTO is NULL, or when it holds zero bytes;
            // if the customer has several rows, only the first row returned is used.
            if (dataTable.Rows.Count > 0)
            {
                if (dataTable.Rows[0][0] != DBNull.Value)
                {
                    // The cast requires the column to arrive as a byte array.
                    Byte[] b = (Byte[])dataTable.Rows[0][0];
                    if (b.Length != 0)
                    {
                        MemoryStream ms = new MemoryStream(b, true);
                        ms.Write(b, 0, b.Length);
                        // Bitmap reads the stream from its start. The image is copied so that it
                        // no longer needs the stream, which is closed right after.
                        Bitmap bitmap = new Bitmap(ms);
                        ima = new Bitmap(bitmap);
                        bitmap.Dispose();
                        ms.Close();
                    }
                }
            }
            return ima;
        }


        /// <summary>
        /// 插入客户照片
        /// </summary>
        /// <param name="bean"></param>
        /// <param name="errString"></param>
        /// <param name="workID"></param>
        public void Insert(Kh_photoBE bean, ref string errString, Int32 workID)
        {
            // A separate OracleDB is created for each call, so the stored-procedure work does not
            // go through oda.
            OracleDB odb = new OracleDB();
            // "0" is the success value and also the initial value of the p_flag parameter.
            string result = "0";
            odb.SetParameters("p_CID", bean.Cid, OracleType.Int32);//编号
            odb.SetParameters("p_PHOTO", bean.Photo, OracleType.Blob);//照片
            odb.SetParameters("p_CREATE_BY", bean.Create_by, OracleType.Int32);//创建人
            // The usage state comes from the caller here, while AddKhPic always writes 1.
            odb.SetParameters("p_USE_STATE_ID", bean.Use_state_id, OracleType.Int32);//使用状态
            odb.SetParameters("p_PHOTO_MEMO", bean.Photo_memo, OracleType.VarChar);//照片注记
            odb.SetParameters("p_flag", result, OracleType.VarChar);
            // Marking p_flag as output and giving it a size of 100 gives the provider room to
            // return the procedure's flag string.
            odb.OracleCmd.Parameters["p_flag"].Direction = ParameterDirection.Output;//不输入
            odb.OracleCmd.Parameters["p_flag"].Size = 100;//长度
            // No try surrounds these calls, so an exception from ExecuteParaProcedure goes to the
            // caller and errString is left unchanged.
            odb.ExecuteParaProcedure("ins_kh_photo");//执行add存储过程
            result = odb.OracleCmd.Parameters["p_flag"].Value.ToString();//接收返回的值
            // For example, a flag of "0" leaves errString as the caller passed it, while any other
            // flag sends that flag as p_error_code to the lookup procedure.
            if (result != "0")
            {
                QueryParameterCollection para_qc = new QueryParameterCollection();
                para_qc.Add("p_error_code", result, DbType.String);
                // The caller's errString is the initial value, but the parameter is switched to
                // output with room for 300 characters, so the procedure fills it.
                para_qc.Add("p_error_String", errString, DbType.String);
                para_qc.Add("p_worker_id", workID, DbType.Int32);
                para_qc["p_error_String"].Direction = ParameterDirection.Output;
                para_qc["p_error_String"].Size = 300;
                // oda is opened and closed around this single procedure call.
                this.oda.Open();
                this.oda.ExecuteNonQuery(CommandType.StoredProcedure, "c_error_get_string_and_ins_log", para_qc);
                this.oda.Close();
                // This replaces whatever errString held on entry with the text the procedure
                // returned for the error code.
                errString = para_qc["p_error_String"].Value.ToString();
            }
        }
        /// <summary>
        /// 修改客户照片
        /// </summary>
        /// <param name="bean"></param>
        /// <param name="errString"></param>
        /// <param name="workID"></param>
        public void UpDate(Kh_photoBE bean, ref string errString, Int32 workID)
        {
            // Follows the same flag-then-error-lookup sequence as Insert, but calls upd_kh_photo
            // with only the customer id, photo and modifying user.
            OracleDB odb = new OracleDB();
            string result = "0";
            odb.SetParameters("p_cid", bean.Cid, OracleType.Int32);//编号
            odb.SetParameters("p_photo", bean.Photo, OracleType.Blob);//照片
            odb.SetParameters("p_modify_by", bean.Modify_by, OracleType.Int32);//修改人
            odb.SetParameters("p_flag", result, OracleType.VarChar);
            odb.OracleCmd.Parameters["p_flag"].Direction = ParameterDirection.Output;//不输入
            odb.OracleCmd.Parameters["p_flag"].Size = 100;//长度
            odb.ExecuteParaProcedure("upd_kh_photo");//执行upd存储过程
            result = odb.OracleCmd.Parameters["p_flag"].Value.ToString();//接收返回的值
            if (result != "0")
            {
                QueryParameterCollection para_qc = new QueryParameterCollection();
                para_qc.Add("p_error_code", result, DbType.String);
                para_qc.Add("p_error_String", errString, DbType.String);
                para_qc.Add("p_worker_id", workID, DbType.Int32);
                para_qc["p_error_String"].Direction = ParameterDirection.Output;
                para_qc["p_error_String"].Size = 300;
                this.oda.Open();
                this.oda.ExecuteNonQuery(CommandType.StoredProcedure, "c_error_get_string_and_ins_log", para_qc);
                this.oda.Close();
                errString = para_qc["p_error_String"].Value.ToString();
            }
        }
        /// <summary>
        /// 删除客户照片
        /// </summary>
        /// <param name="bean"></param>
        /// <param name="errString"></param>
        /// <param name="workID"></param>
        public void Delete(Kh_photoBE bean, ref string errString, Int32 workID)
        {
            // Only bean.Cid is read, so every other field of the bean is ignored; del_kh_photo
            // reports its result through the same p_flag handling as Insert and UpDate.
            OracleDB odb = new OracleDB();
            string result = "0";
            odb.SetParameters("p_CID", bean.Cid, OracleType.Int32);//编号
            odb.SetParameters("p_flag", result, OracleType.VarChar);
            odb.OracleCmd.Parameters["p_flag"].Direction = ParameterDirection.Output;//不输入
            odb.OracleCmd.Parameters["p_flag"].Size = 100;//长度
            odb.ExecuteParaProcedure("del_kh_photo");//执行del存储过程
            result = odb.OracleCmd.Parameters["p_flag"].Value.ToString();//接收返回的值
            if (result != "0")
            {
                QueryParameterCollection para_qc = new QueryParameterCollection();
                para_qc.Add("p_error_code", result, DbType.String);
                para_qc.Add("p_error_String", errString, DbType.String);
                para_qc.Add("p_worker_id", workID, DbType.Int32);
                para_qc["p_error_String"].Direction = ParameterDirection.Output;
                para_qc["p_error_String"].Size = 300;
                this.oda.Open();
                this.oda.ExecuteNonQuery(CommandType.StoredProcedure, "c_error_get_string_and_ins_log", para_qc);
                this.oda.Close();
                errString = para_qc["p_error_String"].Value.ToString();
            }
        }
    }
}
