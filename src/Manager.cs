/*
 * Manager is the data-access layer for a page editor built from Page, Module, Group, Item and
 * Element nodes, plus the q_main, q_result and kh_photo tables, and all of it goes through one
 * Oracle-backed IDBHelper. Generic Add, Modify, Delete and query wrappers pass entities or raw
 * WHERE fragments to the helper and turn affected-row counts into bools. GetChildren gathers a
 * clicked node and its active descendants into the flat list that Copy takes. Copy checks the
 * target with validate, clones every node under fresh ids, points parent references at the clones
 * through an old-to-new id map, and inserts the clones one type at a time. The photo methods catch
 * exceptions and return the message, with an empty string meaning success.
 */
using CheckUpBE;
using Checkup.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using PageEditor.Model;
using System.Data;

namespace PageEditor
{
    public class Manager
    {
        /// <summary>
        /// Each Manager gets its own helper instance, and every method below sends its SQL or
        /// entity through it.
        /// </summary>
        private IDBHelper _dbHelper = new OracleDBHelper();

        #region 增删改

        /// <summary>
        /// 增加实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool Add<T>(T t) where T:new()
        {
            // A count of zero from the helper becomes false. Callers see a bool, not the number of
            // rows.
            return _dbHelper.Add(t) > 0;
        }
        /// <summary>
        /// 批量增加
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool AddList<T>(List<T> list) where T:new()
        {
           // The result is true only when the helper's count is above zero. Copy combines this
           // result across the five types to decide whether to report failure.
           return _dbHelper.AddList<T>(list) > 0;
        }


        /// <summary>
        /// 获取一个列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="where"></param>
        /// <returns></returns>
        public List<T> GetList<T>(string where, string orderby = null) where T : new()
        {
            // The where text is passed on as raw SQL. Callers must escape quoted values
            // themselves, and every caller here does so by doubling single quotes. A null orderby
            // leaves the ordering to the helper.
            return _dbHelper.QueryAll<T>(where, orderby);
        }

        /// <summary>
        /// 获取一个实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="where"></param>
        /// <returns></returns>
        public T GetModel<T>(string where) where T : new()
        {
            // The first argument is passed as null, so the where fragment alone picks the row.
            // Callers treat a null result as "not found", both in the Exists checks and in
            // GetChildren.
            return _dbHelper.Query<T>(null,where);
        }

