// Stand-in for the DevExpress WinForms button panel (XtraBars.Docking2010), on
// System.Windows.Forms. No registry serves DevExpress. A button a WindowsUIButton, in a row centred
// in the panel; a click raises ButtonClick with that button.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;

namespace DevExpress.XtraEditors.ButtonPanel
{
    public class BaseButtonProperties
    {
        public string Caption { get; set; }
    }

    public interface IBaseButton
    {
        BaseButtonProperties Properties { get; }
    }
}

namespace DevExpress.XtraBars.Docking2010
{
    public enum ButtonStyle { PushButton, CheckButton }

    public class WindowsUIButtonImageOptions
    {
    }

    public class WindowsUIButton : IBaseButton
    {
        /// <summary>
        /// Only caption is kept; the checked state, style, tool tip, enabled, visible, separator
        /// and other arguments are ignored, whereas DevExpress applies them to the button.
        /// </summary>
        public WindowsUIButton(string caption, bool isChecked, WindowsUIButtonImageOptions imageOptions, ButtonStyle style,
            string toolTip, int groupIndex, bool enabled, object tag, bool useCaption, bool isSeparator, bool visible,
            object superTip, int imageIndex, bool isLeft)
        {
            Properties.Caption = caption;
        }

        public BaseButtonProperties Properties { get; } = new BaseButtonProperties();
    }

    public class ButtonEventArgs : EventArgs
    {
        public ButtonEventArgs(IBaseButton button)
        {
            Button = button;
        }

        public IBaseButton Button { get; }
    }

    public delegate void ButtonEventHandler(object sender, ButtonEventArgs e);

    public class ButtonCollection : Collection<IBaseButton>
    {
        private readonly WindowsUIButtonPanel _panel;

        internal ButtonCollection(WindowsUIButtonPanel panel)
        {
            _panel = panel;
        }

        public void AddRange(IBaseButton[] buttons)
        {
            foreach (var button in buttons)
                Add(button);
        }

        /// <summary>
        /// Only insertion reaches the screen: removing or replacing an item leaves its SimpleButton
        /// in the panel, unlike DevExpress, whose panel shows the collection's current buttons.
        /// </summary>
        protected override void InsertItem(int index, IBaseButton item)
        {
            base.InsertItem(index, item);
            var button = new SimpleButton { Text = item.Properties.Caption, Size = new Size(90, 36) };
            button.Click += (s, e) => _panel.OnButtonClick(new ButtonEventArgs(item));
            _panel.Controls.Add(button);
        }
    }

    public class WindowsUIButtonPanel : Control
    {
        public WindowsUIButtonPanel()
        {
            Buttons = new ButtonCollection(this);
        }

        public ButtonCollection Buttons { get; }
        public bool AllowGlyphSkinning { get; set; }
        public bool EnableImageTransparency { get; set; }

        public event ButtonEventHandler ButtonClick;

        internal void OnButtonClick(ButtonEventArgs e) => ButtonClick?.Invoke(this, e);

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int width = 0;
            foreach (Control button in Controls)
                width += button.Width + 6;
            int x = (ClientSize.Width - width) / 2;
            foreach (Control button in Controls)
            {
                button.Location = new Point(x, (ClientSize.Height - button.Height) / 2);
                x += button.Width + 6;
            }
        }
    }
}
