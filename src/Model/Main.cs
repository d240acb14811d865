using CheckUpBE;

namespace PageEditor.Model
{
    /// <summary>
    /// 问卷主表
    /// </summary>
    [DataTable(TableName = "Q_MAIN", Description = "问卷主表")]
    public class Main : BaseModel
    {
        #region 跟数据表对应的字段
        /// <summary>
        /// 问卷表ID
        /// </summary>
        [DataField(ColumnName = "PAGEID", Description = "问卷表ID")]
        public string PageId { get; set; }
        /// <summary>
        /// 用户表ID
        /// </summary>
        [DataField(ColumnName = "CID", Description = "用户表ID")]
        public int CId { get; set; }
        /// <summary>
        /// 登记表ID
        /// </summary>
        [DataField(ColumnName = "REGID", Description = "登记表ID")]
        public int RegId { get; set; }

        #endregion
    }
}