        /// <summary>
        /// 修改实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool Modify<T>(T t) where T : new()
        {
            // The bool only says whether the helper reported a positive row count for the update.
            return _dbHelper.Update<T>(t) > 0;
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool Delete<T>(T t) where T : new()
        {
            // As with Modify, false means the helper reported no rows deleted.
            return _dbHelper.Delete<T>(t) > 0;
        }

        /// <summary>
        /// 删除指定人员的指定页面的信息（保留刚保存的 mainId）
        /// </summary>
        /// <param name="pageid"></param>
        /// <param name="regid"></param>
        /// <param name="mainId"></param>
        public void DeleteSameByPageAndRegid(string pageid , int regid, string mainId)
        {
            // pageid is embedded with its quotes doubled, regid is an int, and mainId is bound as
            // :p0. The statement removes every other q_main row for that page and person. For
            // example, with rows A, B and C and mainId B, rows A and C are deleted.
            string sql = string.Format("delete from q_main where pageid = '{0}' and regid = {1} and id <> :p0",(pageid ?? "").Replace("'", "''"),regid);
            // Extra arguments to ExecuteNonQuery bind in order to :p0, :p1 and so on, the same way
            // AddKhPic binds its five values.
            _dbHelper.ExecuteNonQuery(sql, mainId);
        }
        #endregion

        #region  初始化节点及复制功能

        /// <summary>
        /// 获取指定页面下所有节点的列表
        /// </summary>
        /// <param name="pageId"></param>
        /// <returns></returns>
        public List<BaseEntity> GetAllInPage(string pageId)
        {
            
            // This returns one flat list that mixes all four node types of the page.
            List<BaseEntity> entityList = new List<BaseEntity>();

            // Each table is queried separately and filtered to this page and to State='1', so
            // inactive nodes never appear.
            List<Module> moduleList = GetList<Module>(string.Format("PAGEID= '{0}' and State='1' ", (pageId ?? "").Replace("'", "''")), "SORT");
            List<Group> groupList = GetList<Group>(string.Format("PAGEID= '{0}' and State='1' ", (pageId ?? "").Replace("'", "''")), "SORT");
            List<Item> itemList = GetList<Item>(string.Format("PAGEID= '{0}' and State='1' ", (pageId ?? "").Replace("'", "''")), "SORT");
            List<Element> elementList = GetList<Element>(string.Format("PAGEID= '{0}' and State='1' ", (pageId ?? "").Replace("'", "''")), "SORT");
            entityList.AddRange(moduleList);
            entityList.AddRange(groupList);
            entityList.AddRange(itemList);
            entityList.AddRange(elementList);

            // Enumerable.OrderBy is a stable sort. Nodes with equal Sort values therefore keep the
            // order they were added in: Module, then Group, then Item, then Element.
            return entityList.OrderBy(t => t.Sort).ToList();
        }

        /// <summary>
        /// The default of -1 means "no filter". Any negative cid or regid leaves that condition
        /// out.
        /// </summary>
        public DataTable GetMains(int cid = -1, int regid = -1)
        {
            // Starting with "1=1" lets each optional filter be appended as " and ..." without
            // checking whether it comes first.
            string where = "1=1";
            if (cid >= 0)
            {
                where += string.Format(" and cid={0} ", cid);
            }
            if (regid >= 0)
            {
                where += string.Format(" and regid={0} ", regid);
            }
            // The left join keeps q_main rows whose page is gone; for those rows pageId and name
            // come back null. The newest rows come first.
            string sql = "select a.id, b.id pageId , b.name ,a.createtime from q_main a left join q_page b on b.id = a.pageid "+ string.Format("where {0} order by a.createtime desc",where);

            // The untyped DataTable overload is used because the join returns columns from two
            // tables.
            return _dbHelper.Query(sql);
        }

        #endregion

        #region 验证名称是否已存在
        /// <summary>
        /// 该CODE是否已经存在
        /// </summary>
        /// <param name="code"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool ExistsPageCode(string code,BaseEntity model)
        {
            // A null model means the record is new, so any row with this code counts as a clash.
            // Otherwise the record's own id is excluded, so saving a page under its unchanged code
            // does not flag itself.
            if (model == null)
                return GetModel<Page>(string.Format("code='{0}'", (code ?? "").Replace("'", "''"))) != null;
            // Example: page X with code "A" is saved again. The query looks for code='A' and id !=
            // 'X', finds nothing, and returns false.
            return GetModel<Page>(string.Format("code='{0}' and id != '{1}'", (code ?? "").Replace("'", "''"),(model.Id ?? "").Replace("'", "''"))) != null;
        }
        /// <summary>
        /// This uses the same pattern as ExistsPageCode but on the Module table. Uniqueness is
        /// checked across all modules, not within one page.
        /// </summary>
        public bool ExistsModuleCode(string code,BaseEntity model)
        {
            if (model == null)
                return GetModel<Module>(string.Format("code='{0}'", (code ?? "").Replace("'", "''"))) != null;
            return GetModel<Module>(string.Format("code='{0}' and id != '{1}'", (code ?? "").Replace("'", "''"), (model.Id ?? "").Replace("'", "''"))) != null;
        }
        /// <summary>
        /// Same pattern for Group, checked table-wide.
        /// </summary>
        public bool ExistsGroupCode(string code, BaseEntity model)
        {
            if (model == null)
                return GetModel<Group>(string.Format("code='{0}'", (code ?? "").Replace("'", "''"))) != null;
            return GetModel<Group>(string.Format("code='{0}' and id != '{1}'", (code ?? "").Replace("'", "''"),(model.Id ?? "").Replace("'", "''"))) != null;
        }
        /// <summary>
        /// Same pattern for Item, checked table-wide.
        /// </summary>
        public bool ExistsItemCode(string code, BaseEntity model)
        {
            if (model == null)
                return GetModel<Item>(string.Format("code='{0}'", (code ?? "").Replace("'", "''"))) != null;
            return GetModel<Item>(string.Format("code='{0}' and id != '{1}'", (code ?? "").Replace("'", "''"), (model.Id ?? "").Replace("'", "''"))) != null;
        }
        /// <summary>
        /// Same pattern for Element, checked table-wide.
        /// </summary>
        public bool ExistsElementCode(string code, BaseEntity model)
        {
            if (model == null)
                return GetModel<Element>(string.Format("code='{0}'", (code ?? "").Replace("'", "''"))) != null;
            return GetModel<Element>(string.Format("code='{0}' and id != '{1}'", (code ?? "").Replace("'", "''"), (model.Id ?? "").Replace("'", "''"))) != null;
        }

        #endregion
        /// <summary>
        /// 根据类型获取该类型的下级列表或者同级列表（类型包括同级类型 ）
        /// 这个方法是用来实现复制节点功能中的 打开弹出框时的初始显示 的
        /// </summary>
        /// <param name="pageId"></param>
        /// <param name="nodeId"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<BaseEntity> GetChildren(string pageId, string nodeId, string type)
        {
            // The result always starts with the clicked node. Its descendants follow, and Copy
            // later uses this as its source list.
            List<BaseEntity> list = new List<BaseEntity>();

            // All four child tables for the page are loaded up front, even though most branches
            // use only some of them.
            List<Module> moduleList = GetList<Module>(string.Format("PAGEID= '{0}' and State='1' ", (pageId ?? "").Replace("'", "''")), "SORT");
            List<Group> groupList = GetList<Group>(string.Format("PAGEID= '{0}' and State='1' ", (pageId ?? "").Replace("'", "''")), "SORT");
            List<Item> itemList = GetList<Item>(string.Format("PAGEID= '{0}' and State='1' ", (pageId ?? "").Replace("'", "''")), "SORT");
            List<Element> elementList = GetList<Element>(string.Format("PAGEID= '{0}' and State='1' ", (pageId ?? "").Replace("'", "''")), "SORT");
            // type chooses which node was clicked. In the "Page" case the page is looked up by
            // pageId, and nodeId plays no part.
            switch (type)
            {

                case "Page":
                    // Looking the node up by ID alone does not filter on State. A clicked node is
                    // found even if inactive, while its children are always limited to State='1'.
                    Page pClick = GetModel<Page>(string.Format("ID='{0}'", (pageId ?? "").Replace("'", "''")));
                    if (pClick != null)
                    {
                        // A page brings in every active node on it, ordered by type and then by
                        // SORT within each type.
                        list.Add(pClick);
                        list.AddRange(moduleList);
                        list.AddRange(groupList);
                        list.AddRange(itemList);
                        list.AddRange(elementList);
                    }
                    break;
                case "Module":
                    Module mClick = GetModel<Module>(string.Format("ID='{0}'", (nodeId ?? "").Replace("'", "''")));
                    if (mClick != null)
                    {
                        list.Add(mClick);
                        // Groups and items both hang off the module through ModuleId. Elements
                        // carry only an ItemId, so they are reached through the items.
                        var groups = groupList.Where(g => g.ModuleId == nodeId);
                        list.AddRange(groups);
                        var items = itemList.Where(item => item.ModuleId == nodeId);
                        list.AddRange(items);
                        // Example: module M has item I1 with elements E1 and E2, and item I2 with
                        // E3. The list becomes M, then its groups, then I1, I2, E1, E2, E3.
                        items.ToList().ForEach(item =>
                        {
                            var itemelements = elementList.Where(e => e.ItemId == item.Id);
                            list.AddRange(itemelements);
                        });
                    }
                    break;

                case "Group":
                    Group gClick = GetModel<Group>(string.Format("ID='{0}'", (nodeId ?? "").Replace("'", "''")));
                    if (gClick != null)
                    {
                        list.Add(gClick);
                        // Only items whose GroupId matches are taken here. An item tied to the
                        // same module but without this GroupId is left out.
                        var items = itemList.Where(item => item.GroupId == nodeId);
                        list.AddRange(items);
                        // Elements are appended item by item, so each item's elements stay
                        // together in the list.
                        items.ToList().ForEach(item =>
                        {
                            var itemelements = elementList.Where(e => e.ItemId == item.Id);
                            list.AddRange(itemelements);
                        });
                    }
                    break;
                case "Item":
                    Item iClick = GetModel<Item>(string.Format("ID='{0}'", (nodeId ?? "").Replace("'", "''")));
                    if (iClick != null)
                    {
                        list.Add(iClick);
                        // Elements are matched on the clicked item's own Id. That is the same
                        // value as nodeId, because the item was looked up by it.
                        var elements = elementList.Where(e => e.ItemId == iClick.Id);
                        list.AddRange(elements);
                    }
                    break;
                case "Element":
                    Element eClick = GetModel<Element>(string.Format("ID='{0}'", (nodeId ?? "").Replace("'", "''")));
                    if (eClick != null)
                    {
                        // An element has no children, so the list holds just this node.
                        list.Add(eClick);
                    }
                    break;
                default:
                    // Any other string, null included, ends up here and throws. Callers must pass
                    // one of the five type names exactly.
                    throw new Exception("error type. method:Manager.GetChildren");
            }

            // If the clicked node is not found, the list comes back empty. Copy's validate then
            // returns "未找到要拷贝的节点".
            return list;
        }
        /// <summary>
        /// 拷贝时的验证
        /// </summary>
        /// <param name="pageId"></param>
        /// <param name="copyId"></param>
        /// <param name="list"></param>
        /// <param name="toId"></param>
        /// <param name="toType"></param>
        /// <param name="toPageId"></param>
        /// <returns></returns>
        private string validate(string pageId, string copyId, List<BaseEntity> list, string toId, string toType, string toPageId)
        {
            // The node being copied must be in the list. Every later step in Copy looks it up the
            // same way.
            BaseEntity copyModel = list.Find(t => t.Id == copyId);
            if (copyModel == null)
            {
                return "未找到要拷贝的节点";
            }
            // A Page can be copied under any target type, so this branch sets no condition.
            if (copyModel is Page)
            {

            }
            else if (copyModel is Module)
            {
                // Each remaining type may only be pasted under its direct parent type: Module
                // under Page, Group under Module, Item under Group, Element under Item.
                if (toType != "Page")
                {
                    return "不能添加到该节点下，复制的是分页，请选择页面节点";
                }
            }
            else if (copyModel is Group)
            {
                if (toType != "Module")
                {
                    return "不能添加到该节点下，复制的是分组，请选择分页节点";
                }
            }
            else if (copyModel is Item)
            {
                if (toType != "Group")
                {
                    return "不能添加到该节点下，复制的是题目，请选择分组节点";
                }
            }
            else if (copyModel is Element)
            {
                if (toType != "Item")
                {
                    return "不能添加到该节点下，复制的是答案，请选择题目节点";
                }
            }
            else
            {
                // This catches any BaseEntity that is none of the five known node types.
                return "类型错误";
            }
            // An empty string means the copy may go ahead. Copy checks for this with
            // string.IsNullOrEmpty.
            return "";
        }

        /// <summary>
        /// 复制节点
        /// </summary>
        /// <param name="pageId">页面ID</param>
        /// <param name="copyId">复制的节点的ID</param>
        /// <param name="list">复制的节点的子集列表</param>
        /// <param name="toId">要复制到目标节点的ID，同级类型的目标节点的ID</param>
        /// <param name="toType">要复制到目标节点的类型</param>
        /// <param name="toPageId">粘贴到目标节点页面ID</param>
        public string Copy(string pageId, string copyId, List<BaseEntity> list, string toId, string toType, string toPageId)
        {
            // A non-empty message is returned to the caller unchanged, and nothing is written.
            string msg = validate(pageId, copyId, list, toId, toType, toPageId);
            if (!string.IsNullOrEmpty(msg))
                return msg;
            // 先将父节点的id替换 ,
            //  id格式 无破折号 guid  
            List<BaseEntity> addList = new List<BaseEntity>();
            // dict maps each original id to its clone's new id, and the re-parenting steps below
            // use it. dict.Add throws if the list holds two nodes with the same Id.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            list.ForEach(t =>
            {
                // Only the copied root gets " 复制" appended to its Name. Its descendants keep their
                // names.
                BaseEntity newModel = t.Clone() as BaseEntity;
                if (t.Id == copyId)
                {
                    newModel.Name = newModel.Name + " 复制";
                }
                // Format "N" gives 32 hex digits with no dashes, which matches the id format noted
                // above.
                newModel.Id = Guid.NewGuid().ToString("N");
                dict.Add(t.Id, newModel.Id);
                addList.Add(newModel);
            });
            // This lookup cannot be null here, because validate already rejected a list without
            // copyId.
            BaseEntity copyModel = list.Find(t => t.Id == copyId);
            // In a page copy, every clone moves to the new page. dict[pageId] requires that the
            // page with id pageId is in the list; otherwise it throws KeyNotFoundException.
            if (copyModel is Page)
            {

                list.ForEach(t =>
                {
                    if (t is Page)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Page;
                        // A new GUID code gives the copied page a code no other page has, so
                        // ExistsPageCode will not clash with the source page.
                        model.Code = Guid.NewGuid().ToString("N");
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (t is Module)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Module;
                        // dict[pageId] is the new page's id, so every cloned module points at the
                        // copied page and not the original.
                        model.PageId = dict[pageId];
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (t is Group)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Group;
                        model.PageId = dict[pageId];
                        if (!string.IsNullOrEmpty(model.ModuleId))
                        {
                            // Module虽然可能没有随着父节点Page而复制过来 ,但是必须会随着Group而一起复制过来
                            model.ModuleId = dict.ContainsKey(model.ModuleId) ? dict[model.ModuleId] : model.ModuleId;
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (t is Item)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Item;
                        // Items, like groups, are moved onto the new page through the same
                        // dict[pageId] lookup.
                        model.PageId = dict[pageId];
                        if (!string.IsNullOrEmpty(model.ModuleId))
                        {
                            // Module虽然可能没有随着父节点Page而复制过来 ,但是必须会随着Item而一起复制过来
                            model.ModuleId = dict.ContainsKey(model.ModuleId) ? dict[model.ModuleId] : model.ModuleId;
                        }
                        if (!string.IsNullOrEmpty(model.GroupId))
                        {
                            // Group虽然可能没有随着父节点而复制过来 ,但是必须会随着Item而一起复制过来
                            model.GroupId = dict.ContainsKey(model.GroupId) ? dict[model.GroupId] : model.GroupId;
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (t is Element)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Element;
                        // Elements get the new page id too, although their only other link is
                        // ItemId.
                        model.PageId = dict[pageId];
                        if (!string.IsNullOrEmpty(model.ItemId))
                        {
                            // Item虽然可能没有随着父节点而复制过来 ,但是必须会随着Element而一起复制过来
                            model.ItemId = dict.ContainsKey(model.ItemId) ? dict[model.ItemId] : model.ItemId;
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                });
            }
            else if (copyModel is Module)
            {
                // When a module is copied, every clone takes toPageId directly, so the subtree
                // moves to the target page.
                list.ForEach(t =>
                {
                    if (t is Module)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Module;
                        // The cloned module's only parent link is PageId, so setting toPageId is
                        // enough to attach it to the target page.
                        model.PageId = toPageId;
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (t is Group)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Group;
                        model.PageId = toPageId;
                        if (!string.IsNullOrEmpty(model.ModuleId))
                        {
                            // Module虽然可能没有随着粘贴的Module
                            // ,但是必须会随着Group而一起复制过来
                            // 再换回来
                            model.ModuleId = dict.ContainsKey(model.ModuleId) ? dict[model.ModuleId] : model.ModuleId;
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (t is Item)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Item;
                        model.PageId = toPageId;
                        if (!string.IsNullOrEmpty(model.ModuleId))
                        {
                            // Module虽然可能没有随着粘贴的Module
                            // ,但是必须会随着Group而一起复制过来
                            // 再换回来
                            model.ModuleId = dict.ContainsKey(model.ModuleId) ? dict[model.ModuleId] : model.ModuleId;
                        }
                        if (!string.IsNullOrEmpty(model.GroupId))
                        {
                            // Group虽然可能没有随着父节点而复制过来 ,但是必须会随着Item而一起复制过来
                            model.GroupId = dict.ContainsKey(model.GroupId) ? dict[model.GroupId] : model.GroupId;
                        }

                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (t is Element)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Element;
                        // Elements in a module copy also move to toPageId, and their ItemId is
                        // remapped below.
                        model.PageId = toPageId;
                        if (!string.IsNullOrEmpty(model.ItemId))
                        {
                            // Item虽然可能没有随着父节点而复制过来 ,但是必须会随着Element而一起复制过来
                            model.ItemId = dict.ContainsKey(model.ItemId) ? dict[model.ItemId] : model.ItemId;
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                });
            }
            else if (copyModel is Group)
            {
                // toId must name an existing Module. If it does not, toModel is null and any group
                // or item with a ModuleId fails with a NullReferenceException below.
                var toModel = GetModel<Module>(string.Format("ID='{0}'",(toId ?? "").Replace("'", "''")));
                list.ForEach(t =>
                {
                    if (t is Group)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Group;
                        model.PageId = toPageId;
                        if (!string.IsNullOrEmpty(model.ModuleId))
                        {
                            // A ModuleId is only replaced if it was already set, so a group with
                            // no module stays without one.
                            model.ModuleId = toModel.Id;
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (t is Item)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Item;
                        model.PageId = toPageId;
                        if (!string.IsNullOrEmpty(model.ModuleId))
                        {
                            // The items under the copied group follow it into the target module.
                            model.ModuleId = toModel.Id;
                        }
                        if (!string.IsNullOrEmpty(model.GroupId))
                        {
                            // Group虽然可能没有随着父节点而复制过来 ,但是会随着粘贴过来,将group的id替换成粘贴过来的group的id
                            model.GroupId = dict[model.GroupId];
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (t is Element)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Element;
                        // Elements go to the target page, and their ItemId is remapped below.
                        model.PageId = toPageId;
                        if (!string.IsNullOrEmpty(model.ItemId))
                        {
                            // Item虽然可能没有随着父节点而复制过来 ,但是必须会随着Element而一起复制过来
                            model.ItemId = dict.ContainsKey(model.ItemId) ? dict[model.ItemId] : model.ItemId;
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                });
            }
            else if (copyModel is Item)
            {
                // toId must name an existing Group. The pasted items take both the group's Id and
                // its ModuleId from it.
                var toModel = GetModel<Group>(string.Format("ID='{0}'", (toId ?? "").Replace("'", "''")));
                list.ForEach(t =>
                {
                    if (t is Item)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Item;
                        model.PageId = toPageId;
                        if (!string.IsNullOrEmpty(model.ModuleId))
                        {
                            // The item's module comes from the target group, so the item ends up
                            // under the same module as its new group.
                            model.ModuleId = toModel.ModuleId;
                        }
                        if (!string.IsNullOrEmpty(model.GroupId))
                        {
                            // 将group的id替换成粘贴到的group的id
                            model.GroupId = toModel.Id;
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else if (t is Element)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Element;
                        model.PageId = toPageId;
                        if (!string.IsNullOrEmpty(model.ItemId))
                        {
                            // Item虽然可能没有随着父节点而复制过来 ,但是必须会随着Element而一起复制过来
                            model.ItemId = dict.ContainsKey(model.ItemId) ? dict[model.ItemId] : model.ItemId;
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                });
            }
            else if (copyModel is Element)
            {
                // toId must name an existing Item. Otherwise toModel is null and the element
                // assignment below throws.
                var toModel = GetModel<Item>(string.Format("ID='{0}'", (toId ?? "").Replace("'", "''")));
                list.ForEach(t =>
                {
                    if (t is Element)
                    {
                        var model = addList.Find(n => n.Id == dict[t.Id]) as Element;
                        model.PageId = toPageId;
                        if (!string.IsNullOrEmpty(model.ItemId))
                        {
                            // A non-empty ItemId is replaced by the target item's id, which
                            // attaches the copied element there.
                            model.ItemId = toModel.Id;
                        }
                        model.Remark = string.Format("copy at {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                });
            }
            else
            {
                return "类型错误";
            }

            // 分类
            List<Page> pages = new List<Page>();
            List<Module> modules = new List<Module>();
            List<Group> groups = new List<Group>();
            List<Item> items = new List<Item>();
            List<Element> elements = new List<Element>();
            // The clones are sorted into per-type lists because AddList is generic and inserts one
            // entity type per call.
            addList.ForEach(t =>
            {
                if (t is Page)
                    pages.Add(t as Page);
                else if (t is Module)
                    modules.Add(t as Module);
                else if (t is Group)
                    groups.Add(t as Group);
                else if (t is Item)
                    items.Add(t as Item);
                else if (t is Element)
                    elements.Add(t as Element);
            });

            // 添加
            bool r1 = AddList(pages);
            // Inserts run in parent-to-child order: pages, modules, groups, items, then elements.
            // Each call is separate, and Copy does nothing to undo earlier inserts if a later one
            // returns false.
            bool r2 = AddList(modules);
            bool r3 = AddList(groups);
            bool r4 = AddList(items);
            bool r5 = AddList(elements);

            // Success needs all five calls to report true. The empty string then matches
            // validate's meaning of "no error".
            if (r1 && r2 && r3 && r4 && r5)
            {
                return "";
            }
            else
                return "拷贝失败";
        }
        #region 写物
        /// <summary>
        /// 根据用户id和题目获取对应的描述值
        /// </summary>
        /// <param name="regid"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public List<string> GetDescValue(int regid, string itemId)
        {
            List<string> list = new List<string>();
            // regid is formatted inside quotes as a string literal, and itemId has its quotes
            // doubled. The query reads q_result values whose key equals itemId, limited to that
            // person's q_main rows on active pages with code 'ZYB'.
            string sql = string.Format("select value from q_result t where t.mainid in (select a.id from q_main a , q_page b where b.state=1 and a.pageid = b.id and b.code='ZYB' and a.regid='{0}') and key = '{1}'", regid, (itemId ?? "").Replace("'", "''"));
            DataTable dt = _dbHelper.Query(sql);
            // Duplicate values are kept, one entry per row. When no rows match, an empty list is
            // returned.
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // A DBNull cell's ToString() gives an empty string, so null values show up as
                    // "" in the list.
                    list.Add(row[0].ToString());
                }
            }
            return list;
        }
        #endregion

        #region 写物生成图片

        /// <summary>
        /// 删除描述图片
        /// </summary>
        /// <param name="cId"></param>
        /// <returns></returns>
        public string DeleteKhPic(int cId)
        {
            // An empty return value means success. Any exception is caught, and its message is
            // returned instead of thrown.
            string rtnVal = String.Empty;
            try
            {
                // This deletes every kh_photo row for the cid, not just one photo.
                string sql = string.Format("  delete from KH_PHOTO t where t.cid = {0} ", cId);
                _dbHelper.ExecuteNonQuery(sql);
            }
            catch (Exception ex)
            {
                rtnVal = ex.Message;
            }
            return rtnVal;
        }

        /// <summary>
        /// 添加描述图片
        /// </summary>
        /// <param name="kh_photoBE"></param>
        /// <returns></returns>
        public string AddKhPic(Kh_photoBE kh_photoBE)
        {
            string rtnVal = String.Empty;
            try
            {
                // PHOTO_ID comes from the sequence, CREATETIME from sysdate, and USE_STATE_ID is
                // always 1. Only the five :p values come from the caller.
                string sql = "  insert into kh_photo (PHOTO_ID, CID, PHOTO, CREATE_BY, MODIFY_BY, CREATETIME, USE_STATE_ID, PHOTO_MEMO) values" +
                               "  (seq_kh_photo.nextval, " +
                               " :p0, " +
                               " :p1, " +
                               " :p2, " +
                               " :p3, " +
                                    "    sysdate,     1, " +
                               " :p4 ) ";
                // The arguments bind in order to :p0 through :p4: Cid, Photo, Create_by, Modify_by
                // and Photo_memo.
                _dbHelper.ExecuteNonQuery(sql, kh_photoBE.Cid, kh_photoBE.Photo, kh_photoBE.Create_by, kh_photoBE.Modify_by, kh_photoBE.Photo_memo);
            }
            catch (Exception ex)
            {
                rtnVal = ex.Message;
            }
            return rtnVal;
        }

        /// <summary>
        /// 修改描述图片
        /// </summary>
        /// <param name="kh_photoBE"></param>
        /// <returns></returns>
        public string UpdateKhPic(Kh_photoBE kh_photoBE)
        {
            string rtnVal = String.Empty;
            try
            {
                // Every row with the given CID is updated. PHOTO_MEMO and CREATE_BY are left
                // unchanged.
                string sql = "  update KH_PHOTO set " +
                            " PHOTO = :p0, " +
                            " MODIFY_BY = :p1," +
                            " MODIFYTIME = sysdate " +
                            " where CID = :p2 ";
                // This order matches the placeholders: Photo to :p0, Modify_by to :p1, and Cid to
                // :p2 in the WHERE clause.
                _dbHelper.ExecuteNonQuery(sql, kh_photoBE.Photo, kh_photoBE.Modify_by, kh_photoBE.Cid);
            }
            catch (Exception ex)
            {
                rtnVal = ex.Message;
            }
            return rtnVal;
        }


        /// <summary>
        /// 根据Cid查询Kh_photoBE类
        /// </summary>
        /// <param name="cId"></param>
        /// <returns></returns>
        public DataTable GetPhotoByCId(int cId)
        {
            // This returns every kh_photo row for the cid as an untyped table. Unlike the other
            // photo methods, it lets exceptions propagate.
            string sql = string.Format("select  PHOTO_ID , CID , PHOTO , CREATE_BY , MODIFY_BY , CREATETIME , MODIFYTIME , USE_STATE_ID , PHOTO_MEMO from kh_photo where CID ={0}",cId);
            return _dbHelper.Query(sql);
        }        

        #endregion
    }
}
