using CheckUpBE;

namespace PageEditor.Model
{
    /// <summary>
    /// 模块表 划分不同模块，用来区分问卷，包装多个类型的页面内容
    /// </summary>
    [DataTable(TableName = "Q_MODULE", Description = "模块表")]
    public class Module : BaseEntity
    {
        #region 跟数据表对应的字段
        /// <summary>
        /// 问卷表ID
        /// </summary>
        [DataField(ColumnName = "PAGEID", Description = "问卷表ID")]
        public string PageId { get; set; }
        #endregion
    }
}
