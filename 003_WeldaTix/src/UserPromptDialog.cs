using System;
using System.Drawing;
using System.Windows.Forms;
using WeldaTix.Properties;

namespace WeldaTix
{
    /// <summary>
    /// Asks for one value, such as a frame name or a password.
    /// </summary>
    public class UserPromptDialog : Form
    {
        private readonly TextBox textValue = new TextBox { Name = "textValue", Location = new Point(12, 32), Width = 300 };

        public UserPromptDialog(string title, string label, string value, bool isPassword = false)
        {
            Text = title;
            textValue.Text = value;
            textValue.UseSystemPasswordChar = isPassword;
            Button btnOk = new Button { Name = "btnOk", Text = Resources.BTN_OK, DialogResult = DialogResult.OK, Location = new Point(156, 64) };
            Button btnCancel = new Button { Name = "btnCancel", Text = Resources.BTN_CANCEL, DialogResult = DialogResult.Cancel, Location = new Point(237, 64) };
            Controls.Add(new Label { Text = label, Location = new Point(12, 10), AutoSize = true });
            Controls.Add(textValue);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(324, 96);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
        }

        public string Value => textValue.Text;
    }
}
