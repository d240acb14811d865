/*
 * Base class for every mapped entity: it holds the primary key, creator, creation time and remark
 * columns, each bound to its table column through a DataField attribute. Derived models inherit
 * these columns and the Clone helper.
 */
using CheckUpBE;
using System;

namespace PageEditor.Model
{
    /// <summary>
    /// 基础实体 包含ID、创建人（Creator）、创建时间（CreateTime）、备注（Remark）等字段
    /// </summary>
    public class BaseModel
    {
        #region 跟数据表对应的字段
        /// <summary>
        /// 主键
        /// </summary>
        [DataField(ColumnName = "ID", PrimaryKey = true, DefaultValue = "sys_guid()", Description = "主键ID", AllowNull = false)]
        public string Id { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        [DataField(ColumnName = "CREATOR", Description = "创建人")]
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [DataField(ColumnName = "CREATETIME", DefaultValue = "sysdate", Description = "创建时间", CanModify = false)]
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [DataField(ColumnName = "REMARK", Description = "备注")]
        public string Remark { get; set; }

        /// <summary>
        /// Makes a shallow copy, so reference-typed fields of the new object point to the same
        /// instances as the original.
        /// </summary>
        public BaseModel Clone()
        {
            // The copy has the caller's runtime type, so callers can cast it back to their derived
            // model.
            return this.MemberwiseClone() as BaseModel;
        }
        #endregion
    }
}
