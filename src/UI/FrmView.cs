/*
 * Builds a questionnaire form at run time from records loaded through Manager, fills it with
 * earlier answers or with exam data, and saves the answers as one Main record plus Result rows. On
 * load, FrmView_Load calls init, which calls createPage: modules become tab pages, groups become
 * GroupControls inside a module or the root layout, and items become editors named "ctrl_" plus
 * the item id. That name is the shared key between the build, load and save steps: setControlValue
 * and getControlValue strip the prefix to get a Result key, so loading and saving find the same
 * controls. The form also shows a header photo for the cid and stores any change to it at once.
 * _canSave, set by the constructor, decides whether editors and the save panel are enabled.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using PageEditor.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using GridView = DevExpress.XtraGrid.Views.Grid.GridView;
using ListBox = System.Windows.Forms.ListBox;

namespace PageEditor.UI
{
    /// <summary>
    /// Each instance serves one page id. The fields below are set once by a constructor and then
    /// read by the build, load and save steps.
    /// </summary>
    public class FrmView : DevExpress.XtraEditors.XtraForm
    {
        #region 参数

        /// <summary>
        /// 体格检查数据
        /// </summary>
        DataTable ResultValueSetDT;
        /// <summary>
        /// 职业病检查数据
        /// </summary>
        DataTable zybTypeDT;
        /// <summary>
        /// 危害因素检查
        /// </summary>
        DataTable HarmFulFactorsDT;

        /// <summary>
        /// Id of the questionnaire page. Every query in FrmView_Load and createPage filters on it
        /// after escapeSql, and each saved Main and Result carries it.
        /// </summary>
        private string _pageId;
        /// <summary>
        /// Id whose header photo is shown and saved. Zero skips loading the photo in FrmView_Load.
        /// It is also written to Main.CId.
        /// </summary>
        private int _cid = 0;
        /// <summary>
        /// Registration id. A non-zero value makes FrmView_Load fetch the three exam tables. It is
        /// written to Main.RegId, passed to the group-name query in createGrid, and used after a
        /// save to drop earlier answers.
        /// </summary>
        private int _regId = 0;
        /// <summary>
        /// Written as Creator on each Result. The photo handler parses it as an integer user id.
        /// </summary>
        private string _account = null;
        /// <summary>
        /// Id of a saved Main. When it is set, init fills controls from its Results and the
        /// exam-data prefills in createTextbox and createGrid are skipped.
        /// </summary>
        private string _mainId = null;
        /// <summary>
        /// False disables every generated editor, makes grids read-only and disables the save
        /// panel. setControlValue then also marks chosen radio and check options with a suffix.
        /// </summary>
        private Boolean _canSave = true;
        /// <summary>
        /// Data access for pages, modules, groups, items, elements, Main and Result records.
        /// Filters are passed to it as SQL condition text.
        /// </summary>
        private Manager _manager = new Manager();
        /// <summary>
        /// Guard read and reset only by windowsUIButtonPanel1_ButtonClick.
        /// </summary>
        private Boolean _saveIdle = true;

        #endregion 参数

        #region 构造函数

        /// <summary>
        /// Opens an editable, empty questionnaire for a registration. _mainId stays null, so
        /// nothing saved is loaded and exam data may prefill editors.
        /// </summary>
        public FrmView(string pageId, int regId, int cid, string account = null)
        {
            InitializeComponent();
            _pageId = pageId;
            _cid = cid;
            _regId = regId;
            _account = account;
        }

        /// <summary>
        /// Opens saved answers read-only. _canSave is false, and regId and cid stay zero, so
        /// neither the photo nor exam data is loaded.
        /// </summary>
        public FrmView(string pageId, String mainId)
        {
            InitializeComponent();
            _pageId = pageId;
            _mainId = mainId;
            _canSave = false;
        }

        /// <summary>
        /// Opens saved answers for a registration; isUpdate decides whether they can be edited and
        /// saved again. A save still writes a new Main with a fresh id rather than updating mainId.
        /// </summary>
        public FrmView(string pageId, string mainId, bool isUpdate, int regId, int cid, string account = null)
        {
            InitializeComponent();
            _canSave = isUpdate;
            _pageId = pageId;
            _mainId = mainId;
            _cid = cid;
            _regId = regId;
            _account = account;
        }

        /// <summary>
        /// Runs on the form's Load event, so the constructor's fields are already set. The exam
        /// tables are fetched before init because createTextbox and createGrid read them while the
        /// controls are made.
        /// </summary>
        private void FrmView_Load(object sender, EventArgs e)
        {
            // The photo is loaded only when a cid is given. The change handler is detached
            // meanwhile, so loading the stored photo does not save it again.
            if (_cid != 0)
            {
                picHeader.EditValueChanged -= picHeader_EditValueChanged;
                picHeader.Image = new Kh_photoBFOrm().GetImageByCid(_cid);
                picHeader.EditValueChanged += picHeader_EditValueChanged;
            }

            if (_regId != 0)
                this.ResultValueSetDT = new zybBFOrm().GetZybModuleResultValueSet(_regId, ref zybTypeDT, ref HarmFulFactorsDT);
            
            // The page record must exist. Its name becomes the title, and only then are the
            // controls built.
            PageEditor.Model.Page page = _manager.GetModel<PageEditor.Model.Page>(string.Format("id='{0}'", escapeSql(_pageId)));
            if (page != null)
            {
                lblPageName.Text = page.Name;
                if (!_canSave)
                    windowsUIButtonPanel1.Enabled = false;

                init(layoutMain);
            }
            else
            {
                // With no page, nothing is built and saving is disabled, since there would be no
                // controls to read.
                MessageBox.Show("未找到问卷");
                windowsUIButtonPanel1.Enabled = false;
            }
        }

        /// <summary>
        /// Builds the controls first and only then loads answers, because setControlValue finds
        /// controls by their generated names. Any exception while building or loading is shown in
        /// full in a message box, and the form stays open with whatever was built up to that point.
        /// </summary>
        private void init(LayoutControl layoutControl)
        {
            try
            {
                createPage(_pageId, layoutControl);
                if (!String.IsNullOrEmpty(_mainId))
                {
                    List<Result> resultList = _manager.GetList<Result>(string.Format("MainId='{0}'", escapeSql(_mainId)));
                    // All Results for the Main are fetched once, and each ctrl_ control picks out
                    // its own by key. Labels named desc_ and the layout panels are skipped.
                    List<Control> ctrlList = getAllCtrlsByForm(layoutControl);
                    ctrlList.ForEach(ctrl =>
                    {
                        if (ctrl.Name.StartsWith("ctrl_"))
                            setControlValue(ctrl, resultList);
                    });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the questionnaire into a layout supplied by the caller, using this instance's
        /// page id, mainId and exam tables. getFormValues walks only this form's own control tree,
        /// so editors placed in a layout outside the form are not read by a save here.
        /// </summary>
        public void CreatePageView(LayoutControl layoutControl)
        {
            init(layoutControl);
        }

        #endregion 构造函数

        #region 创建问卷

        /// <summary>
        /// 生成问卷
        /// </summary>
        /// <param name="pageId">问卷</param>
        /// <param name="layoutControl">布局控件</param>
        private void createPage(string pageId, LayoutControl layoutControl)
        {
            // All four lists are limited to this page and to State '1' and sorted by SORT. The
            // SORT order is therefore the order in which controls are added to each layout.
            List<Module> moduleList = _manager.GetList<Module>(string.Format("PAGEID= '{0}' and State='1'  ", escapeSql(pageId)), "SORT");
            List<Group> groupList = _manager.GetList<Group>(string.Format("PAGEID= '{0}' and State='1'  ", escapeSql(pageId)), "SORT");
            List<Item> itemList = _manager.GetList<Item>(string.Format("PAGEID= '{0}' and State='1'  ", escapeSql(pageId)), "SORT");
            List<Element> elementList = _manager.GetList<Element>(string.Format("PAGEID= '{0}' and State='1'  ", escapeSql(pageId)), "SORT");
            // Order matters: createModule makes the layout_{moduleId} panels that createGroup
            // searches for, and createGroup makes the layout_{groupId} panels that createItem
            // searches for. Controls.Find(...)[0] throws when a parent is missing, and init shows
            // that exception.
            createModule(moduleList, layoutControl);
            createGroup(groupList, layoutControl);
            createItem(itemList, elementList, layoutControl);
            // Once every control is placed, each nested layout_ LayoutControl gets a trailing
            // EmptySpaceItem so its items stay packed at the top. The spacer's height is the
            // layout's height less 30; for a layout 400 pixels high that is 370.
            List<Control> ctrlList = getAllCtrlsByForm(layoutControl);
            ctrlList.ForEach(ctrl =>
            {
                if (ctrl is LayoutControl && ctrl.Name.StartsWith("layout_"))
                {
                    LayoutControl layout = ctrl as LayoutControl;
                    EmptySpaceItem empty = new EmptySpaceItem();
                    layout.AddItem(empty);
                    empty.Height = layout.Height - 30;
                }
            });
        }

        /// <summary>
        /// 生成模块
        /// </summary>
        /// <param name="moduleList"></param>
        /// <param name="layout"></param>
        private void createModule(List<Module> moduleList, LayoutControl layout)
        {
            // With no modules, no tab control is added, and groups and items go straight onto the
            // root layout.
            if (moduleList != null && moduleList.Count > 0)
            {
                // One tab control holds a page per module. It is added to the root layout as a
                // single item with its caption hidden.
                XtraTabControl tabControl = new XtraTabControl();
                tabControl.Name = "tabMain";
                tabControl.MinimumSize = new Size(tabControl.Width, 400);
                tabControl.BackColor = Color.Transparent;
                moduleList.ForEach(t =>
                {
                    XtraTabPage page = new XtraTabPage();
                    page.AutoScroll = true;
                    page.Text = t.Name;
                    LayoutControl pageLayout = new LayoutControl();
                    // createGroup and createItem later find this page's layout through the name
                    // layout_{moduleId}.
                    pageLayout.Name = string.Format("layout_{0}", t.Id);
                    pageLayout.Dock = DockStyle.Fill;
                    pageLayout.AutoSizeMode = AutoSizeMode.GrowOnly;

                    page.Controls.Add(pageLayout);
                    tabControl.TabPages.Add(page);
                });

                LayoutControlItem layoutControlItem = layout.AddItem("", tabControl);
                layoutControlItem.TextVisible = false;
                layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 10);
            }
        }

        /// <summary>
        /// 生成组
        /// </summary>
        /// <param name="groupList"></param>
        /// <param name="layout"></param>
        private void createGroup(List<Group> groupList, LayoutControl layout)
        {
            // Each group becomes a captioned GroupControl holding its own layout_{groupId}
            // LayoutControl, which createItem later adds items into.
            groupList.ForEach(t =>
            {
                GroupControl gc = new GroupControl();
                gc.Text = t.Name;
                gc.Name = string.Format("group_{0}", t.Id);
                gc.AutoSize = true;
                gc.AutoSizeMode = AutoSizeMode.GrowOnly;
                LayoutControl innerLayout = new LayoutControl();
                innerLayout.Name = string.Format("layout_{0}", t.Id);
                innerLayout.Dock = DockStyle.Fill;
                gc.Controls.Add(innerLayout);

                // A group with a ModuleId goes onto that module's tab-page layout, otherwise onto
                // the root layout. Find searches recursively, so it reaches the layout nested
                // inside the tab control.
                string layoutName = String.IsNullOrEmpty(t.ModuleId) ? layout.Name : string.Format("layout_{0}", t.ModuleId);
                LayoutControl curLayout = String.IsNullOrEmpty(t.ModuleId) ? layout : (LayoutControl)layout.Controls.Find(layoutName, true)[0];
                LayoutControlItem layoutControlItem = curLayout.AddItem("", gc);
                layoutControlItem.TextVisible = false;
                layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 10);
            });
        }

        /// <summary>
        /// 生成题目
        /// </summary>
        /// <param name="itemList"></param>
        /// <param name="layout"></param>
        private void createItem(List<Item> itemList, List<Element> elementList, LayoutControl layout)
        {
            // An item goes into its group's layout when it has a GroupId, else into its module's
            // layout, else onto the root layout. GroupId wins when both ids are set.
            itemList.ForEach(t =>
            {
                if (!String.IsNullOrEmpty(t.GroupId))
                {
                    string layoutName = string.Format("layout_{0}", t.GroupId);
                    LayoutControl curLayout = (LayoutControl)layout.Controls.Find(layoutName, true)[0];
                    createElement(curLayout, t, elementList);
                }
                else if (!String.IsNullOrEmpty(t.ModuleId))
                {
                    string layoutName = string.Format("layout_{0}", t.ModuleId);
                    LayoutControl curLayout = (LayoutControl)layout.Controls.Find(layoutName, true)[0];
                    createElement(curLayout, t, elementList);
                }
                else
                {
                    createElement(layout, t, elementList);
                }
            });
        }

        /// <summary>
        /// Dispatches on Item.Type. A type not listed here adds no control, so that item is neither
        /// shown nor saved.
        /// </summary>
        private void createElement(LayoutControl layoutControl, Item item, List<Element> elementList)
        {
            switch (item.Type)
            {
                case "desc":
                    createDesc(layoutControl, item, elementList);
                    break;

                case "text":
                    createTextbox(layoutControl, item, elementList);
                    break;

                case "richtext":
                    createRichTextbox(layoutControl, item, elementList);

                    break;

                case "radio":
                    createRadioGroup(layoutControl, item, elementList);

                    break;

                case "check":
                    createCheckGroup(layoutControl, item, elementList);

                    break;

                case "table":
                    createGrid(layoutControl, item, elementList);

                    break;

                case "combox":
                    createCombox(layoutControl, item, elementList);
                    break;

                case "comCheckbox":
                    createComCheckbox(layoutControl, item, elementList);
                    break;
            }
        }

        /// <summary>
        /// Single-choice drop-down whose choices are the names of the item's elements, in SORT
        /// order. HideTextEditor prevents typing, so the saved text is one of those names or empty.
        /// </summary>
        private void createCombox(LayoutControl layoutControl, Item item, List<Element> elementList)
        {
            ComboBoxEdit combox = new ComboBoxEdit();
            combox.Name = string.Format("ctrl_{0}", item.Id);
            combox.MaximumSize = new Size(500, combox.Height);
            combox.Width = 500;
            combox.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            if (!_canSave)
                combox.Enabled = false;
            // AddItem places the editor with the item name as its caption. TitleInOneLine 1 moves
            // the caption above the editor; any other value keeps the default position. The other
            // editor builders below follow the same pattern.
            LayoutControlItem layoutControlItem = layoutControl.AddItem(item.Name, combox);
            if (item.TitleInOneLine == 1)
            {
                // Assigns text above the control.
                layoutControlItem.TextLocation = DevExpress.Utils.Locations.Top;
            }
            layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 10);
            layoutControlItem.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.UseParentOptions;
            elementList.Where(t => t.ItemId == item.Id).ToList().ForEach(t =>
            {
                combox.Properties.Items.Add(t.Name);
            });
        }

        /// <summary>
        /// Multi-choice drop-down over the element names. Its text shows the checked names joined
        /// by ';', and getControlValue saves that text as a single value.
        /// </summary>
        private void createComCheckbox(LayoutControl layoutControl, Item item, List<Element> elementList)
        {
            CheckedComboBoxEdit cheCombox = new CheckedComboBoxEdit();
            cheCombox.Name = string.Format("ctrl_{0}", item.Id);
            cheCombox.MaximumSize = new Size(500, cheCombox.Height);
            cheCombox.Width = 500;
            cheCombox.Properties.SeparatorChar = ';';
            if (!_canSave)
                cheCombox.Enabled = false;
            LayoutControlItem layoutControlItem = layoutControl.AddItem(item.Name, cheCombox);
            if (item.TitleInOneLine == 1)
            {
                // Assigns text above the control.
                layoutControlItem.TextLocation = DevExpress.Utils.Locations.Top;
            }
            layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 10);
            layoutControlItem.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.UseParentOptions;
            elementList.Where(t => t.ItemId == item.Id).ToList().ForEach(t =>
            {
                cheCombox.Properties.Items.Add(t.Name);
            });
        }

        /// <summary>
        /// Text-only item: a bold label named desc_ rather than ctrl_, so the value methods never
        /// read or fill it.
        /// </summary>
        private void createDesc(LayoutControl layoutControl, Item item, List<Element> elementList)
        {
            LabelControl desc = new LabelControl();
            desc.Name = string.Format("desc_{0}", item.Id);
            desc.Text = item.Name;
            desc.Font = new Font(new FontFamily("Tahoma"), 9, FontStyle.Bold);
            LayoutControlItem layoutControlItem = layoutControl.AddItem(item.Name, desc);
            layoutControlItem.TextVisible = false;
            layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 10, 15);
        }

        /// <summary>
        /// Single-line editor, 500 pixels wide; its Text is the saved value.
        /// </summary>
        private void createTextbox(LayoutControl layoutControl, Item item, List<Element> elementList)
        {
            TextEdit textBox = new TextEdit();
            textBox.Name = string.Format("ctrl_{0}", item.Id);
            textBox.MaximumSize = new Size(500, textBox.Height);
            textBox.Width = 500;
            if (!_canSave)
                textBox.Enabled = false;
            LayoutControlItem layoutControlItem = layoutControl.AddItem(item.Name, textBox);
            if (item.TitleInOneLine == 1)
            {
                // Assigns text above the control.
                layoutControlItem.TextLocation = DevExpress.Utils.Locations.Top;
            }
            layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 10);
            layoutControlItem.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.UseParentOptions;

            // Text boxes are prefilled only for a new questionnaire, using the result row whose id
            // equals the item Id. ResultValueSetDT is loaded in FrmView_Load only when regId is
            // non-zero; without it the box stays empty.
            if (String.IsNullOrEmpty(_mainId) && ResultValueSetDT != null)
            {
                // For example, item id 25 selects the row whose id is '25', and that row's trimmed
                // RealValue becomes the text. Any further matching rows are ignored.
                DataRow[] rows = ResultValueSetDT.Select($" id ='{item.Id}'");
                if (rows.Length!= 0)
                    textBox.Text = rows[0]["RealValue"].ToString().Trim();
            }
        }

        /// <summary>
        /// Multi-line editor at least 500 by 100 pixels. It gets no exam-data prefill.
        /// </summary>
        private void createRichTextbox(LayoutControl layoutControl, Item item, List<Element> elementList)
        {
            MemoEdit memoEdit = new MemoEdit();
            memoEdit.Name = string.Format("ctrl_{0}", item.Id);
            memoEdit.MinimumSize = new Size(500, 100);
            memoEdit.Width = 500;
            memoEdit.Height = 100;
            if (!_canSave)
                memoEdit.Enabled = false;
            LayoutControlItem layoutControlItem = layoutControl.AddItem(item.Name, memoEdit);
            if (item.TitleInOneLine == 1)
            {
                // Assigns text above the control.
                layoutControlItem.TextLocation = DevExpress.Utils.Locations.Top;
            }
            layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 10);
            layoutControlItem.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.UseParentOptions;
        }

        /// <summary>
        /// Each element becomes an option whose Value is the element id, so the saved answer is
        /// that id, not the name shown.
        /// </summary>
        private void createRadioGroup(LayoutControl layoutControl, Item item, List<Element> elementList)
        {
            RadioGroup radioGroup = new RadioGroup();
            radioGroup.Name = string.Format("ctrl_{0}", item.Id);
            radioGroup.AutoSizeInLayoutControl = true;
            radioGroup.BorderStyle = BorderStyles.NoBorder;
            radioGroup.BackColor = Color.FromArgb(235, 236, 239);
            if (!_canSave)
                radioGroup.Enabled = false;
            int count = 0;
            elementList.Where(t => t.ItemId == item.Id).ToList().ForEach(t =>
            {
                RadioGroupItem radioItem = new RadioGroupItem();
                radioItem.Description = t.Name;
                radioItem.Value = t.Id;
                radioGroup.Properties.Items.Add(radioItem);
                ++count;
            });
            // ElementAlign 0 flows the options and reserves 19 pixels of height per option, so
            // five options get a minimum height of 95. Any other value lays them out in columns,
            // with no minimum height set here.
            if (item.ElementAlign == 0)
            {
                radioGroup.Properties.ItemsLayout = RadioGroupItemsLayout.Flow;
                radioGroup.MinimumSize = new Size(radioGroup.Width, count * 19);
            }
            else
                radioGroup.Properties.ItemsLayout = RadioGroupItemsLayout.Columns;
            LayoutControlItem layoutControlItem = layoutControl.AddItem(item.Name, radioGroup);
            if (item.TitleInOneLine == 1)
            {
                // Assigns text above the control.
                layoutControlItem.TextLocation = DevExpress.Utils.Locations.Top;
            }
            layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 10);
            layoutControlItem.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.UseParentOptions;
        }

        /// <summary>
        /// CheckOnClick toggles an option with a single click. Each element is added with its id as
        /// the value and its name as the text, and getControlValue saves the checked ids.
        /// </summary>
        private void createCheckGroup(LayoutControl layoutControl, Item item, List<Element> elementList)
        {
            CheckedListBoxControl checkGroup = new CheckedListBoxControl();
            checkGroup.Name = string.Format("ctrl_{0}", item.Id);
            checkGroup.CheckOnClick = true;
            checkGroup.BorderStyle = BorderStyles.NoBorder;
            checkGroup.BackColor = Color.FromArgb(235, 236, 239);
            if (!_canSave)
                checkGroup.Enabled = false;
            int count = 0;
            elementList.Where(t => t.ItemId == item.Id).ToList().ForEach(t =>
            {
                checkGroup.Items.Add(t.Id, t.Name);
                ++count;
            });
            checkGroup.MultiColumn = true;
            // As with radios, ElementAlign 0 reserves 19 pixels per option, so four options need
            // 76. Otherwise a single 19-pixel row is reserved, and MultiColumn spreads the options
            // across.
            if (item.ElementAlign == 0)
            {
                checkGroup.MinimumSize = new Size(checkGroup.Width, count * 19);
            }
            else
            {
                checkGroup.MinimumSize = new Size(checkGroup.Width, 19);
            }

            LayoutControlItem layoutControlItem = layoutControl.AddItem(item.Name, checkGroup);
            layoutControlItem.TextVisible = true;
            if (item.TitleInOneLine == 1)
            {
                // Assigns text above the control.
                layoutControlItem.TextLocation = DevExpress.Utils.Locations.Top;
            }
            layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 10);
            layoutControlItem.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.UseParentOptions;
        }

        /// <summary>
        /// Builds an editable table whose columns are the item's elements, each named
        /// col_{elementId}, bound to a DataTable with one starting row. The GridColumn FieldName
        /// and the DataColumn name are the same string, which is how the view binds each column to
        /// the table.
        /// </summary>
        private void createGrid(LayoutControl layoutControl, Item item, List<Element> elementList)
        {
            GridControl gdc = new GridControl();
            gdc.Name = string.Format("ctrl_{0}", item.Id);
            GridView gdv = new GridView();
            gdc.MainView = gdv;
            gdc.UseEmbeddedNavigator = true;
            gdc.Height = 200;

            gdc.MinimumSize = new Size(gdc.Width, 200);
            gdv.OptionsView.ColumnAutoWidth = false;
            gdv.OptionsView.ShowGroupPanel = false;

            DataTable dt = new DataTable();

            int count = 0;
            elementList.Where(t => t.ItemId == item.Id).ToList().ForEach(t =>
            {
                gdv.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn()
                {
                    Name = string.Format("col_{0}", t.Id),
                    FieldName = string.Format("col_{0}", t.Id),
                    Caption = t.Name,
                    VisibleIndex = count
                });
                DataColumn column = new DataColumn(string.Format("col_{0}", t.Id));
                column.Caption = t.Name;
                dt.Columns.Add(column);
                ++count;
            });
            // tempDr starts with every cell empty. Only items whose Code is zyb_zys get prefills
            // and special editors, chosen by each element's Value below.
            DataRow tempDr = dt.NewRow();
            elementList.Where(t => t.ItemId == item.Id).ToList().ForEach(t =>
            {
                string colName = string.Format("col_{0}", t.Id);

                if (item.Code.Trim() == "zyb_zys")
                {
                    if (t.Value.Trim() == "sql.groupName")
                    {
                        // For sql.groupName the cell comes from a database query built with
                        // _regId, and only for a new questionnaire. The column is widened to 200
                        // either way.
                        string strSql = string.Format(" select get_currentGroup_Name(get_currentgroup_id({0})) from dual", _regId);
                        if (string.IsNullOrEmpty(_mainId))
                        {
                            //通过RegistID 获得 getcurrentgroup_name
                            tempDr[colName] = new zybBFOrm().GetStringValue(strSql);
                        }
                        gdv.Columns[colName].Width = 200;
                    }
                    else if (t.Value.Trim().Contains("control."))
                    {
                        // Values have the form "control.<kind>_<field>". For example,
                        // "control.comboxCanEdit_HaveOrNo" gives controlSpec = "comboxCanEdit_HaveOrNo"
                        // and fieldName = "HaveOrNo".
                        string controlSpec = t.Value.Trim().Split('.')[1];
                        // Any spec containing combox gets a drop-down editor; a spec containing
                        // comboxCanEdit also allows free typing. Split('_')[1] takes the field
                        // name, so the spec must contain an underscore.
                        if (controlSpec.Contains("combox"))
                        {
                            RepositoryItemComboBox repositoryitemComboBox = new RepositoryItemComboBox();
                            repositoryitemComboBox.TextEditStyle = controlSpec.Contains("comboxCanEdit") ? TextEditStyles.Standard : TextEditStyles.HideTextEditor;
                            string fieldName = controlSpec.Split('_')[1];
                            List<String> choices = new List<string>();
                            // HaveOrNo offers two fixed choices, and a new questionnaire starts on
                            // the first. Any other field loads its choices by field name and, for
                            // a new questionnaire, takes that column's value from the first row of
                            // zybTypeDT, or empty when the table is missing or has no rows.
                            if (fieldName == "HaveOrNo")
                            {
                                choices.AddRange(new List<string> { "有", "无" });
                                if (String.IsNullOrEmpty(_mainId))
                                {
                                    tempDr[colName] = "有";
                                }
                            }
                            else
                            {
                                choices = new zybBFOrm().GetZyb_ZdbList(fieldName);
                                if (String.IsNullOrEmpty(_mainId))
                                {
                                    //职业病
                                    tempDr[colName] = zybTypeDT == null || zybTypeDT.Rows.Count == 0 ? string.Empty : zybTypeDT.Rows[0][fieldName].ToString().Trim();
                                }
                            }
                            repositoryitemComboBox.Items.AddRange(choices);

                            gdv.Columns[colName].ColumnEdit = repositoryitemComboBox;
                        }
                        else if (controlSpec.Contains("btnEdit"))
                        {
                            // btnEdit specs get a button editor whose click opens the data-range
                            // dialog. The column is widened to 200.
                            RepositoryItemButtonEdit repositoryItemButtonEdit = new RepositoryItemButtonEdit();
                            repositoryItemButtonEdit.ButtonClick += RepositoryItemButtonEdit_ButtonClick;
                            gdv.Columns[colName].ColumnEdit =  repositoryItemButtonEdit;
                            gdv.Columns[colName].Width = 200;

                        }
                    }
                    else if (t.Value.Trim().Contains("kh_client_zyb"))
                    {
                        // Other values containing kh_client_zyb are looked up in ResultValueSetDT
                        // by the whole trimmed value. The first match's RealValue fills the cell;
                        // with no match the cell is set to empty.
                        if (String.IsNullOrEmpty(_mainId) && ResultValueSetDT != null)
                        {
                            DataRow[] rows = ResultValueSetDT.Select($" value='{t.Value.Trim()}' ");

                            tempDr[colName] = rows.Length!=0? rows[0]["RealValue"].ToString().Trim():string.Empty;

                         }
                    }

                }
            });

            // The row is added even when nothing was prefilled, so a new grid always shows one
            // row.
            dt.Rows.Add(tempDr);
            gdc.DataSource = dt;

            // Read-only mode turns editing off. Otherwise a new-item row at the bottom lets the
            // user append rows, and every row is saved.
            if (!_canSave)
            {
                gdv.OptionsBehavior.ReadOnly = true;
                gdv.OptionsBehavior.Editable = false;
            }
            else
            {
                gdv.OptionsBehavior.ReadOnly = false;
                gdv.OptionsBehavior.Editable = true;
                gdv.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            }

            LayoutControlItem layoutControlItem = layoutControl.AddItem(item.Name, gdc);
            layoutControlItem.TextVisible = true;
            if (item.TitleInOneLine == 1)
            {
                // Assigns text above the control.
                layoutControlItem.TextLocation = DevExpress.Utils.Locations.Top;
            }
            layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 10);
            layoutControlItem.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.UseParentOptions;
        }

        /// <summary>
        /// Shows the data-range dialog modally, then reads the result from FrmDataRange's static
        /// strDataRange after the dialog is disposed. A non-empty result replaces the text of the
        /// cell editor whose button was clicked; an empty one leaves it unchanged.
        /// </summary>
        private void RepositoryItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            FrmDataRange dataRangeForm = new FrmDataRange(setDataRangeValue);
            dataRangeForm.ShowDialog();
            dataRangeForm.Dispose();


            if (FrmDataRange.strDataRange != string.Empty)
            {
                (sender as ButtonEdit).Text = FrmDataRange.strDataRange;
            }
           
        }

        private void setDataRangeValue(string strValue)
        {

        }
        #endregion 创建问卷

        #region 基础方法

        private void moveEmptySpace(LayoutControl layoutControl, BaseLayoutItem item)
        {
            foreach (var i in layoutControl.Items)
            {
                if (i is EmptySpaceItem)
                {
                    (i as EmptySpaceItem).Move(item, DevExpress.XtraLayout.Utils.InsertType.Bottom);
                    break;
                }
            }
        }

        /// <summary>
        /// 获取某控制下的所有控件
        /// </summary>
        /// <param name="control">Control</param>
        /// <returns></returns>
        private List<Control> getAllCtrlsByForm(Control control)
        {
            // Depth-first walk in which each control is listed before its children. For a form
            // holding a layout that holds an editor, the order is the layout, then the editor.
            // Every level is searched, including tab pages and group panels.
            List<Control> ctrlList = new List<Control>();
            foreach (Control ctrl in control.Controls)
            {
                ctrlList.Add(ctrl);
                if (ctrl.Controls.Count > 0)
                {
                    ctrlList.AddRange(getAllCtrlsByForm(ctrl));
                }
            }
            return ctrlList;
        }

        /// <summary>
        /// 转义查询条件中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string escapeSql(string value)
        {
            // Doubles single quotes so a value can sit inside '...' in a filter; for example, a'b
            // becomes a''b. Null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取问卷值
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, List<string>> getFormValues()
        {
            // Maps each ctrl_ control's key to its list of values, walking the whole form. Two
            // controls with the same key make Dictionary.Add throw, which ends the save before
            // anything is written.
            Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();
            List<Control> ctrlList = getAllCtrlsByForm(this);
            ctrlList.ForEach(ctrl =>
            {
                if (ctrl.Name.StartsWith("ctrl_"))
                {
                    var kp = getControlValue(ctrl);
                    dict.Add(kp.Key, kp.Value);
                }
            });
            return dict;
        }

        /// <summary>
        /// 获取控件的值
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private KeyValuePair<string, List<string>> getControlValue(Control ctrl)
        {
            // Returns the key, which is the name without ctrl_, and one string per value. Text
            // editors, radios and check lists give exactly one value each; a grid gives one JSON
            // string per row, and an empty grid gives none.
            List<string> values = new List<string>();
            string key = ctrl.Name.Replace("ctrl_", "");
            // DevExpress editors derived from TextEdit, including ComboBoxEdit and
            // CheckedComboBoxEdit, land in this first branch and are saved by their Text.
            if (ctrl is TextEdit)
            {
                values.Add((ctrl as TextEdit).Text);
            }
            else if (ctrl is MemoEdit)
            {
                values.Add((ctrl as MemoEdit).Text);
            }
            else if (ctrl is RadioGroup)
            {
                // An unanswered radio group gives a null value.
                values.Add((ctrl as RadioGroup).EditValue?.ToString());
            }
            else if (ctrl is CheckedListBoxControl)
            {
                var clb = ctrl as CheckedListBoxControl;
                var value = new List<string>();
                for (int i = 0; i < clb.ItemCount; i++)
                {
                    if (clb.GetItemChecked(i))
                    {
                        value.Add(clb.GetItemValue(i).ToString());
                    }
                }
                // Checked element ids are joined with commas, so ids 3 and 7 give "3,7". With
                // nothing checked the value is an empty string.
                values.Add(string.Join(",", value));
            }
            else if (ctrl is GridControl)
            {
                // Each row becomes a tempDataRow holding its index and a map from column name to
                // cell text, serialized to JSON. The index lets setControlValue restore the rows
                // in their saved order.
                DataTable dt = (ctrl as GridControl).DataSource as DataTable;
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {

                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            dict.Add(dt.Columns[j].ColumnName, dt.Rows[i][j].ToString());
                        }
                        var tempRow = new tempDataRow()
                        {
                            id = i,
                            dict = dict
                        };
                        values.Add(JsonHelper.ToJson(tempRow));
                    }
                }
            }
            else throw new Exception("error item type in getControlValue");
            return new KeyValuePair<string, List<string>>(key, values);
        }

        /// <summary>
        /// 为问卷设置值
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="results"></param>
        private void setControlValue(Control ctrl, List<Result> results)
        {
            // Finds the Result whose Key equals the name without ctrl_. If there is no such
            // Result, or its Value is null, the control keeps what was built.
            string key = ctrl.Name.Replace("ctrl_", "");
            if (results.Find(t => t.Key == key) == null)
                return;
            if (results.Find(t => t.Key == key).Value == null)
                return;
            // ComboBoxEdit is tested before TextEdit because it derives from TextEdit. Either
            // branch sets Text, so the drop-down shows the saved name.
            if (ctrl is ComboBoxEdit)
            {
                (ctrl as ComboBoxEdit).Text = results.Find(t => t.Key == key)?.Value;
            }
            else if (ctrl is TextEdit)
            {
                (ctrl as TextEdit).Text = results.Find(t => t.Key == key)?.Value;
            }
            else if (ctrl is MemoEdit)
            {
                (ctrl as MemoEdit).Text = results.Find(t => t.Key == key)?.Value;
            }
            else if (ctrl is RadioGroup)
            {
                RadioGroup rg = ctrl as RadioGroup;
                // The saved element id becomes EditValue. In read-only mode the matching option's
                // caption also gets the 【已选择】 suffix, marking the chosen option while the group is
                // disabled.
                rg.EditValue = results.Find(t => t.Key == key)?.Value;

                for (var i = 0; i < rg.Properties.Items.Count; i++)
                {
                    if (rg.Properties.Items[i].Value.ToString().Trim() == rg.EditValue.ToString().Trim())
                    {
                        if (!_canSave)
                        {
                            rg.Properties.Items[i].Description = rg.Properties.Items[i].Description + " 【已选择】";
                        }
                    }

                }
                
            }
            else if (ctrl is CheckedListBoxControl)
            {
                CheckedListBoxControl clb = ctrl as CheckedListBoxControl;
                string value = results.Find(t => t.Key == key)?.Value;

                for (int i = 0; i < clb.ItemCount; i++)
                {
                    // An option is checked when its id occurs anywhere in the stored comma-joined
                    // text. Read-only mode also appends the suffix to its caption.
                    if (!string.IsNullOrEmpty(value) && value.Contains(clb.GetItemValue(i).ToString()))
                    {
                        clb.SetItemChecked(i, true);
                        if (!_canSave)
                        {
                            clb.Items[i].Description = clb.Items[i].Description + " 【已选择】";
                        }
                    }
                }
            }
            else if (ctrl is GridControl)
            {
                GridControl gdc = ctrl as GridControl;
                var collection = new List<tempDataRow>();
                // A grid has one Result per row. The rows are sorted by their saved index, and the
                // maps are turned back into a DataTable through JSON, so the col_{elementId}
                // column names match the grid's field names. With no rows the grid keeps its built
                // row.
                results.FindAll(t => t.Key == key).ToList().ForEach(t =>
                {
                    collection.Add(JsonHelper.ToObject<tempDataRow>(t.Value));
                });

                if (collection.Count > 0)
                {
                    var dtList = new List<Dictionary<string, string>>();
                    collection.OrderBy(t => t.id).ToList().ForEach(t =>
                    {
                        dtList.Add(t.dict);
                    });
                    gdc.DataSource = JsonHelper.ToObject<DataTable>(JsonHelper.ToJson(dtList));
                }
                 
            }
            else
            {
                throw new Exception("error item type in setControlValue");
            }
        }

        #endregion 基础方法

        #region 保存数据

        /// <summary>
        /// 点击保存按钮，保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void windowsUIButtonPanel1_ButtonClick(object sender, DevExpress.XtraBars.Docking2010.ButtonEventArgs e)
        {
            // _saveIdle is false while a save runs, so a second save cannot start. It is set back
            // to true when the save ends, whether it succeeded, failed or threw.
            if (!_saveIdle) return;
            _saveIdle = false;
            try
            {
                // Only the 保存 button saves; any other caption just passes through the guard.
                if (e.Button.Properties.Caption == "保存")
                {
                    // Values are read before anything is written, so a failure here leaves the
                    // stored data unchanged.
                    Dictionary<string, List<string>> formValues = getFormValues();
                    // The Main Id is a Guid in format N, which is 32 hex digits with no hyphens.
                    // It links every Result of this save.
                    Main main = new Main()
                    {
                        Id = Guid.NewGuid().ToString("N"),// 问卷唯一标示
                        RegId = _regId,
                        CId = _cid,
                        PageId = _pageId
                    };
                    // Each save writes a new Main with a fresh Guid, along with all of its
                    // Results. Earlier answers for this page and registration are removed only
                    // once both are stored.
                    if (_manager.Add<Main>(main))
                    {
                        // One Result per value: a grid with three rows yields three Results
                        // sharing the grid's key, while a text box yields one.
                        var list = new List<Result>();
                        formValues.ToList().ForEach(t =>
                        {
                            t.Value.ForEach(s =>
                            {
                                Result resultValue = new Result()
                                {
                                    Key = t.Key,
                                    Value = s,
                                    MainId = main.Id,
                                    PageId = _pageId,
                                    Creator = _account
                                };
                                list.Add(resultValue);
                            });
                        });
                        // If storing the Results fails, the new Main is deleted again so no Main
                        // is left without answers. A failed Main insert shows no message.
                        if (_manager.AddList<Result>(list))
                        {
                            _manager.DeleteSameByPageAndRegid(_pageId, _regId, main.Id);
                            MessageBox.Show("保存成功");
                        }
                        else
                        {
                            _manager.Delete<Main>(main);
                            MessageBox.Show("保存失败");
                        }
                    }
                }
            }
            finally
            {
                _saveIdle = true;
            }
        }

        /// <summary>
        /// Writes the header photo for _cid as soon as the picture changes. A new image is stored
        /// as JPEG, inserting when no photo row exists for the cid and updating otherwise; clearing
        /// the picture deletes the row. Errors come back through the error string or as exceptions,
        /// and either is shown in a message box.
        /// </summary>
        private void picHeader_EditValueChanged(object sender, EventArgs e)
        {
            CheckUpBE.Kh_photoBE t_Kh_photoBE = new CheckUpBE.Kh_photoBE();
                t_Kh_photoBE.Cid = _cid;
            Kh_photoBFOrm KPB = new Kh_photoBFOrm();
            string error = string.Empty;
            if (picHeader.Image != null)
            {
                try
                {
                    // A fixed default user id is used unless _account is set, in which case it is
                    // parsed as an integer. A non-numeric account throws, and the catch below
                    // reports it.
                    int userId = 6;
                    if (_account != null)
                    {
                        userId = Convert.ToInt32(_account);
                    }
                    t_Kh_photoBE.Create_by = userId;
                    t_Kh_photoBE.Modify_by = userId;

                    t_Kh_photoBE.Photo = this.ConvertByteFromImg();
                    t_Kh_photoBE.Photo_memo = "";
                    // An empty byte array writes nothing.
                    if (t_Kh_photoBE.Photo.Length > 0)
                    {
                        // The number of existing rows for the cid decides between insert and
                        // update.
                        DataTable dt = KPB.GetPhotoByCId(t_Kh_photoBE.Cid);
                        //没有照片 然后插入
                        if (dt.Rows.Count <= 0)
                        {
                            KPB.Insert(t_Kh_photoBE, ref error,Convert.ToInt32(_account));
                            if (!error.Equals(""))
                            {
                                MessageBox.Show("插入照片失败，请从新选择或再次拍照！");
                            } 
                        }
                        //有照片 进行修改
                        else
                        {
                            KPB.UpDate(t_Kh_photoBE, ref error, Convert.ToInt32(_account));
                            if (!error.Equals(""))
                            {
                                MessageBox.Show("修改照片失败，请从新选择或再次拍照！");
                            }

                        }
                        

                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "设置图片");
                }
            }
            else
            {
                try
                {
                    KPB.Delete(t_Kh_photoBE, ref error, Convert.ToInt32(_account));
                    if (!error.Equals(""))
                    {
                        MessageBox.Show("删除照片失败，请重试！");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "设置图片");
                }
            }
        }
        /// <summary>
        /// 转化图片格式为字节流
        /// </summary>
        /// <returns>返回字节流</returns>
        public byte[] ConvertByteFromImg()
        {
            // Copies the current picture into a new Bitmap, encodes it as JPEG into memory and
            // returns the bytes. picHeader.Image must not be null, which the caller checks first.
            MemoryStream memoryStream = new MemoryStream();

            Bitmap temp = new Bitmap(this.picHeader.Image);
            temp.Save(memoryStream, ImageFormat.Jpeg);
            temp.Dispose();
            // The stream is rewound before reading so that all Length bytes are copied.
            byte[] b = new byte[memoryStream.Length];
            memoryStream.Position = 0;
            memoryStream.Read(b, 0, Convert.ToInt32(memoryStream.Length));
            memoryStream.Close();
            return b;
        }

        #endregion 保存数据

        #region 设计器

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControl layoutTitle;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.LabelControl lblPageName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        /// <summary>
        /// Root layout that createPage fills with the generated tabs, groups and editors.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControl layoutMain;
        private DevExpress.XtraLayout.LayoutControlGroup layoutGroupMain;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemMain;
        /// <summary>
        /// Holds the single 保存 button. It is disabled when _canSave is false or the page is not
        /// found.
        /// </summary>
        private DevExpress.XtraBars.Docking2010.WindowsUIButtonPanel windowsUIButtonPanel1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        /// <summary>
        /// Header photo editor. Its right-click menu always offers camera capture, and
        /// EditValueChanged stores each change.
        /// </summary>
        private DevExpress.XtraEditors.PictureEdit picHeader;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;

        /// <summary>
        /// Releases the designer components when disposing, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: layoutControl1 fills the form with 200-pixel side padding. The title
        /// sits at the top left, the photo in a fixed 150 by 100 cell at the top right, layoutMain
        /// in the middle and the button panel at the bottom. The form opens maximized and wires up
        /// Load, ButtonClick and the photo's EditValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions windowsUIButtonImageOptions1 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.picHeader = new DevExpress.XtraEditors.PictureEdit();
            this.windowsUIButtonPanel1 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonPanel();
            this.layoutTitle = new DevExpress.XtraLayout.LayoutControl();
            this.lblPageName = new DevExpress.XtraEditors.LabelControl();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutMain = new DevExpress.XtraLayout.LayoutControl();
            this.layoutGroupMain = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutItemMain = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeader.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutTitle)).BeginInit();
            this.layoutTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.picHeader);
            this.layoutControl1.Controls.Add(this.windowsUIButtonPanel1);
            this.layoutControl1.Controls.Add(this.layoutTitle);
            this.layoutControl1.Controls.Add(this.layoutMain);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Margin = new System.Windows.Forms.Padding(2);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(808, 424, 650, 400);
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(1112, 668);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // picHeader
            // 
            this.picHeader.Location = new System.Drawing.Point(764, 2);
            this.picHeader.Name = "picHeader";
            this.picHeader.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picHeader.Properties.Appearance.Options.UseBackColor = true;
            this.picHeader.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picHeader.Properties.NullText = "右键拍照或选择";
            this.picHeader.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Always;
            this.picHeader.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.picHeader.Size = new System.Drawing.Size(146, 96);
            this.picHeader.StyleController = this.layoutControl1;
            this.picHeader.TabIndex = 8;
            this.picHeader.EditValueChanged += new System.EventHandler(this.picHeader_EditValueChanged);
            // 
            // windowsUIButtonPanel1
            // 
            this.windowsUIButtonPanel1.AllowGlyphSkinning = false;
            this.windowsUIButtonPanel1.Buttons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("保存", true, windowsUIButtonImageOptions1, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", -1, true, null, true, false, true, null, -1, false)});
            this.windowsUIButtonPanel1.EnableImageTransparency = true;
            this.windowsUIButtonPanel1.Location = new System.Drawing.Point(202, 584);
            this.windowsUIButtonPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.windowsUIButtonPanel1.Name = "windowsUIButtonPanel1";
            this.windowsUIButtonPanel1.Size = new System.Drawing.Size(708, 57);
            this.windowsUIButtonPanel1.TabIndex = 7;
            this.windowsUIButtonPanel1.Text = "windowsUIButtonPanel1";
            this.windowsUIButtonPanel1.ButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.windowsUIButtonPanel1_ButtonClick);
            // 
            // layoutTitle
            // 
            this.layoutTitle.Controls.Add(this.lblPageName);
            this.layoutTitle.Location = new System.Drawing.Point(471, 33);
            this.layoutTitle.Margin = new System.Windows.Forms.Padding(2);
            this.layoutTitle.Name = "layoutTitle";
            this.layoutTitle.OptionsView.AutoSizeInLayoutControl = DevExpress.XtraLayout.AutoSizeModes.ResizeToMinSize;
            this.layoutTitle.Root = this.Root;
            this.layoutTitle.Size = new System.Drawing.Size(20, 33);
            this.layoutTitle.TabIndex = 6;
            this.layoutTitle.Text = "layoutControl2";
            // 
            // lblPageName
            // 
            this.lblPageName.Appearance.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPageName.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblPageName.Appearance.Options.UseFont = true;
            this.lblPageName.Appearance.Options.UseForeColor = true;
            this.lblPageName.Location = new System.Drawing.Point(5, 5);
            this.lblPageName.Margin = new System.Windows.Forms.Padding(2);
            this.lblPageName.Name = "lblPageName";
            this.lblPageName.Size = new System.Drawing.Size(10, 23);
            this.lblPageName.StyleController = this.layoutTitle;
            this.lblPageName.TabIndex = 4;
            this.lblPageName.Text = "0";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem3});
            this.Root.Name = "Root";
            this.Root.OptionsItemText.TextToControlDistance = 5;
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.Root.Size = new System.Drawing.Size(20, 33);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.lblPageName;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(14, 27);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutMain
            // 
            this.layoutMain.Location = new System.Drawing.Point(202, 102);
            this.layoutMain.Margin = new System.Windows.Forms.Padding(2);
            this.layoutMain.Name = "layoutMain";
            this.layoutMain.Root = this.layoutGroupMain;
            this.layoutMain.Size = new System.Drawing.Size(708, 478);
            this.layoutMain.TabIndex = 5;
            this.layoutMain.Text = "layoutControl3";
            // 
            // layoutGroupMain
            // 
            this.layoutGroupMain.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupMain.GroupBordersVisible = false;
            this.layoutGroupMain.Name = "layoutGroupMain";
            this.layoutGroupMain.OptionsItemText.TextToControlDistance = 5;
            this.layoutGroupMain.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutGroupMain.Size = new System.Drawing.Size(708, 478);
            this.layoutGroupMain.TextVisible = false;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutItemMain,
            this.layoutControlItem1,
            this.layoutControlItem2,
            this.layoutControlItem4});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.OptionsItemText.TextToControlDistance = 5;
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(200, 200, 0, 25);
            this.layoutControlGroup1.Size = new System.Drawing.Size(1112, 668);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutItemMain
            // 
            this.layoutItemMain.Control = this.layoutMain;
            this.layoutItemMain.Location = new System.Drawing.Point(0, 100);
            this.layoutItemMain.Name = "layoutItemMain";
            this.layoutItemMain.Size = new System.Drawing.Size(712, 482);
            this.layoutItemMain.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemMain.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.layoutTitle;
            this.layoutControlItem1.ControlAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(562, 100);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.SupportHorzAlignment;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            this.layoutControlItem1.TrimClientAreaToControl = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.windowsUIButtonPanel1;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 582);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(712, 61);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.picHeader;
            this.layoutControlItem4.Location = new System.Drawing.Point(562, 0);
            this.layoutControlItem4.MaxSize = new System.Drawing.Size(150, 100);
            this.layoutControlItem4.MinSize = new System.Drawing.Size(150, 100);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(150, 100);
            this.layoutControlItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // FrmView
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1112, 668);
            this.Controls.Add(this.layoutControl1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "问卷调查";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHeader.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutTitle)).EndInit();
            this.layoutTitle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion 设计器

        /// <summary>
        /// 表格的行数据
        /// </summary>
        private class tempDataRow
        {
            /// <summary>
            /// Row index within the grid at save time; setControlValue sorts by it on reload.
            /// </summary>
            public int id { get; set; }

            /// <summary>
            /// key:字段名 value：值
            /// </summary>
            public Dictionary<string, string> dict { get; set; } = new Dictionary<string, string>();
        }
    }
}
