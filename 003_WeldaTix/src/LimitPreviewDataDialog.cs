using System;
using System.Drawing;
using System.Windows.Forms;
using WeldaTix.Properties;

namespace WeldaTix
{
    /// <summary>
    /// Asks how many records of the data source the merge preview shows.
    /// </summary>
    public class LimitPreviewDataDialog : Form
    {
        private readonly NumericUpDown numRecords = new NumericUpDown { Name = "numRecords", Location = new Point(12, 32), Width = 100, Minimum = 1, Maximum = 10000, Value = 10 };

        public LimitPreviewDataDialog()
        {
            Text = Resources.LIMIT_PREVIEW_DATA_DLG_TITLE;
            Button btnOk = new Button { Name = "btnOk", Text = Resources.LIMIT_PREVIEW_DATA_DLG_OK, DialogResult = DialogResult.OK, Location = new Point(156, 64) };
            Button btnCancel = new Button { Name = "btnCancel", Text = Resources.LIMIT_PREVIEW_DATA_DLG_CANCEL, DialogResult = DialogResult.Cancel, Location = new Point(237, 64) };
            Controls.Add(new Label { Text = Resources.LIMIT_PREVIEW_DATA_DLG_TEXT, Location = new Point(12, 10), AutoSize = true });
            Controls.Add(numRecords);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(324, 96);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
        }

        public int MaxRecords => (int)numRecords.Value;
    }
}
