using CheckUpBE;

namespace PageEditor.Model
{
    /// <summary>
    /// 结果表
    /// </summary>
    [DataTable(TableName = "Q_RESULT", Description = "结果表")]
    public class Result : BaseModel
    {
        #region 跟数据表对应的字段
        /// <summary>
        /// 主表ID
        /// </summary>
        [DataField(ColumnName = "MAINID", Description = "主表ID")]
        public string MainId { get; set; }

        /// <summary>
        /// 问卷表ID
        /// </summary>
        [DataField(ColumnName = "PAGEID", Description = "问卷表ID")]
        public string PageId { get; set; }

        /// <summary>
        /// 主键
        /// </summary>
        [DataField(ColumnName = "KEY")]
        public string Key { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        [DataField(ColumnName = "VALUE", Size = 4000)]
        public string Value { get; set; }
        #endregion
    }
}
