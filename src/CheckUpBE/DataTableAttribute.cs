using System;

namespace CheckUpBE
{
    /// <summary>
    /// 实体对应的数据表
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class DataTableAttribute : Attribute
    {
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }
    }
}
