using System;
using System.Drawing;
using System.Windows.Forms;
using TXTextControl;
using WeldaTix.FileHandling;
using WeldaTix.Properties;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace WeldaTix
{
    /// <summary>
    /// The document options kept by the FileHandler: how PDFs are imported, the security of the
    /// PDFs saved (passwords, permissions, signing certificate), and how HTML styles are saved.
    /// </summary>
    public class OptionsDialog : Form
    {
        private readonly FileHandler m_fileHandler;
        private readonly ComboBox m_cmbImportMode = new ComboBox { Name = "m_cmbImportMode", DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
        private readonly CheckBox m_chkDocPassword = new CheckBox { Name = "m_chkDocPassword", Text = Resources.OPT_DLG_PDFSEC_REQ_DOC_PWD, AutoSize = true };
        private readonly TextBox m_txtDocPassword = new TextBox { Name = "m_txtDocPassword", UseSystemPasswordChar = true, Width = 220 };
        private readonly CheckBox m_chkMasterPassword = new CheckBox { Name = "m_chkMasterPassword", Text = Resources.OPT_DLG_PDFSEC_REQ_MSTR_PWD, AutoSize = true };
        private readonly TextBox m_txtMasterPassword = new TextBox { Name = "m_txtMasterPassword", UseSystemPasswordChar = true, Width = 220 };
        private readonly ComboBox m_cmbPrinting = new ComboBox { Name = "m_cmbPrinting", DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
        private readonly CheckBox m_chkExtract = new CheckBox { Name = "m_chkExtract", Text = Resources.OPT_DLG_PDFSEC_ALLOW_EXTR_CNT, AutoSize = true };
        private readonly CheckBox m_chkChanges = new CheckBox { Name = "m_chkChanges", Text = Resources.OPT_DLG_PDFSEC_LBL_ALLOW_CHNG + " " + Resources.OPT_DLG_PDFSEC_CHNGALLOW_ANY, AutoSize = true };
        private readonly TextBox m_txtCertFile = new TextBox { Name = "m_txtCertFile", Width = 220 };
        private readonly TextBox m_txtCertPassword = new TextBox { Name = "m_txtCertPassword", UseSystemPasswordChar = true, Width = 220 };
        private readonly ComboBox m_cmbCssMode = new ComboBox { Name = "m_cmbCssMode", DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
        private readonly TextBox m_txtCssFile = new TextBox { Name = "m_txtCssFile", Width = 220 };

        public OptionsDialog(TextControl textControl, FileHandler fileHandler)
        {
            m_fileHandler = fileHandler;
            Text = Resources.OPT_DLG_TITLE;
            ClientSize = new Size(480, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            m_cmbImportMode.Items.AddRange(new object[] { Resources.OPT_DLG_PDFIMP_MODE_PAR, Resources.OPT_DLG_PDFIMP_MODE_FRAMES, Resources.OPT_DLG_PDFIMP_MODE_PLAIN });
            m_cmbImportMode.SelectedIndex = (int)fileHandler.PDFImportSettings;

            DocumentAccessPermissions permissions = fileHandler.DocumentAccessPermissions;
            m_chkDocPassword.Checked = fileHandler.PDFUserPassword.Length > 0;
            m_txtDocPassword.Text = fileHandler.PDFUserPassword;
            m_chkMasterPassword.Checked = fileHandler.PDFMasterPassword.Length > 0;
            m_txtMasterPassword.Text = fileHandler.PDFMasterPassword;
            m_cmbPrinting.Items.AddRange(new object[] { Resources.OPT_DLG_PDFSEC_PRNTMODE_NONE, Resources.OPT_DLG_PDFSEC_PRNTMODE_LOWRES, Resources.OPT_DLG_PDFSEC_PRNTMODE_HIRES });
            m_cmbPrinting.SelectedIndex = (permissions & DocumentAccessPermissions.AllowHighLevelPrinting) != 0 ? 2 : (permissions & DocumentAccessPermissions.AllowLowLevelPrinting) != 0 ? 1 : 0;
            m_chkExtract.Checked = (permissions & DocumentAccessPermissions.AllowExtractContents) != 0;
            m_chkChanges.Checked = (permissions & DocumentAccessPermissions.AllowChanges) != 0;
            m_txtCertFile.Text = fileHandler.PDFCertFilePath;
            m_txtCertPassword.Text = fileHandler.PDFCertPasswd;

            m_cmbCssMode.Items.AddRange(new object[] { Resources.OPT_DLG_CSS_NONE, Resources.OPT_DLG_CSS_INLINE, Resources.OPT_DLG_CSS_SEPARATE_FILE });
            m_cmbCssMode.SelectedIndex = (int)fileHandler.CssSaveMode;
            m_txtCssFile.Text = fileHandler.CssFileName;

            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(Page(Resources.OPT_DLG_TAB_PDFIMP, (Resources.OPT_DLG_PDFIMP_LBL_MODE, m_cmbImportMode)));
            tabs.TabPages.Add(Page(Resources.OPT_DLG_TAB_PDFSEC,
                ("", m_chkDocPassword), (Resources.OPT_DLG_PDFSEC_LBL_DOC_PWD, m_txtDocPassword),
                ("", m_chkMasterPassword), (Resources.OPT_DLG_PDFSEC_LBL_PERM_PWD, m_txtMasterPassword),
                (Resources.OPT_DLG_PDFSEC_LBL_ALLOW_PRNT, m_cmbPrinting), ("", m_chkExtract), ("", m_chkChanges),
                (Resources.OPT_DLG_PDFSEC_LBL_CERT_FILE, m_txtCertFile), (Resources.OPT_DLG_PDFSEC_LBL_CERT_PWD, m_txtCertPassword)));
            tabs.TabPages.Add(Page(Resources.OPT_DLG_TAB_HTMLOPTS, (Resources.OPT_DLG_CSS_GRP_SAVEOPTS, m_cmbCssMode), (Resources.OPT_DLG_CSS_LBL_FILE, m_txtCssFile)));

            Button btnOk = new Button { Name = "btnOk", Text = Resources.BTN_OK, Dock = DockStyle.Right };
            Button btnCancel = new Button { Name = "btnCancel", Text = Resources.BTN_CANCEL, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            btnOk.Click += BtnOk_Click;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);
            Controls.Add(tabs);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private static TabPage Page(string title, params (string, Control)[] rows)
        {
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(6) };
            foreach (var row in rows)
            {
                layout.Controls.Add(new Label { Text = row.Item1, AutoSize = true });
                layout.Controls.Add(row.Item2);
            }
            TabPage page = new TabPage(title);
            page.Controls.Add(layout);
            return page;
        }

        // The passwords asked for must be given, and must differ.
        private void BtnOk_Click(object sender, EventArgs e)
        {
            string error = m_chkDocPassword.Checked && m_txtDocPassword.Text.Length == 0 ? Resources.OPT_DLG_PDFSEC_ERR_NO_DOC_PWD
                : m_chkMasterPassword.Checked && m_txtMasterPassword.Text.Length == 0 ? Resources.OPT_DLG_PDFSEC_ERR_NO_MASTER_PWD
                : m_chkDocPassword.Checked && m_chkMasterPassword.Checked && m_txtDocPassword.Text == m_txtMasterPassword.Text ? Resources.OPT_DLG_PDFSEC_ERR_SAME_PWD
                : null;
            if (error != null)
            {
                MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            m_fileHandler.PDFImportSettings = (PDFImportSettings)m_cmbImportMode.SelectedIndex;
            m_fileHandler.PDFUserPassword = m_chkDocPassword.Checked ? m_txtDocPassword.Text : "";
            m_fileHandler.PDFMasterPassword = m_chkMasterPassword.Checked ? m_txtMasterPassword.Text : "";
            DocumentAccessPermissions permissions = DocumentAccessPermissions.AllowAll;
            if (m_chkMasterPassword.Checked)
            {
                permissions = (m_cmbPrinting.SelectedIndex == 2 ? DocumentAccessPermissions.AllowHighLevelPrinting | DocumentAccessPermissions.AllowLowLevelPrinting
                        : m_cmbPrinting.SelectedIndex == 1 ? DocumentAccessPermissions.AllowLowLevelPrinting : 0)
                    | (m_chkExtract.Checked ? DocumentAccessPermissions.AllowExtractContents : 0)
                    | (m_chkChanges.Checked ? DocumentAccessPermissions.AllowChanges : 0);
            }
            m_fileHandler.DocumentAccessPermissions = permissions;
            m_fileHandler.PDFCertFilePath = m_txtCertFile.Text;
            m_fileHandler.PDFCertPasswd = m_txtCertPassword.Text;
            m_fileHandler.PDFSignature = m_txtCertFile.Text.Length > 0 ? new DigitalSignature(m_txtCertFile.Text, m_txtCertPassword.Text) : null;
            m_fileHandler.CssSaveMode = (CssSaveMode)m_cmbCssMode.SelectedIndex;
            m_fileHandler.CssFileName = m_txtCssFile.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
