using CheckUpBE;

namespace PageEditor.Model
{
    /// <summary>
    /// 栏目表 将题目纳入不同栏目
    /// </summary>
    [DataTable(TableName = "Q_Group", Description = "栏目表")]
    public class Group : BaseEntity
    {
        #region 跟数据表对应的字段
        /// <summary>
        /// 问卷表ID
        /// </summary>
        [DataField(ColumnName = "PAGEID", Description = "问卷表ID")]
        public string PageId { get; set; }
        /// <summary>
        /// 模块表ID
        /// </summary>
        [DataField(ColumnName = "MODULEID", Description = "模块表ID")]
        public string ModuleId { get; set; }
        #endregion
    }
}
