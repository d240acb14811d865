/*
 * End-to-end tests of the questionnaire form FrmView and its date-range dialog, run against the
 * database through Manager and Db. Each test that needs a page builds one with Questionnaire,
 * whose ids, names and seed rows all carry a fresh prefix P, and then opens FrmView in one of
 * three modes: new answers for a registration, saved answers shown read-only, or saved answers
 * opened for editing. Controls are found by the names that Ctrl and Col build and are filled in as
 * a user would fill them; ClickSave saves them. SavedAnswers then reads the stored Result rows
 * back, keyed by item id without the prefix. Form work runs inside Ui.Run, and dialogs are counted
 * through Ui.Dialogs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraLayout;
using PageEditor.Model;
using PageEditor.UI;
using Xunit;

namespace PageEditor.Tests
{
    public class FormTests
    {
        private readonly Manager _manager = new Manager();

        /// <summary>A ZYB page with one item of each type, and a registration with its occupational data.</summary>
        private class Questionnaire
        {
            /// <summary>
            /// P is "q" plus the registration number, for example "q123457"; Db.NewNumber gives a
            /// new number on each call, so the rows of each Questionnaire differ from those of the
            /// other tests in the run.
            /// </summary>
            public string P, PageId;
            public int Reg, Cid;

            public Questionnaire(Manager manager)
            {
                Reg = Db.NewNumber();
                Cid = Db.NewNumber();
                P = "q" + Reg;
                PageId = P + "page";
                Assert.True(manager.Add(new Page { Id = PageId, Name = "问卷" + P, Code = "ZYB", State = 1 }));
                Assert.True(manager.Add(new Module { Id = P + "m", PageId = PageId, Name = "基本情况", State = 1, Sort = 1 }));
                Assert.True(manager.AddList(new List<Group>
                {
                    new Group { Id = P + "g", PageId = PageId, ModuleId = P + "m", Name = "职业史", State = 1, Sort = 2 },
                    new Group { Id = P + "g2", PageId = PageId, Name = "结论", State = 1, Sort = 3 }
                }));
                // Each tuple holds an item id, a type and a value source; the source goes into
                // Remark and, through the update below, into q_item.value, tying years to
                // kh_client_zyb.workyears. Sort runs from 10 to 18 in this order, and the table
                // item gets the code zyb_zys instead of its id.
                var items = new List<Item>();
                foreach (var (id, type, value) in new[] { ("desc", "desc", null), ("years", "text", "kh_client_zyb.workyears"),
                    ("harm", "text", "kh_client_zyb.harmfulyears"), ("memo", "richtext", null), ("radio", "radio", null),
                    ("check", "check", null), ("combox", "combox", null), ("comcheck", "comCheckbox", null), ("table", "table", "zyb_zys.table") })
                    items.Add(new Item { Id = P + id, PageId = PageId, ModuleId = P + "m", GroupId = P + "g", Name = id, Type = type, Code = id == "table" ? "zyb_zys" : id, Remark = value, State = 1, Sort = 10 + items.Count });
                // Sign is the only item in g2, the group without a module, whose GroupControl the
                // hosting test looks for.
                items.Add(new Item { Id = P + "sign", PageId = PageId, GroupId = P + "g2", Name = "签名", Type = "text", Code = "sign", State = 1, Sort = 30 });
                Assert.True(manager.AddList(items));
                Db.Exec($"update q_item set value = remark where pageid = '{PageId}'");
                var elements = new List<Element>();
                // These rows give radio, check, combox and comcheck their options; the five table
                // elements become the grid's columns in Sort order (date, unit, shop, have, harm),
                // each Value naming the column's source.
                foreach (var (item, id, value) in new[] { ("radio", "r1", null), ("radio", "r2", null), ("check", "c1", null), ("check", "c2", null), ("check", "c3", null),
                    ("combox", "A型", null), ("combox", "B型", null), ("comcheck", "口罩", null), ("comcheck", "耳塞", null), ("comcheck", "手套", null),
                    ("table", "date", "control.btnEdit_date"), ("table", "unit", "sql.groupName"), ("table", "shop", "control.combox_workShop"),
                    ("table", "have", "control.comboxCanEdit_HaveOrNo"), ("table", "harm", "kh_client_zyb.harmfulyears") })
                    elements.Add(new Element { Id = P + id, PageId = PageId, ItemId = P + item, Name = id, Value = value, State = 1, Sort = 40 + elements.Count });
                Assert.True(manager.AddList(elements));
                // These seed rows back the prefill that the first test checks: years shows 8 and
                // the harm column shows 5 from kh_client_zyb, the unit column shows 团检+P from
                // kh_group through kh_reg_group, and the shop column shows 一车间+P, one of the two
                // wz_zdb rows keyed by P.
                Db.Exec($"insert into wz_zdb values ('{P}', 10001, '电焊工{P}'), ('{P}', 10002, '一车间{P}'); " +
                    $"insert into kh_client_zyb values ({Reg}, '8', '5', '{P}', '{P}', null, null); " +
                    $"insert into kh_group values ({Reg}, '团检{P}'); insert into kh_reg_group values ({Reg}, {Reg})");
            }

            /// <summary>
            /// Gives the grid column name of a table element: for P "q123457", Col("date") is
            /// "col_q123457date"; Ctrl below names an item's control the same way.
            /// </summary>
            public string Col(string element) => "col_" + P + element;

            public string Ctrl(string item) => "ctrl_" + P + item;

            /// <summary>Answers saved the way the form saves them.</summary>
            public string Save(Manager manager)
            {
                var main = new Main { Id = Db.NewId(), PageId = PageId, RegId = Reg, CId = Cid };
                Assert.True(manager.Add(main));
                // These are the stored formats: radio keeps the chosen element id, check keeps a
                // comma list of element ids, comcheck keeps option names joined by ';', and table
                // keeps one JSON object per row with its id and a dict from column name to cell
                // text.
                var values = new Dictionary<string, string>
                {
                    ["years"] = "12", ["memo"] = "无", ["radio"] = P + "r2", ["check"] = $"{P}c1,{P}c3", ["combox"] = "B型", ["comcheck"] = "口罩;手套",
                    ["table"] = $"{{\"id\":0,\"dict\":{{\"{Col("date")}\":\"2019.01.01—2020.01.01\",\"{Col("unit")}\":\"某厂\"}}}}"
                };
                Assert.True(manager.AddList(values.Select(v => new Result { MainId = main.Id, PageId = PageId, Key = P + v.Key, Value = v.Value }).ToList()));
                return main.Id;
            }
        }

        /// <summary>
        /// Clicks the only Button in the panel and requires exactly one dialog during the click.
        /// </summary>
        private static void ClickSave(Form form) =>
            Assert.Single(Ui.Dialogs(() => Ui.Find<WindowsUIButtonPanel>(form, "windowsUIButtonPanel1").Controls.OfType<Button>().Single().PerformClick()));

        private Dictionary<string, List<string>> SavedAnswers(Questionnaire q)
        {
            // Single fails when saving left no Main, or more than one, for the page and
            // registration, so it also proves that a second save replaced the first.
            Main main = _manager.GetList<Main>($"pageid='{q.PageId}' and regid={q.Reg}").Single();
            Assert.Equal(q.Cid, main.CId);
            // Strips the prefix from each key, so "q123457years" groups under "years"; each value
            // is a list because the table item keeps one Result per grid row.
            return _manager.GetList<Result>($"mainid='{main.Id}'").GroupBy(r => r.Key.Substring(q.P.Length))
                .ToDictionary(g => g.Key, g => g.Select(r => r.Value).ToList());
        }

        [Fact]
        public void ANewQuestionnaireIsPrefilledFilledInAndSaved()
        {
            var q = new Questionnaire(_manager);
            Ui.Run(() =>
            {
                // With registration 0 the form opens without a dialog and leaves years empty,
                // whereas the next form, opened with the real registration, prefills years with 8.
                var unregistered = new FrmView(q.PageId, 0, q.Cid, "9");
                Assert.Empty(Ui.Dialogs(() => Ui.Show(unregistered)));
                Assert.Equal("", Ui.Find<TextEdit>(unregistered, q.Ctrl("years")).Text);

                var form = Ui.Show(new FrmView(q.PageId, q.Reg, q.Cid, "9"));
                var years = Ui.Find<TextEdit>(form, q.Ctrl("years"));
                Assert.Equal("8", years.Text);
                var grid = Ui.Find<GridControl>(form, q.Ctrl("table"));
                var row = ((DataTable)grid.DataSource).Rows[0];
                // Cells follow element Sort order: no date yet, the group name, the workshop, "有",
                // and the harmful years 5.
                Assert.Equal(new object[] { DBNull.Value, "团检" + q.P, "一车间" + q.P, "有", "5" }, row.ItemArray);

                years.Text = "10";
                Ui.Find<MemoEdit>(form, q.Ctrl("memo")).Text = "高血压";
                Ui.Find<RadioGroup>(form, q.Ctrl("radio")).Controls.OfType<RadioButton>().Last().PerformClick();
                // Only c1 is ticked, so only P+"c1" is saved, while clicking the radio's last
                // button saves P+"r2".
                Ui.Find<CheckedListBoxControl>(form, q.Ctrl("check")).Controls.OfType<CheckBox>().First().Checked = true;
                Ui.Find<ComboBoxEdit>(form, q.Ctrl("combox")).Text = "B型";
                // The unknown name is dropped and the rest is saved in option order, so
                // "手套;口罩;不存在" is stored as "口罩;手套".
                Ui.Find<CheckedComboBoxEdit>(form, q.Ctrl("comcheck")).Text = "手套;口罩;不存在";

                var cells = grid.Controls.OfType<DataGridView>().Single();
                // Column 0 is the date column; the button of its ButtonEdit opens FrmDataRange,
                // the handler picks 2018-03-01 to 2020-06-30, and the cell then reads
                // "2018.03.01—2020.06.30".
                cells.CurrentCell = cells[0, 0];
                cells.BeginEdit(false);
                var dateEditor = cells.Controls.OfType<ButtonEdit>().Single();
                Assert.Equal(new[] { "FrmDataRange" }, Ui.Dialogs(() => dateEditor.Controls.OfType<Button>().Single().PerformClick(), range =>
                {
                    Ui.Find<CalendarControl>(range, "calendarControl1").DateTime = new DateTime(2018, 3, 1);
                    Ui.Find<CalendarControl>(range, "calendarControl2").DateTime = new DateTime(2020, 6, 30);
                    Ui.Find<SimpleButton>(range, "btnOk").PerformClick();
                }));
                Assert.Equal("2018.03.01—2020.06.30", row[q.Col("date")]);
                cells.CurrentCell = cells[3, 0];
                cells.BeginEdit(false);
                cells.Controls.OfType<ComboBoxEdit>().Single().Text = "无";
                // A second row is typed into the grid's new-row line, shop through its combo box
                // and unit through the current editing control.
                int added = cells.NewRowIndex;
                cells.CurrentCell = cells[2, added];
                cells.Controls.OfType<ComboBoxEdit>().Single().Text = "一车间" + q.P;
                cells.CurrentCell = cells[1, added];
                cells.EditingControl.Text = "另一单位";

                ClickSave(form);
            });

            var saved = SavedAnswers(q);
            Assert.Equal(new[] { "10" }, saved["years"]);
            // harm was never touched, yet its prefilled 5 is saved as well, while the desc item
            // gets no Result.
            Assert.Equal(new[] { "5" }, saved["harm"]);
            Assert.Equal(new[] { "高血压" }, saved["memo"]);
            Assert.Equal(new[] { q.P + "r2" }, saved["radio"]);
            Assert.Equal(new[] { q.P + "c1" }, saved["check"]);
            Assert.Equal(new[] { "B型" }, saved["combox"]);
            Assert.Equal(new[] { "口罩;手套" }, saved["comcheck"]);
            Assert.False(saved.ContainsKey("desc"));
            // Each grid row is a separate Result, and ordering by the JSON id puts the edited
            // first row ahead of the added one.
            var rows = saved["table"].Select(Newtonsoft.Json.Linq.JObject.Parse).OrderBy(r => (int)r["id"]).ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal("2018.03.01—2020.06.30", (string)rows[0]["dict"][q.Col("date")]);
            Assert.Equal("无", (string)rows[0]["dict"][q.Col("have")]);
            Assert.Equal("另一单位", (string)rows[1]["dict"][q.Col("unit")]);
            Assert.Equal("一车间" + q.P, (string)rows[1]["dict"][q.Col("shop")]);
        }

        [Fact]
        public void SavedAnswersAreShownReadOnly()
        {
            var q = new Questionnaire(_manager);
            string mainId = q.Save(_manager);
            Ui.Run(() =>
            {
                var form = Ui.Show(new FrmView(q.PageId, mainId));
                var years = Ui.Find<TextEdit>(form, q.Ctrl("years"));
                Assert.Equal("12", years.Text);
                // Opening with the main id alone gives a read-only view, with the inputs and the
                // button panel disabled.
                Assert.False(years.Enabled);
                Assert.False(Ui.Find<WindowsUIButtonPanel>(form, "windowsUIButtonPanel1").Enabled);

                var radio = Ui.Find<RadioGroup>(form, q.Ctrl("radio"));
                Assert.False(radio.Enabled);
                // Chosen options keep their checked state and get the suffix " 【已选择】" in their
                // text, in the radio group and the checked list alike.
                Assert.Equal(new[] { "r1", "r2 【已选择】" }, radio.Controls.OfType<RadioButton>().Select(b => b.Text));
                Assert.True(radio.Controls.OfType<RadioButton>().Last().Checked);
                var check = Ui.Find<CheckedListBoxControl>(form, q.Ctrl("check"));
                Assert.Equal(new[] { "c1 【已选择】", "c2", "c3 【已选择】" }, check.Items.Select(i => i.Description));
                Assert.Equal(new[] { true, false, true }, Enumerable.Range(0, check.ItemCount).Select(check.GetItemChecked));

                Assert.Equal("B型", Ui.Find<ComboBoxEdit>(form, q.Ctrl("combox")).Text);
                Assert.Equal("口罩;手套", Ui.Find<CheckedComboBoxEdit>(form, q.Ctrl("comcheck")).Text);
                var grid = Ui.Find<GridControl>(form, q.Ctrl("table"));
                // The grid rebuilds its single row from the saved JSON and can't be edited.
                Assert.Equal("某厂", ((DataTable)grid.DataSource).Rows.Cast<DataRow>().Single()[q.Col("unit")]);
                Assert.True(grid.Controls.OfType<DataGridView>().Single().ReadOnly);
            });
        }

        [Fact]
        public void SavedAnswersAreEditedAndSavedAgain()
        {
            var q = new Questionnaire(_manager);
            string mainId = q.Save(_manager);
            Ui.Run(() =>
            {
                var form = Ui.Show(new FrmView(q.PageId, mainId, true, q.Reg, q.Cid));
                var years = Ui.Find<TextEdit>(form, q.Ctrl("years"));
                Assert.Equal("12", years.Text);
                Assert.Equal("r2", Ui.Find<RadioGroup>(form, q.Ctrl("radio")).Controls.OfType<RadioButton>().Last().Text);
                var memo = Ui.Find<MemoEdit>(form, q.Ctrl("memo"));
                // A 4001-character memo makes the save show a dialog and leaves the saved Main in
                // place, as the next assert checks.
                memo.Text = new string('无', 4001);
                ClickSave(form);
                Assert.NotNull(_manager.GetModel<Main>($"id='{mainId}'"));
                memo.Text = "无";
                years.Text = "13";
                ClickSave(form);
            });
            // The second save succeeded, so the old Main id is gone, and SavedAnswers finds a
            // single Main for the registration that holds the edited years along with the
            // untouched radio and table answers.
            Assert.Null(_manager.GetModel<Main>($"id='{mainId}'"));
            var saved = SavedAnswers(q);
            Assert.Equal(new[] { "13" }, saved["years"]);
            Assert.Equal(new[] { q.P + "r2" }, saved["radio"]);
            Assert.Equal("某厂", (string)Newtonsoft.Json.Linq.JObject.Parse(saved["table"].Single())["dict"][q.Col("unit")]);
        }

        [Fact]
        public void ThePhotoIsChosenAndCleared()
        {
            var q = new Questionnaire(_manager);
            Ui.Run(() =>
            {
                var form = Ui.Show(new FrmView(q.PageId, q.Reg, q.Cid, "9"));
                var picture = Ui.Find<PictureEdit>(form, "picHeader");
                Assert.Null(picture.Image);
                // Setting Image stores the photo at once, in a kh_photo row for the cid whose
                // create_by is 9, the fourth constructor argument.
                picture.Image = new Bitmap(8, 6);
                Assert.Equal(9, Db.Rows($"select create_by from kh_photo where cid={q.Cid}").Rows.Cast<DataRow>().Single()[0]);
                picture.Image = new Bitmap(5, 6);
                Assert.Equal(5, new Kh_photoBFOrm().GetImageByCid(q.Cid).Width);

                // A form opened with "8" shows the stored photo and leaves modify_by at 9.
                var reopened = Ui.Show(new FrmView(q.PageId, q.Reg, q.Cid, "8"));
                Assert.Equal(5, Ui.Find<PictureEdit>(reopened, "picHeader").Image.Width);
                Assert.Equal(9, Db.Rows($"select modify_by from kh_photo where cid={q.Cid}").Rows[0][0]);
                var doctor = Ui.Show(new FrmView(q.PageId, q.Reg, q.Cid, "医生"));
                // Clearing the photo from the form opened with "医生" raises one dialog and keeps
                // the row.
                Assert.Single(Ui.Dialogs(() => Ui.Find<PictureEdit>(doctor, "picHeader").ContextMenuStrip.Items[1].PerformClick()));
                Assert.Equal(1, Db.Count($"select count(*) from kh_photo where cid={q.Cid}"));

                // Clearing it from the first form raises no dialog, empties the picture and
                // deletes the row.
                Assert.Empty(Ui.Dialogs(() => picture.ContextMenuStrip.Items[1].PerformClick()));
                Assert.Null(picture.Image);
                Assert.Equal(0, Db.Count($"select count(*) from kh_photo where cid={q.Cid}"));
            });
        }

        [Fact]
        public void ADateRangeIsPickedAndAStartAfterTheEndRefused()
        {
            string picked = null;
            Ui.Run(() =>
            {
                var range = Ui.Show(new FrmDataRange(s => picked = s));
                Ui.Find<CalendarControl>(range, "calendarControl1").DateTime = new DateTime(2021, 5, 2);
                Ui.Find<CalendarControl>(range, "calendarControl2").DateTime = new DateTime(2021, 5, 1);
                var ok = Ui.Find<SimpleButton>(range, "btnOk");
                // A start date after the end date raises one dialog, keeps the range form visible
                // and leaves the static strDataRange empty.
                Assert.Single(Ui.Dialogs(ok.PerformClick));
                Assert.True(range.Visible);
                Assert.Equal("", FrmDataRange.strDataRange);

                Ui.Find<CalendarControl>(range, "calendarControl2").DateTime = new DateTime(2021, 5, 2);
                // A start equal to the end is accepted: the form hides, and both the callback and
                // strDataRange get "2021.05.02—2021.05.02".
                Assert.Empty(Ui.Dialogs(ok.PerformClick));
                Assert.False(range.Visible);
            });
            Assert.Equal("2021.05.02—2021.05.02", picked);
            Assert.Equal(picked, FrmDataRange.strDataRange);
        }

        [Fact]
        public void AHostsLayoutGetsTheQuestionnaire()
        {
            var q = new Questionnaire(_manager);
            string mainId = q.Save(_manager);
            Ui.Run(() =>
            {
                var host = new Form();
                var layout = new LayoutControl { Name = "hostLayout", Dock = DockStyle.Fill };
                host.Controls.Add(layout);
                // CreatePageView builds the questionnaire into a LayoutControl that another form
                // owns, and group g2, which has no module, becomes a GroupControl placed directly
                // in that layout.
                new FrmView(q.PageId, mainId).CreatePageView(layout);
                Ui.Show(host);
                Assert.Equal("12", Ui.Find<TextEdit>(layout, q.Ctrl("years")).Text);
                Assert.Same(layout, Ui.Find<GroupControl>(layout, "group_" + q.P + "g2").Parent);
            });
        }

        [Fact]
        public void InvokeExRunsTheFollowUpWhenTheActionThrows()
        {
            var steps = new List<string>();
            Ui.Run(() =>
            {
                var control = new Control();
                // Do runs the follow-up after the action whether the action returns or throws; the
                // exception still reaches the caller, possibly wrapped, which is why the check
                // below goes through GetBaseException.
                control.Do(() => steps.Add("action"), () => steps.Add("final"));
                var error = Assert.ThrowsAny<Exception>(() => control.Do(() => throw new InvalidOperationException(), () => steps.Add("final after throw")));
                Assert.IsType<InvalidOperationException>(error.GetBaseException());
            });
            Assert.Equal(new[] { "action", "final", "final after throw" }, steps);
        }
    }
}
