/*
 * Reads page items and one registration's record through an OracleDataAccess instance and turns
 * them into display values. GetZybModuleResultValueSet loads the items of the page coded ZYB, the
 * client record with its dictionary codes mapped to names, and the harmful-factor dictionary. It
 * passes both lookup tables back through ref parameters and fills each item's RealValue from its
 * VALUE text. GetZyb_ZdbList returns the names in one dictionary category, and GetStringValue
 * returns the first cell of any query.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Websharp.Data;
namespace PageEditor
{
    public class zybBFOrm
    {
        OracleDataAccess oda;

        public zybBFOrm()
        {
            oda = new OracleDataAccess();
        }

        /// <summary>
        /// 获取ZYB常规体检内网页面的数据集
        /// </summary>
        /// <param name="reg_Id"></param>
        /// <returns></returns>
        public DataTable GetZybModuleResultValueSet(int reg_Id, 
            ref DataTable zybTypeDT_Obj /*职业表的数据*/, 
            ref DataTable HarmFulFactorsDT_Obj /*危害因素中间表数据*/)
        {
            //情况汇总表
            string sqlZybPageInfo = @" select t.pageid as 问卷表id,t.moduleid as 模块表ID,t.groupid as 栏目表ID,t.name,t.id,t.code,t.value, '' as RealValue from Q_PAGE inner join Q_ITEM t on Q_PAGE.Id = t.Pageid
                            where Q_PAGE.code = 'ZYB' ";
            // Each item row gets an empty RealValue column, which the loop below fills; items it
            // skips keep the empty string.
            DataTable PageZyb_DT = oda.ExecuteDataset(sqlZybPageInfo).Tables[0];

            //情况明细表
            string _sql = @" select t.workyears,t.harmfulyears,
                     (select name from wz_zdb where WZ_ZDFLB_ID = 10001 and WZ_ZDB_ID=t.workertype) as workertype,
                     (select name from wz_zdb where WZ_ZDFLB_ID = 10002 and WZ_ZDB_ID=t.workshop) as workshop,
                     (select name from wz_zdb where WZ_ZDFLB_ID = 10003 and WZ_ZDB_ID=t.industrytype) as industrytype,
                     t.harmfulfactors from kh_client_zyb t 
                     where t.regid = " + reg_Id;
            // Subqueries swap the stored workertype, workshop and industrytype codes for their
            // wz_zdb names, while harmfulfactors stays as raw codes. Only the first row is read
            // later, and with no row every record-based value stays empty.
            DataTable zyb_dt = oda.ExecuteDataset(_sql).Tables[0];

            // The caller receives the same table that the loop below reads.
            zybTypeDT_Obj = zyb_dt;

            string _sql_temp = @"  select  WZ_ZDB_ID , NAME  from wz_zdb where WZ_ZDFLB_ID = 10004 ";
            DataTable HarmFulFactors_dt = oda.ExecuteDataset(_sql_temp).Tables[0];

            HarmFulFactorsDT_Obj = HarmFulFactors_dt;

            string sqlcommand = string.Empty;
            for (int i = 0; i < PageZyb_DT.Rows.Count; i++)
            {
                //从集合的一个数据项中，取出数据库查询语句部分.
                sqlcommand = PageZyb_DT.Rows[i]["VALUE"].ToString().Trim();
                if (sqlcommand != string.Empty)
                {
                    // VALUE holds one of three kinds: a kh_client_zyb.column reference resolved
                    // from the client record, a zyb_zys.table marker left empty, or literal text
                    // copied as it is.
                    if (sqlcommand.Contains("kh_client_zyb."))
                    {
                        // Removing the prefix gives the column name, e.g. kh_client_zyb.workyears
                        // gives workyears. Any name other than harmfulfactors must be a column the
                        // detail query selects, or the indexer below throws.
                        string temp = sqlcommand.Replace("kh_client_zyb.", String.Empty).Trim();
                        if (temp.ToLower() == "harmfulfactors")
                        {

                            string harmfulfactors = zyb_dt.Rows.Count == 0 ? string.Empty : zyb_dt.Rows[0]["harmfulfactors"].ToString().Trim();
                            if(harmfulfactors != string.Empty)
                            {
                                // Semicolon-separated codes are each looked up by WZ_ZDB_ID, and
                                // their names are joined with commas, skipping unknown codes. For
                                // codes A;B;C where B has no dictionary row, the result is
                                // nameA,nameC.
                                if (harmfulfactors.Contains(";")) //英文状态
                                {
                                    string list = string.Empty;
                                    string[] array = harmfulfactors.Split(';');
                                    for (int j = 0; j < array.Length; j++)
                                    {
                                        // Doubling quotes keeps a code that contains ' from
                                        // breaking the Select filter expression.
                                        DataRow[] dr = HarmFulFactors_dt.Select(string.Format(" WZ_ZDB_ID='{0}'", array[j].Replace("'", "''")));
                                        if (dr.Length == 0)
                                            continue;
                                        list += dr[0]["NAME"].ToString(); 
                                        list += ",";
                                    }
                                    //去掉最后的 ,
                                    if(list != string.Empty)
                                    {
                                        // This drops the trailing comma. When no code matched,
                                        // list stays empty and RealValue is not set.
                                        list = list.Remove(list.Length- 1);
                                        PageZyb_DT.Rows[i]["RealValue"] = zyb_dt.Rows.Count == 0 ? string.Empty : list.Trim();
                                    }
                                }
                                else
                                {
                                    if (harmfulfactors.Contains("；"))//中文全角状态，暂时应该不会出现
                                    {

                                    }
                                    else
                                    {
                                        // A single code with no separator is looked up directly,
                                        // and no match leaves RealValue empty.
                                        DataRow[] dr = HarmFulFactors_dt.Select(string.Format(" WZ_ZDB_ID='{0}'", harmfulfactors.Replace("'", "''")));
                                        if (dr.Length != 0)
                                        {
                                            PageZyb_DT.Rows[i]["RealValue"] = zyb_dt.Rows.Count == 0 ? string.Empty : (dr[0]["NAME"].ToString().Trim());
                                        }
                                    }
                                }
                            }
                        }
                        else
                            PageZyb_DT.Rows[i]["RealValue"] = zyb_dt.Rows.Count == 0 ? string.Empty : zyb_dt.Rows[0][temp].ToString().Trim();
                    }
                    else if (sqlcommand.Contains("zyb_zys.table")) //需要初始化的数据检查项
                    {
                        //这个不需要显示，不处理.
                    }
                    else PageZyb_DT.Rows[i]["RealValue"] = sqlcommand;
                }
            }


            return PageZyb_DT;
        }


        /// <summary>
        /// 获取职业表相关信息
        /// </summary>
        /// <param name="strType"></param>
        /// <returns></returns>
        public System.Collections.Generic.List<string> GetZyb_ZdbList(string strType)
        {
            string _sql = string.Empty;

            // Only the exact strings workShop and workerType are recognised. They use the same
            // category ids as the workshop and workertype subqueries above. Any other value, null
            // included, returns an empty list without querying.
            switch (strType)
            {
                case "workShop":
                    _sql = " select  WZ_ZDB_ID , NAME  from wz_zdb where WZ_ZDFLB_ID = 10002  ";
                    break;
                case "workerType":
                    _sql = " select  WZ_ZDB_ID , NAME  from wz_zdb where WZ_ZDFLB_ID = 10001  ";
                    break;
                default:
                    break;
            }

            System.Collections.Generic.List<string> tempList = new System.Collections.Generic.List<string>();

            if (_sql == string.Empty)
                return tempList;


            DataTable dt = oda.ExecuteDataset(_sql).Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Names are trimmed and kept in the order the rows come back, duplicates included.
                tempList.Add(dt.Rows[i]["NAME"].ToString().Trim());
            }

            return tempList;
        }



        /// <summary>
        /// 根据查询语句，获取数据集的第一个元素
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public string GetStringValue(string sql)
        {
            // The sql text runs as given. Only the first column of the first row is returned,
            // trimmed; no rows gives an empty string, and so does a DBNull cell, since it converts
            // to an empty string.
            DataTable dt = oda.ExecuteDataset(sql).Tables[0];
            string str = dt.Rows.Count == 0 ? string.Empty : dt.Rows[0][0].ToString().Trim();

            return str;
        }
    }
}
