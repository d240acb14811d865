using System;

namespace CheckUpBE
{
    /// <summary>
    /// 属性对应的数据列
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataFieldAttribute : Attribute
    {
        /// <summary>
        /// 列名
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// 是否主键
        /// </summary>
        public bool PrimaryKey { get; set; }

        /// <summary>
        /// 未赋值时使用的SQL表达式，如 sys_guid()、sysdate
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 是否允许为空
        /// </summary>
        public bool AllowNull { get; set; } = true;

        /// <summary>
        /// 修改时是否更新该列
        /// </summary>
        public bool CanModify { get; set; } = true;

        /// <summary>
        /// 长度
        /// </summary>
        public int Size { get; set; }
    }
}
