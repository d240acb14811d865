using CheckUpBE;

namespace PageEditor.Model
{
    /// <summary>
    /// 基础实体 包含ID、创建人（Creator）、创建时间（CreateTime）、备注（Remark）等字段
    /// </summary>
    public class BaseEntity : BaseModel
    {
        #region 跟数据表对应的字段
        /// <summary>
        /// 名称
        /// </summary>
        [DataField(ColumnName = "NAME", Description = "名称", Size = 500)]
        public string Name { get; set; }

        /// <summary>
        /// 状态：1 启用 0 停用
        /// </summary>
        [DataField(ColumnName = "STATE", Description = "状态：1 启用 0 停用")]
        public int State { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        [DataField(ColumnName = "CODE", Description = "编码")]
        public string Code { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        [DataField(ColumnName = "SORT", Description = "排序")]
        public int Sort { get; set; } = 0;
        #endregion
    }
}
