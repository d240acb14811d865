/*
 * Tests Manager against the database. It covers storing, reading, changing and deleting entities,
 * all-or-nothing list inserts and the code-uniqueness checks. It also covers reading and copying a
 * page's tree of modules, groups, items and elements, and queries over mains and their results.
 * Records take ids and numbers from Db.NewId and Db.NewNumber, so tests can share the database
 * without meeting each other's rows. AddTree builds the tree most tests start from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PageEditor.Model;
using Xunit;

namespace PageEditor.Tests
{
    public class ManagerTests
    {
        private readonly Manager _manager = new Manager();

        /// <summary>A page with a module, a group in it, an item in the group with two options, and a stopped item.</summary>
        internal static (Page Page, Module Module, Group Group, Item Item) AddTree(Manager manager, string pageCode = null)
        {
            // pageCode lets a caller fix the page's code, as the ZYB test does; otherwise the code
            // is a new id.
            var page = new Page { Id = Db.NewId(), Name = "page", Code = pageCode ?? Db.NewId(), State = 1 };
            var module = new Module { Id = Db.NewId(), PageId = page.Id, Name = "module", Code = Db.NewId(), State = 1, Sort = 1 };
            var group = new Group { Id = Db.NewId(), PageId = page.Id, ModuleId = module.Id, Name = "group", Code = Db.NewId(), State = 1, Sort = 2 };
            var item = new Item { Id = Db.NewId(), PageId = page.Id, ModuleId = module.Id, GroupId = group.Id, Name = "item", Code = Db.NewId(), Type = "radio", State = 1, Sort = 3 };
            // This item has State 0 and no Code. GetAllInPage and GetChildren leave it out, and
            // the expected name lists below rely on that.
            var stopped = new Item { Id = Db.NewId(), PageId = page.Id, ModuleId = module.Id, GroupId = group.Id, Name = "stopped", Type = "text", State = 0, Sort = 9 };
            Assert.True(manager.Add(page) && manager.Add(module) && manager.Add(group) && manager.AddList(new List<Item> { item, stopped }));
            // e2 is inserted first but e1 has the lower Sort, so results that list e1 before e2
            // show ordering by Sort rather than by insertion.
            Assert.True(manager.AddList(new List<Element>
            {
                new Element { Id = Db.NewId(), PageId = page.Id, ItemId = item.Id, Name = "e2", Code = Db.NewId(), State = 1, Sort = 5 },
                new Element { Id = Db.NewId(), PageId = page.Id, ItemId = item.Id, Name = "e1", Code = Db.NewId(), State = 1, Sort = 4 }
            }));
            return (page, module, group, item);
        }

        [Fact]
        public void EntitiesAreStoredReadChangedAndDeleted()
        {
            string code = Db.NewId();
            // No Id is given: Add fills one in, checked to be 32 characters long, and sets
            // CreateTime to about now.
            Assert.True(_manager.Add(new Page { Name = "体检问卷", Code = code, State = 1 }));

            Page page = _manager.GetModel<Page>($"code='{code}'");
            Assert.Equal(32, page.Id.Length);
            Assert.Equal("体检问卷", page.Name);
            Assert.InRange(page.CreateTime, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));

            DateTime created = page.CreateTime;
            page.Name = "改名";
            // CreateTime is moved a year back before Modify, yet the stored value stays as
            // created, so Modify leaves that column alone.
            page.CreateTime = DateTime.Now.AddYears(-1);
            Assert.True(_manager.Modify(page));
            Page changed = _manager.GetList<Page>($"code='{code}'", "SORT").Single();
            Assert.Equal("改名", changed.Name);
            Assert.Equal(created, changed.CreateTime);

            Assert.True(_manager.Delete(changed));
            Assert.Null(_manager.GetModel<Page>($"code='{code}'"));
            Assert.False(_manager.Delete(changed));

            var aide = new Aide { Key = Db.NewId(), Value = "有;无" };
            Assert.True(_manager.Add(aide));
            Assert.Equal("有;无", _manager.GetModel<Aide>($"key='{aide.Key}'").Value);
        }

        [Fact]
        public void AddListStoresTheWholeListOrNothing()
        {
            string id = Db.NewId(), code = Db.NewId();
            // The last two pages share an Id, so the insert fails. The first, valid page must not
            // be kept either, which the empty lookup by code checks.
            var list = new List<Page> { new Page { Id = Db.NewId(), Code = code }, new Page { Id = id, Code = code }, new Page { Id = id, Code = code } };
            Assert.False(_manager.AddList(list));
            Assert.Empty(_manager.GetList<Page>($"code='{code}'"));
            Assert.True(_manager.AddList(new List<Page>()));
        }

        [Fact]
        public void GetMainsListsACustomersOrARegistrationsQuestionnaires()
        {
            var page = new Page { Id = Db.NewId(), Name = "职业病问卷", State = 1 };
            int cid = Db.NewNumber(), reg1 = Db.NewNumber(), reg2 = Db.NewNumber();
            Assert.True(_manager.Add(page));
            // The a and b prefixes tell the mains apart. a is dated a day earlier, b is not, and
            // row 0 must be b.
            Assert.True(_manager.Add(new Main { Id = "a" + Db.NewId(), PageId = page.Id, CId = cid, RegId = reg1, CreateTime = DateTime.Now.AddDays(-1) }));
            Assert.True(_manager.Add(new Main { Id = "b" + Db.NewId(), PageId = page.Id, CId = cid, RegId = reg2 }));

            var byCustomer = _manager.GetMains(cid);
            Assert.Equal(2, byCustomer.Rows.Count);
            Assert.StartsWith("b", byCustomer.Rows[0]["id"].ToString());
            // Each row carries the page's name and pageid beside the main's own id.
            Assert.Equal("职业病问卷", byCustomer.Rows[1]["name"]);
            Assert.Equal(page.Id, byCustomer.Rows[1]["pageid"]);

            // With only regid named, the lookup is by registration, and just reg1's main comes
            // back.
            var byRegistration = _manager.GetMains(regid: reg1);
            Assert.StartsWith("a", byRegistration.Rows.Cast<System.Data.DataRow>().Single()["id"].ToString());
        }

        [Fact]
        public void ExistsCodeLeavesOutTheModelItself()
        {
            var tree = AddTree(_manager);
            // A null model counts every row with the code. Passing the page itself leaves its own
            // row out, while a different model, such as the page for a module's code, hides
            // nothing.
            Assert.True(_manager.ExistsPageCode(tree.Page.Code, null));
            Assert.False(_manager.ExistsPageCode(tree.Page.Code, tree.Page));
            Assert.True(_manager.ExistsModuleCode(tree.Module.Code, tree.Page));
            Assert.True(_manager.ExistsGroupCode(tree.Group.Code, null));
            Assert.False(_manager.ExistsItemCode(tree.Item.Code, tree.Item));
            Assert.False(_manager.ExistsElementCode("no such code", null));
        }

        [Fact]
        public void GetAllInPageGivesTheActiveNodesInSortOrder()
        {
            var tree = AddTree(_manager);
            var nodes = _manager.GetAllInPage(tree.Page.Id);
            Assert.Equal(new[] { "module", "group", "item", "e1", "e2" }, nodes.Select(n => n.Name));
        }

        [Fact]
        public void GetChildrenGivesANodeAndItsSubtree()
        {
            var tree = AddTree(_manager);
            // Going by the cases below, the six nodes are the page itself plus its five active
            // descendants.
            Assert.Equal(6, _manager.GetChildren(tree.Page.Id, null, "Page").Count);
            Assert.Equal(new[] { "module", "group", "item", "e1", "e2" }, _manager.GetChildren(tree.Page.Id, tree.Module.Id, "Module").Select(n => n.Name));
            Assert.Equal(new[] { "group", "item", "e1", "e2" }, _manager.GetChildren(tree.Page.Id, tree.Group.Id, "Group").Select(n => n.Name));
            Assert.Equal(new[] { "item", "e1", "e2" }, _manager.GetChildren(tree.Page.Id, tree.Item.Id, "Item").Select(n => n.Name));
            // Index 1 is e1, the first element after the item. An element's children are just that
            // element.
            var element = _manager.GetChildren(tree.Page.Id, tree.Item.Id, "Item")[1];
            Assert.Same(typeof(Element), _manager.GetChildren(tree.Page.Id, element.Id, "Element").Single().GetType());
            // An unknown id gives an empty list. A type name outside the tree's levels throws a
            // plain Exception, since Assert.Throws matches the exact type.
            Assert.Empty(_manager.GetChildren(tree.Page.Id, "missing", "Group"));
            Assert.Throws<Exception>(() => _manager.GetChildren(tree.Page.Id, tree.Item.Id, "Aide"));
        }

        [Fact]
        public void CopyPutsAGroupWithItsSubtreeUnderAModule()
        {
            var source = AddTree(_manager);
            var target = AddTree(_manager);
            var list = _manager.GetChildren(source.Page.Id, source.Group.Id, "Group");

            // Copy reports problems as text instead of throwing. A group may only go under a
            // module, so a Page target is refused. An id not in the list is reported as not found.
            // An empty string means success.
            Assert.Equal("不能添加到该节点下，复制的是分组，请选择分页节点", _manager.Copy(source.Page.Id, source.Group.Id, list, target.Page.Id, "Page", target.Page.Id));
            Assert.Equal("未找到要拷贝的节点", _manager.Copy(source.Page.Id, "missing", list, target.Module.Id, "Module", target.Page.Id));
            Assert.Equal("", _manager.Copy(source.Page.Id, source.Group.Id, list, target.Module.Id, "Module", target.Page.Id));

            // The copied group is found by its name with the copy suffix added, now under the
            // target module.
            Group copy = _manager.GetModel<Group>($"pageid='{target.Page.Id}' and name='group 复制'");
            Assert.Equal(target.Module.Id, copy.ModuleId);
            Item item = _manager.GetModel<Item>($"groupid='{copy.Id}'");
            Assert.Equal("item", item.Name);
            // Copied items are re-pointed to the target module too, and their elements keep their
            // Sort order.
            Assert.Equal(target.Module.Id, item.ModuleId);
            Assert.Equal(new[] { "e1", "e2" }, _manager.GetList<Element>($"itemid='{item.Id}'", "SORT").Select(e => e.Name));
            // The source keeps its five active nodes, and the copy has a new id.
            Assert.Equal(5, _manager.GetAllInPage(source.Page.Id).Count);
            Assert.NotEqual(source.Group.Id, copy.Id);
        }

        [Fact]
        public void GetDescValueReadsARegistrationsZybAnswers()
        {
            // Only the first page has the code ZYB. Each result stores its own page's code, so the
            // lone "ZYB" below shows that answers on other pages of the same registration are left
            // out.
            var zyb = AddTree(_manager, "ZYB");
            var other = AddTree(_manager);
            int reg = Db.NewNumber();
            foreach (var page in new[] { zyb.Page, other.Page })
            {
                var main = new Main { Id = Db.NewId(), PageId = page.Id, RegId = reg };
                Assert.True(_manager.Add(main));
                Assert.True(_manager.Add(new Result { MainId = main.Id, PageId = page.Id, Key = "item1", Value = page.Code }));
            }
            Assert.Equal(new[] { "ZYB" }, _manager.GetDescValue(reg, "item1"));
            Assert.Empty(_manager.GetDescValue(reg, "item2"));
        }

        [Fact]
        public void DeleteSameByPageAndRegidRemovesEarlierAnswers()
        {
            string pageId = Db.NewId();
            int reg = Db.NewNumber();
            // Only mains[0] matches both page and registration without being the one to keep.
            // mains[1] differs in registration, offset far enough to miss other tests' numbers,
            // and mains[2] differs in page.
            var mains = new List<Main>
            {
                new Main { Id = Db.NewId(), PageId = pageId, RegId = reg },
                new Main { Id = Db.NewId(), PageId = pageId, RegId = reg + 1000000 },
                new Main { Id = Db.NewId(), PageId = "other" + pageId, RegId = reg },
                new Main { Id = Db.NewId(), PageId = pageId, RegId = reg }
            };
            Assert.True(_manager.AddList(mains));
            // This result checks that a deleted main's answers go with it.
            Assert.True(_manager.Add(new Result { MainId = mains[0].Id, Key = "k", Value = "v" }));

            _manager.DeleteSameByPageAndRegid(pageId, reg, mains[3].Id);
            Assert.Null(_manager.GetModel<Main>($"id='{mains[0].Id}'"));
            Assert.Empty(_manager.GetList<Result>($"mainid='{mains[0].Id}'"));
            Assert.Equal(3, _manager.GetList<Main>($"id in ('{mains[1].Id}', '{mains[2].Id}', '{mains[3].Id}')").Count);
        }
    }
}
