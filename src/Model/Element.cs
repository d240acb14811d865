using CheckUpBE;
using System;

namespace PageEditor.Model
{
    /// <summary>
    /// 答案表 描述题目下的所有子项 题目下的子项都是单选
    /// </summary>
    [DataTable(TableName = "Q_ELEMENT", Description = "答案表")]
    public class Element : BaseEntity
    {
        #region 跟数据表对应的字段
        /// <summary>
        /// 页面表ID
        /// </summary>
        [DataField(ColumnName = "PAGEID", Description = "页面表ID")]
        public string PageId { get; set; }

        /// <summary>
        /// 题目表ID
        /// </summary>
        [DataField(ColumnName = "ITEMID", Description = "题目表ID")]
        public string ItemId { get; set; }

        /// <summary>
        /// 答案类型
        /// 
        /// 描述文字 desc
        /// 题目行 itemtitle
        /// 结果控件 resultPanel
        /// 文本 text
        /// 文本域 textarea
        /// 单选 radio
        /// 多选 checkbox
        /// 表格 table
        /// 下拉单选 select
        /// 下拉多选 multiselect
        /// </summary>
        [DataField(ColumnName = "TYPE", Description = "答案类型")]
        public string Type { get; set; }

        /// <summary>
        /// 辅助表ID
        /// </summary>
        [DataField(ColumnName = "AIDEID", Description = "辅助表ID")]
        public string AideId { get; set; }

        /// <summary>
        /// 值（控件名或标记 自动加载值用）
        /// </summary>
        [DataField(ColumnName = "VALUE", Description = "值（控件名或标记 自动加载值用）")]
        public string Value { get; set; }
        #endregion
    }
}
