// Stand-in for the DevExpress WinForms layout control (XtraLayout), on System.Windows.Forms. No
// registry serves DevExpress. A LayoutControl lays out the controls of its Root group: an item whose
// Location was set keeps its Location and Size inside the group's Padding; an item added by AddItem
// goes in a row under the last one, its caption on the left (aligned across the rows) or on top.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;
using Padding = DevExpress.XtraLayout.Utils.Padding;

namespace DevExpress.XtraLayout.Utils
{
    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all)
        {
        }

        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Right { get; }
        public int Top { get; }
        public int Bottom { get; }
    }

    public enum InsertType { Left, Top, Right, Bottom }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, Custom, SupportHorzAlignment }

    public enum AutoSizeModes { Default, ResizeToMinSize }

    public enum TextAlignModeItem { UseParentOptions, AutoSize }

    public class BaseLayoutItem : ISupportInitialize
    {
        private Point _location;
        private Padding _padding = new Padding(2);
        private bool _textVisible = true;
        private Locations _textLocation;

        internal LayoutControlGroup Parent;
        internal bool Placed;

        public string Name { get; set; }
        public string Text { get; set; }
        public Size Size { get; set; }

        public int Height
        {
            get { return Size.Height; }
            set { Size = new Size(Size.Width, value); }
        }

        public Point Location
        {
            get { return _location; }
            set
            {
                _location = value;
                Placed = true;
            }
        }

        public Padding Padding
        {
            get { return _padding; }
            set { _padding = value; Changed(); }
        }

        public bool TextVisible
        {
            get { return _textVisible; }
            set { _textVisible = value; Changed(); }
        }

        public Locations TextLocation
        {
            get { return _textLocation; }
            set { _textLocation = value; Changed(); }
        }

        /// <summary>Moves this item next to another item of the same group.</summary>
        public void Move(BaseLayoutItem target, InsertType insertType)
        {
            var items = Parent.Items;
            items.Remove(this);
            int index = items.IndexOf(target);
            // Left and Top insert the item before the target, and Right and Bottom insert it
            // after, so the item stays in this stub's single column of rows; DevExpress places an
            // item moved Left or Right beside the target in the same row.
            items.Insert(insertType == InsertType.Bottom || insertType == InsertType.Right ? index + 1 : index, this);
            Changed();
        }

        internal void Changed() => Parent?.Owner?.PerformLayout();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Arrange lays out only LayoutControlItems that have a Control, so an empty space item takes
    /// no room in this stub, unlike DevExpress, where it fills space in the layout.
    /// </summary>
    public class EmptySpaceItem : BaseLayoutItem
    {
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
        public ContentAlignment ControlAlignment { get; set; }
        /// <summary>
        /// MaxSize, MinSize, SizeConstraintsType, TextSize and TextAlignMode are only stored and
        /// Arrange never reads them, whereas DevExpress uses them to constrain item sizes and
        /// caption widths.
        /// </summary>
        public Size MaxSize { get; set; }
        public Size MinSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Size TextSize { get; set; }
        public bool TrimClientAreaToControl { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }

        internal bool HasCaption => TextVisible && !string.IsNullOrEmpty(Text);
    }

    public class LayoutItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup _group;

        internal LayoutItemCollection(LayoutControlGroup group)
        {
            _group = group;
        }

        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (var item in items)
                Add(item);
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            base.InsertItem(index, item);
            item.Parent = _group;
        }
    }

    public class OptionsItemText
    {
        public int TextToControlDistance { get; set; } = 5;
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        internal LayoutControl Owner;

        public LayoutControlGroup()
        {
            Items = new LayoutItemCollection(this);
        }

        public LayoutItemCollection Items { get; }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        /// <summary>
        /// GroupBordersVisible is only stored and no group border or caption is ever drawn, whereas
        /// in DevExpress a visible border frames the group under its caption.
        /// </summary>
        public bool GroupBordersVisible { get; set; }
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class OptionsView
    {
        public AutoSizeModes AutoSizeInLayoutControl { get; set; }
    }

    public class LayoutControl : Panel, ISupportInitialize
    {
        private LayoutControlGroup _root;
        private readonly List<(string Text, Rectangle Bounds)> _captions = new List<(string, Rectangle)>();

        public LayoutControl()
        {
            AutoScroll = true;
            Root = new LayoutControlGroup();
        }

        public LayoutControlGroup Root
        {
            get { return _root; }
            set
            {
                _root = value;
                value.Owner = this;
                PerformLayout();
            }
        }

        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsView OptionsView { get; } = new OptionsView();

        public IEnumerable<BaseLayoutItem> Items => Root.Items;

        public LayoutControlItem AddItem(string text, Control control)
        {
            var item = new LayoutControlItem { Text = text, Control = control };
            Controls.Add(control);
            AddItem(item);
            return item;
        }

        public BaseLayoutItem AddItem(BaseLayoutItem item)
        {
            Root.Items.Add(item);
            PerformLayout();
            return item;
        }

        public override Size GetPreferredSize(Size proposedSize) => new Size(proposedSize.Width, Arrange(false));

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_root == null)
                return;
            int height = Arrange(true);
            if (AutoScrollMinSize.Height != height)
                AutoScrollMinSize = new Size(0, height);
            VerticalScroll.LargeChange = Math.Max(ClientSize.Height - 20, 1);
            Invalidate();
        }

        /// <summary>Places the items' controls when asked to, and gives the height that the items take.</summary>
        private int Arrange(bool apply)
        {
            Padding pad = Root.Padding;
            int distance = Root.OptionsItemText.TextToControlDistance;
            // Room is kept for a vertical scroll bar, so that rows never need a horizontal one.
            int width = ClientSize.Width - pad.Left - pad.Right - SystemInformation.VerticalScrollBarWidth;
            int textHeight = Font.Height + 2;
            int captionWidth = Root.Items.OfType<LayoutControlItem>()
                .Where(i => !i.Placed && i.HasCaption && i.TextLocation != Locations.Top)
                .Select(i => TextRenderer.MeasureText(i.Text, Font).Width + distance).DefaultIfEmpty(0).Max();
            int bottom = pad.Top;
            if (apply)
                _captions.Clear();
            foreach (var item in Root.Items.OfType<LayoutControlItem>().Where(i => i.Control != null))
            {
                Padding p = item.Padding;
                bool top = item.HasCaption && item.TextLocation == Locations.Top;
                int left = item.HasCaption && !top ? (item.Placed ? TextRenderer.MeasureText(item.Text, Font).Width + distance : captionWidth) : 0;
                Rectangle bounds;
                if (item.Placed)
                {
                    bounds = new Rectangle(pad.Left + item.Location.X, pad.Top + item.Location.Y, item.Size.Width, item.Size.Height);
                }
                else
                {
                    Control c = item.Control;
                    int controlHeight = Math.Max(c.MinimumSize.Height, c.AutoSize ? c.GetPreferredSize(new Size(width - left, 0)).Height : c.Height);
                    bounds = new Rectangle(pad.Left, bottom, width, controlHeight + (top ? textHeight : 0) + p.Top + p.Bottom);
                }
                bottom = Math.Max(bottom, bounds.Bottom);
                if (!apply)
                    continue;
                var inner = new Rectangle(bounds.X + p.Left, bounds.Y + p.Top, bounds.Width - p.Left - p.Right, bounds.Height - p.Top - p.Bottom);
                if (top)
                {
                    _captions.Add((item.Text, new Rectangle(inner.X, inner.Y, inner.Width, textHeight)));
                    inner = new Rectangle(inner.X, inner.Y + textHeight, inner.Width, inner.Height - textHeight);
                }
                else if (left > 0)
                {
                    _captions.Add((item.Text, new Rectangle(inner.X, inner.Y, left, Math.Min(inner.Height, textHeight + 6))));
                    inner = new Rectangle(inner.X + left, inner.Y, inner.Width - left, inner.Height);
                }
                int maxWidth = item.Control.MaximumSize.Width;
                int controlWidth = item.Placed || maxWidth == 0 ? inner.Width : Math.Min(inner.Width, maxWidth);
                item.Control.SetBounds(inner.X + AutoScrollPosition.X, inner.Y + AutoScrollPosition.Y, Math.Max(controlWidth, 0), Math.Max(inner.Height, 0));
            }
            return bottom + pad.Bottom;
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var caption in _captions)
            {
                var bounds = caption.Bounds;
                bounds.Offset(AutoScrollPosition);
                TextRenderer.DrawText(e.Graphics, caption.Text, Font, bounds, ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
