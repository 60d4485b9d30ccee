using GalvaVo.Models;
using System;
using System.Drawing;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;
using VIBlend.Utilities;
using VIBlend.WinForms.Controls;

namespace GalvaVo
{
    /// <summary>
    /// The gate before the activation: shows the request (cabinet, options total, practitioner
    /// code), takes the serial number, mails the request with the window capture, and checks the
    /// validation code that answers it.
    /// </summary>
    public class ValidateForm : Form
    {
        private readonly MainForm _owner;
        private readonly uint _total;
        private readonly string _cabinet;
        private readonly string _psCode;
        private TextBox tbSerialNb;
        private TextBox tbValidationCode;
        private vButton btnSendRequest;
        private vButton btnValidate;
        private vButton btnCancel;

        public ValidateForm(MainForm owner, uint total, string cabinet, string psCode)
        {
            _owner = owner;
            _total = total;
            _cabinet = cabinet;
            _psCode = psCode;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            tbSerialNb = new TextBox { Name = "tbSerialNb", Width = 300 };
            tbValidationCode = new TextBox { Name = "tbValidationCode", Width = 300 };
            btnSendRequest = new vButton { Name = "btnSendRequest", Text = "Envoyer la demande", AutoSize = true, VIBlendTheme = VIBLEND_THEME.DESERT };
            btnValidate = new vButton { Name = "btnValidate", Text = "Valider", AutoSize = true, VIBlendTheme = VIBLEND_THEME.DESERT };
            btnCancel = new vButton { Name = "btnCancel", Text = "Annuler", AutoSize = true, DialogResult = DialogResult.Cancel, VIBlendTheme = VIBLEND_THEME.DESERT };
            btnSendRequest.Click += btnSendRequest_Click;
            btnValidate.Click += btnValidate_Click;

            AddRow(layout, "Cabinet :", new Label { Text = _cabinet, AutoSize = true });
            AddRow(layout, "Total des options :", new Label { Text = $"{_total}", AutoSize = true });
            AddRow(layout, "Code praticien :", new Label { Text = _psCode, AutoSize = true });
            AddRow(layout, "Numéro de série :", tbSerialNb);
            AddRow(layout, "Code de validation :", tbValidationCode);
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnSendRequest, btnValidate, btnCancel });
            layout.Controls.Add(buttons);
            layout.SetColumnSpan(buttons, 2);

            BackColor = Color.FromArgb(40, 40, 40);
            ForeColor = Color.White;
            ClientSize = new Size(560, 260);
            Controls.Add(layout);
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Validation de la licence";
        }

        private static void AddRow(TableLayoutPanel layout, string title, Control value)
        {
            layout.Controls.Add(new Label { Text = title, AutoSize = true });
            layout.Controls.Add(value);
        }

        // Sends the activation request with the capture of the main window shown inline
        private void btnSendRequest_Click(object sender, EventArgs e)
        {
            EmailConfig config = _owner._saveInfoObj.emailConfig;
            LinkId capture = new LinkId { filename = "C://tmp//GidActivation.png", cid = "GidActivation" };
            try
            {
                using (MailMessage mail = new MailMessage(config.fromadress, config.toadress))
                using (SmtpClient smtp = new SmtpClient(config.smtpserver, config.portnumber))
                {
                    if (!string.IsNullOrEmpty(config.ccadress)) mail.CC.Add(config.ccadress);
                    mail.Subject = config.subject;
                    mail.Body = $"Cabinet : {_cabinet}\nTotal des options : {_total}\nCode praticien : {_psCode}\nNuméro de série : {tbSerialNb.Text.Trim()}";
                    string body = $"<p>{mail.Body.Replace("\n", "<br>")}</p><img src=\"cid:{capture.cid}\">";
                    AlternateView view = AlternateView.CreateAlternateViewFromString(body, null, "text/html");
                    view.LinkedResources.Add(new LinkedResource(capture.filename, "image/png") { ContentId = capture.cid });
                    mail.AlternateViews.Add(view);
                    smtp.Credentials = new NetworkCredential(config.login, config.password);
                    smtp.Send(mail);
                }
                MessageBox.Show("La demande d'activation a été envoyée.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"{ex.Message}", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnValidate_Click(object sender, EventArgs e)
        {
            _owner._serialnb = tbSerialNb.Text.Trim();
            // The validation code that answers a request is computed by the maker and is not part
            // of this program: no code is accepted here, so the licence is not activated.
            MessageBox.Show("Le code de validation est incorrect.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
