using CheckUpBE;

namespace PageEditor.Model
{
    /// <summary>
    /// 问卷表 描述文卷的名称，功能类型，更新时间，了解该模块是否总启用状态
    /// </summary>
    [DataTable(TableName = "Q_PAGE", Description = "问卷表")]
    public class Page : BaseEntity
    {
    }
}
