/*
 * A dialog with two calendars that turns the picked start and end dates into a range string. It
 * publishes the string through a static field and, when one was given, through a callback, then
 * closes.
 */
using System;
using System.Windows.Forms;

namespace PageEditor.UI
{
    public partial class FrmDataRange : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Load clears this field, and only an accepted OK sets it. Callers that used the
        /// parameterless constructor can read it after the dialog closes; an empty value means no
        /// range was accepted.
        /// </summary>
        public static string strDataRange = string.Empty;
        private Action<string> action;

        public FrmDataRange(Action<string> action)
        {
            InitializeComponent();
            this.action = action;
        }

        public FrmDataRange()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DateTime start = calendarControl1.DateTime;
            DateTime endtime = calendarControl2.DateTime;
            // Equal dates pass and give a one-day range. A reversed range keeps the dialog open
            // and leaves strDataRange as it was.
            if (start > endtime)
            {
                MessageBox.Show("起始日期不能大于终止日期，请确认！");
                return;
            }
            else
            {
                // Each date becomes a four-digit year, a month and a day joined by dots, and the
                // two dates are joined by a dash.
                strDataRange =  string.Format("{0}—{1}", start.ToString("yyyy.MM.dd"), endtime.ToString("yyyy.MM.dd"));
                // The parameterless constructor leaves action null, so then only strDataRange
                // carries the result.
                action?.Invoke(strDataRange);
                this.Close();
            }
        }

        private void FrmDataRange_Load(object sender, EventArgs e)
        {
            strDataRange = string.Empty;
        }
    }
}
