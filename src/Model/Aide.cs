using CheckUpBE;

namespace PageEditor.Model
{
    /// <summary>
    /// 辅助表 （将select,radio,checkbox等具备选项的表单元素用辅助表存储，可解决大量选项的问题，避免在Element里写入过多的控件名）
    /// </summary>
    [DataTable(TableName = "Q_AIDE", Description = "辅助表")]
    public class Aide : BaseModel
    {
        #region 跟数据表对应的字段
        /// <summary>
        /// 辅助表 主键
        /// </summary>
        [DataField(ColumnName = "KEY")]
        public string Key { get; set; }

        /// <summary>
        /// 辅助表 值（用来填充select,radio,checkbox等具备选项的表单元素）
        /// </summary>
        [DataField(ColumnName = "VALUE", Size = 4000)]
        public string Value { get; set; }
        #endregion
    }
}
