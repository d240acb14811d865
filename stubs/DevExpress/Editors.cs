// Stand-in for the DevExpress WinForms editors that the forms use (XtraEditors), on
// System.Windows.Forms. No registry serves DevExpress. Each editor does its real work with the
// members the forms call; what only the designer sets is a plain property.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public XtraForm()
        {
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; }
    }

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; }
        public object StyleController { get; set; }
    }

    /// <summary>A captioned frame; sized to the layout inside it when AutoSize is on.</summary>
    public class GroupControl : GroupBox
    {
        public override Size GetPreferredSize(Size proposedSize)
        {
            var inner = Controls.OfType<LayoutControl>().FirstOrDefault();
            if (inner == null)
                return base.GetPreferredSize(proposedSize);
            return new Size(proposedSize.Width, inner.GetPreferredSize(proposedSize).Height + Height - DisplayRectangle.Height);
        }
    }

    /// <summary>A single-line text box; the editors below put another editor in its place.</summary>
    public class TextEdit : Control
    {
        protected readonly Control Editor;

        public TextEdit() : this(new TextBox())
        {
        }

        protected TextEdit(Control editor)
        {
            Editor = editor;
            editor.Dock = DockStyle.Fill;
            editor.TextChanged += (s, e) => OnTextChanged(e);
            Controls.Add(editor);
            Size = new Size(100, editor.PreferredSize.Height);
        }

        public override string Text
        {
            get { return Editor.Text; }
            set { Editor.Text = value; }
        }

        /// <summary>
        /// Only stored, as on LabelControl and PictureEdit; DevExpress editors take their
        /// appearance from the assigned style controller, which this class never reads.
        /// </summary>
        public object StyleController { get; set; }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() : base(new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical })
        {
            Height = 96;
        }
    }

    /// <summary>A text box with a button; the button raises its properties' ButtonClick, with this editor as sender.</summary>
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit() : this(new RepositoryItemButtonEdit())
        {
        }

        internal ButtonEdit(RepositoryItemButtonEdit properties) : base(new TextBox())
        {
            Properties = properties;
            var button = new Button { Text = "...", Dock = DockStyle.Right, Width = 24 };
            // Every click reports a new EditorButton of kind Ellipsis rather than the clicked
            // button from the editor's button collection as in DevExpress, so handlers cannot tell
            // one button from another.
            button.Click += (s, e) => Properties.RaiseButtonClick(this, new ButtonPressedEventArgs(new EditorButton()));
            Controls.Add(button);
        }

        public RepositoryItemButtonEdit Properties { get; }
    }

    /// <summary>A drop-down list of Properties.Items; HideTextEditor allows only a listed value.</summary>
    public class ComboBoxEdit : TextEdit
    {
        public ComboBoxEdit() : this(new RepositoryItemComboBox())
        {
        }

        internal ComboBoxEdit(RepositoryItemComboBox properties) : base(new ComboBox())
        {
            Properties = properties;
            Combo.Enter += (s, e) => Sync();
            Combo.DropDown += (s, e) => Sync();
            // Mono's drop-down list raises no TextChanged when an item is chosen.
            Combo.SelectedIndexChanged += (s, e) =>
            {
                if (Combo.DropDownStyle == ComboBoxStyle.DropDownList)
                    OnTextChanged(e);
            };
        }

        public RepositoryItemComboBox Properties { get; }

        private ComboBox Combo => (ComboBox)Editor;

        private bool ListOnly => Properties.TextEditStyle == TextEditStyles.HideTextEditor;

        public override string Text
        {
            get { return Combo.Text; }
            set
            {
                Sync();
                if (ListOnly)
                    Combo.SelectedIndex = Combo.Items.IndexOf(value);
                else
                    Combo.Text = value;
            }
        }

        /// <summary>Brings the list and the style up to date with Properties, keeping the text.</summary>
        private void Sync()
        {
            var style = ListOnly ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            if (Combo.DropDownStyle == style && Combo.Items.Cast<object>().SequenceEqual(Properties.Items))
                return;
            string text = Combo.Text;
            Combo.Items.Clear();
            Combo.Items.AddRange(Properties.Items.ToArray());
            Combo.DropDownStyle = style;
            if (ListOnly)
                Combo.SelectedIndex = Combo.Items.IndexOf(text);
            else
                Combo.Text = text;
        }
    }

    /// <summary>A drop-down of check boxes; its Text is the checked items joined by Properties.SeparatorChar.</summary>
    public class CheckedComboBoxEdit : TextEdit
    {
        private readonly List<object> _checked = new List<object>();

        public CheckedComboBoxEdit() : base(new TextBox { ReadOnly = true })
        {
            var button = new Button { Text = "▼", Dock = DockStyle.Right, Width = 24 };
            button.Click += (s, e) => ShowDropDown();
            Controls.Add(button);
        }

        public RepositoryItemCheckedComboBoxEdit Properties { get; } = new RepositoryItemCheckedComboBoxEdit();

        public override string Text
        {
            get { return string.Join(Properties.SeparatorChar.ToString(), Properties.Items.Where(_checked.Contains)); }
            set
            {
                var names = (value ?? "").Split(Properties.SeparatorChar).Select(s => s.Trim()).ToList();
                _checked.Clear();
                _checked.AddRange(Properties.Items.Where(item => names.Contains(item.ToString())));
                Editor.Text = Text;
            }
        }

        private void ShowDropDown()
        {
            var menu = new ContextMenuStrip();
            foreach (object item in Properties.Items)
            {
                var menuItem = new ToolStripMenuItem(item.ToString()) { CheckOnClick = true, Checked = _checked.Contains(item) };
                menuItem.CheckedChanged += (s, e) =>
                {
                    _checked.Remove(item);
                    if (menuItem.Checked)
                        _checked.Add(item);
                    Editor.Text = Text;
                };
                menu.Items.Add(menuItem);
            }
            menu.Closing += (s, e) => e.Cancel = e.CloseReason == ToolStripDropDownCloseReason.ItemClicked;
            menu.Show(this, new Point(0, Height));
        }
    }

    public enum RadioGroupItemsLayout { Columns, Flow }

    /// <summary>Lays its buttons out in equal columns, left to right with wrapping, or one a line; as high as its rows.</summary>
    public abstract class ChoiceControl : Control
    {
        private const int RowHeight = 19;

        protected ChoiceControl()
        {
            AutoSize = true;
        }

        /// <summary>
        /// Only stored; DevExpress draws or hides the editor's border by it, while this plain
        /// Control draws no border whatever the value.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }

        internal abstract bool EqualColumns { get; }

        internal abstract bool OneALine { get; }

        public override Size GetPreferredSize(Size proposedSize) => new Size(proposedSize.Width, Arrange(proposedSize.Width, false));

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Arrange(ClientSize.Width, true);
        }

        private int Arrange(int areaWidth, bool apply)
        {
            int x = 0, y = 0, column = Controls.Count == 0 ? 0 : areaWidth / Controls.Count;
            foreach (Control button in Controls)
            {
                int width = EqualColumns ? column : button.GetPreferredSize(Size.Empty).Width + 10;
                if (x > 0 && (OneALine || (!EqualColumns && x + width > areaWidth)))
                {
                    x = 0;
                    y += RowHeight;
                }
                if (apply)
                    button.SetBounds(x, y, width, RowHeight);
                x += width;
            }
            return y + RowHeight;
        }
    }

    /// <summary>One choice among Properties.Items; EditValue is the chosen item's Value.</summary>
    public class RadioGroup : ChoiceControl
    {
        private object _editValue;

        public RadioGroup()
        {
            Properties = new RepositoryItemRadioGroup(this);
            Size = new Size(100, 19);
        }

        public RepositoryItemRadioGroup Properties { get; }
        /// <summary>
        /// Only stored; in DevExpress it lets a layout control size the group to its items, while
        /// here ChoiceControl's AutoSize and GetPreferredSize decide the height.
        /// </summary>
        public bool AutoSizeInLayoutControl { get; set; }

        internal override bool EqualColumns => Properties.ItemsLayout == RadioGroupItemsLayout.Columns;

        internal override bool OneALine => false;

        public object EditValue
        {
            get { return _editValue; }
            set
            {
                _editValue = value;
                foreach (RadioButton button in Controls)
                    button.Checked = Chosen((RadioGroupItem)button.Tag);
            }
        }

        private bool Chosen(RadioGroupItem item) => _editValue != null && item.Value?.ToString() == _editValue.ToString();

        internal void Rebuild()
        {
            SuspendLayout();
            Controls.Clear();
            foreach (var item in Properties.Items)
            {
                var button = new RadioButton { Text = item.Description, Tag = item, Checked = Chosen(item), TabStop = false, AutoSize = true };
                button.CheckedChanged += (s, e) =>
                {
                    if (button.Checked)
                        _editValue = item.Value;
                };
                Controls.Add(button);
            }
            ResumeLayout();
        }
    }

    public class CheckedListBoxItem
    {
        internal readonly CheckBox Box = new CheckBox { AutoSize = true };

        public CheckedListBoxItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }

        public string Description
        {
            get { return Box.Text; }
            set { Box.Text = value; }
        }
    }

    public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
    {
        private readonly Control _owner;

        internal CheckedListBoxItemCollection(Control owner)
        {
            _owner = owner;
        }

        public void Add(object value, string description) => Add(new CheckedListBoxItem(value, description));

        /// <summary>
        /// Only insertion reaches the screen: Remove, Clear or replacing an item leaves its check
        /// box on the control, unlike DevExpress, where the list shows exactly its current items.
        /// </summary>
        protected override void InsertItem(int index, CheckedListBoxItem item)
        {
            base.InsertItem(index, item);
            _owner.Controls.Add(item.Box);
            _owner.Controls.SetChildIndex(item.Box, index);
        }
    }

    /// <summary>A list of check boxes, in one flowing row when MultiColumn is on.</summary>
    public class CheckedListBoxControl : ChoiceControl
    {
        public CheckedListBoxControl()
        {
            Items = new CheckedListBoxItemCollection(this);
            Size = new Size(100, 19);
        }

        public CheckedListBoxItemCollection Items { get; }
        public bool CheckOnClick { get; set; }
        public bool MultiColumn { get; set; }
        public int ItemCount => Items.Count;

        internal override bool EqualColumns => false;

        internal override bool OneALine => !MultiColumn;

        public bool GetItemChecked(int index) => Items[index].Box.Checked;

        public void SetItemChecked(int index, bool value) => Items[index].Box.Checked = value;

        public object GetItemValue(int index) => Items[index].Value;
    }

    /// <summary>Shows a picture, NullText while empty; its right-click menu loads a picture from a file or deletes it.</summary>
    public class PictureEdit : Control
    {
        private Image _image;

        public PictureEdit()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Properties = new RepositoryItemPictureEdit(this);
            // The menu offers only loading from a file and deleting; DevExpress also offers cut,
            // copy, paste and save, and a camera item governed by ShowCameraMenuItem, which is
            // only stored here.
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("选择图片...", null, (s, e) => LoadFromFile());
            ContextMenuStrip.Items.Add("删除", null, (s, e) => Image = null);
        }

        public RepositoryItemPictureEdit Properties { get; }
        public object StyleController { get; set; }

        public event EventHandler EditValueChanged;

        public Image Image
        {
            get { return _image; }
            set
            {
                if (ReferenceEquals(_image, value))
                    return;
                _image = value;
                Invalidate();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void LoadFromFile()
        {
            using (var dialog = new OpenFileDialog { Filter = "图片|*.bmp;*.gif;*.jpg;*.jpeg;*.png|所有文件|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(dialog.FileName)));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_image == null)
                TextRenderer.DrawText(e.Graphics, Properties.NullText, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            else if (Properties.SizeMode == PictureSizeMode.Stretch)
                e.Graphics.DrawImage(_image, ClientRectangle);
            else
                e.Graphics.DrawImage(_image, Point.Empty);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder }

    public enum TextEditStyles { Standard, HideTextEditor }

    public enum CameraMenuItemVisibility { Auto, Always, Never }

    public enum PictureSizeMode { Clip, Stretch }

    public enum ButtonPredefines { Ellipsis, Combo }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class RadioGroupItem
    {
        private string _description;
        internal RadioGroup Owner;

        public object Value { get; set; }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                Owner?.Rebuild();
            }
        }
    }

    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        private readonly RadioGroup _owner;

        internal RadioGroupItemCollection(RadioGroup owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, RadioGroupItem item)
        {
            base.InsertItem(index, item);
            item.Owner = _owner;
            _owner.Rebuild();
        }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
    }

    public class CalendarTimeProperties : ISupportInitialize
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        /// <summary>
        /// BeginInit and EndInit do nothing here, as in RepositoryItemPictureEdit; in DevExpress
        /// they hold back updates while the designer sets properties.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A month of days to click, with buttons to the month before and after; DateTime is the chosen day.</summary>
    public class CalendarControl : Control
    {
        private readonly Label _title = new Label { TextAlign = ContentAlignment.MiddleCenter };
        private readonly Label[] _days = new Label[42];
        private DateTime _date = DateTime.Today;
        private DateTime _month;

        public CalendarControl()
        {
            BackColor = SystemColors.Window;
            var previous = new Button { Text = "<" };
            previous.Click += (s, e) => ShowMonth(_month.AddMonths(-1));
            var next = new Button { Text = ">" };
            next.Click += (s, e) => ShowMonth(_month.AddMonths(1));
            Controls.AddRange(new Control[] { previous, _title, next });
            foreach (char name in "日一二三四五六")
                Controls.Add(new Label { Text = name.ToString(), TextAlign = ContentAlignment.MiddleCenter });
            for (int i = 0; i < _days.Length; i++)
            {
                var day = _days[i] = new Label { TextAlign = ContentAlignment.MiddleCenter };
                day.Click += (s, e) => DateTime = (DateTime)day.Tag;
                Controls.Add(day);
            }
            ShowMonth(_date);
        }

        public CalendarTimeProperties CalendarTimeProperties { get; } = new CalendarTimeProperties();

        public DateTime DateTime
        {
            get { return _date; }
            set
            {
                _date = value.Date;
                ShowMonth(_date);
            }
        }

        private void ShowMonth(DateTime month)
        {
            _month = new DateTime(month.Year, month.Month, 1);
            _title.Text = _month.ToString("yyyy-MM");
            // Weeks always start on Sunday and the day names are fixed Chinese text, whereas the
            // DevExpress calendar takes its first day of the week from the culture or its
            // FirstDayOfWeek setting.
            DateTime first = _month.AddDays(-(int)_month.DayOfWeek);
            for (int i = 0; i < _days.Length; i++)
            {
                DateTime day = first.AddDays(i);
                _days[i].Tag = day;
                _days[i].Text = day.Day.ToString();
                _days[i].ForeColor = day.Month == _month.Month ? SystemColors.ControlText : SystemColors.GrayText;
                _days[i].BackColor = day == _date ? SystemColors.Highlight : SystemColors.Window;
            }
        }

        /// <summary>A row for the month, one for the day names, six for the days; seven columns.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int w = ClientSize.Width / 7, h = ClientSize.Height / 8;
            Controls[0].SetBounds(0, 0, w, h);
            Controls[1].SetBounds(w, 0, w * 5, h);
            Controls[2].SetBounds(w * 6, 0, w, h);
            for (int i = 3; i < Controls.Count; i++)
                Controls[i].SetBounds((i - 3) % 7 * w, ((i - 3) / 7 + 1) * h, w, h);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>An editor's settings; a grid column makes its in-place editor from them.</summary>
    public abstract class RepositoryItem
    {
        internal abstract TextEdit CreateEditor();
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        public List<object> Items { get; } = new List<object>();
        public TextEditStyles TextEditStyle { get; set; }

        internal override TextEdit CreateEditor() => new ComboBoxEdit(this);
    }

    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public event ButtonPressedEventHandler ButtonClick;

        internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) => ButtonClick?.Invoke(sender, e);

        internal override TextEdit CreateEditor() => new ButtonEdit(this);
    }

    public class RepositoryItemCheckedComboBoxEdit
    {
        public List<object> Items { get; } = new List<object>();
        public char SeparatorChar { get; set; } = ',';
    }

    public class RepositoryItemRadioGroup
    {
        private readonly RadioGroup _owner;
        private RadioGroupItemsLayout _itemsLayout;

        internal RepositoryItemRadioGroup(RadioGroup owner)
        {
            _owner = owner;
            Items = new RadioGroupItemCollection(owner);
        }

        public RadioGroupItemCollection Items { get; }

        public RadioGroupItemsLayout ItemsLayout
        {
            get { return _itemsLayout; }
            set
            {
                _itemsLayout = value;
                _owner.PerformLayout();
            }
        }
    }

    public class RepositoryItemPictureEdit : ISupportInitialize
    {
        internal RepositoryItemPictureEdit(Control owner)
        {
            Appearance = new AppearanceObject(owner);
        }

        public AppearanceObject Appearance { get; }
        public BorderStyles BorderStyle { get; set; }
        public string NullText { get; set; }
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public PictureSizeMode SizeMode { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl
    {
        public XtraTabControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
    }

    public class XtraTabPage : TabPage
    {
    }
}
