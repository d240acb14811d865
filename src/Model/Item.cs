using CheckUpBE;
using System;

namespace PageEditor.Model
{
    /// <summary>
    /// 题目表 描述多个子项的列表，以选项形式出现
    /// </summary>
    [DataTable(TableName = "Q_ITEM", Description = "题目表")]
    public class Item : BaseEntity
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

        /// <summary>
        /// 栏目表ID
        /// </summary>        
        [DataField(ColumnName = "GROUPID", Description = "栏目表ID")]
        public string GroupId { get; set; }

        /// <summary>
        /// 题目类型
        /// 描述文字 desc
        /// 文本 text
        /// 文本域 textarea
        /// 单选 radio
        /// 多选 checkbox
        /// 表格 table
        /// </summary>
        [DataField(ColumnName = "TYPE", Description = "题目类型")]
        public string Type { get; set; }

        /// <summary>
        /// 级联题目表ID
        /// </summary>
        [DataField(ColumnName = "LINKID", Description = "级联题目表ID")]
        public string LinkId { get; set; }

        /// <summary>
        /// 级联条件
        /// </summary>
        [DataField(ColumnName = "CONDITION", Description = "级联条件", Size = 500)]
        public string Condition { get; set; }

        /// <summary>
        /// 标题是否单行显示：1 单行显示， 0 不单行显示
        /// </summary>
        [DataField(ColumnName = "TITLEINONELINE", Description = "标题是否单行显示：1 单行显示， 0 不单行显示")]
        public int TitleInOneLine { get; set; } = 0;


        /// <summary>
        /// 结果显示方向：0 纵向， 1 横向
        /// </summary>
        [DataField(ColumnName = "ELEMENTALIGN", Description = "结果显示方向：0 纵向， 1 横向")]
        public int ElementAlign { get; set; } = 1;
        #endregion
    }
}
