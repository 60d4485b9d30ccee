using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace WeldaTix
{
    /// <summary>
    /// Writes and sends an e-mail through the SMTP server set in Gestionemail.ini: to one patient
    /// or correspondent, or, for a mailing, to each record of the data XML. The fields «Name» of the
    /// subject and text take the values of the record sent to. With DoNotSendMail the messages are written to
    /// the USB drive's tmp\sendFiles\Email folder instead, to be sent from another computer.
    /// </summary>
    public class FormEmail : Form
    {
        private const string IniPath = "C:\\gprofile\\Gestionemail.ini";
        private readonly MainFrm _mainfrm;
        private readonly bool _isMergeNeeded;
        private readonly bool _isMailingActivated;
        private readonly int _nPat;
        private readonly string _session;
        private readonly IniFile _iniFileHandler = new IniFile();
        private readonly TextBox textTo = new TextBox { Name = "textTo" };
        private readonly TextBox textCc = new TextBox { Name = "textCc" };
        private readonly TextBox textSubject = new TextBox { Name = "textSubject" };
        private readonly TextBox textBody = new TextBox { Name = "textBody", Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 160 };
        private readonly ListBox listAttachments = new ListBox { Name = "listAttachments", Height = 60 };

        public string _tmpAttachedFilename = "";
        public string _dbasename = "";
        public string _attachedFilename = "";
        public bool _isDocTtxAttachAllowed;
        public List<string> _attachedList = new List<string>();
        public int _nMail;

        public FormEmail(MainFrm mainfrm, bool isMergeNeeded, bool isMailingActivated, int nPat, string email)
        {
            _mainfrm = mainfrm;
            _isMergeNeeded = isMergeNeeded;
            _isMailingActivated = isMailingActivated;
            _nPat = nPat;
            _nMail = mainfrm.m_fileHandler.m_nMail;
            string user = _iniFileHandler.IniReadValue("RECHERCHE", "USER", "C:\\gprofile\\Gidrech.ini");
            _session = "PS" + (user.Length > 0 ? user : "1");
            textTo.Text = email;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Button btnParameters = new Button { Name = "btnParameters", Text = "Paramètres", AutoSize = true };
            Button btnSend = new Button { Name = "btnSend", Text = "Envoyer", AutoSize = true };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Annuler", AutoSize = true, DialogResult = DialogResult.Cancel };
            btnParameters.Click += BtnParameters_Click;
            btnSend.Click += BtnSend_Click;
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            foreach (var row in new (string, Control)[] { ("À :", textTo), ("Copie :", textCc), ("Objet :", textSubject), ("Message :", textBody), ("Pièces jointes :", listAttachments) })
            {
                row.Item2.Dock = DockStyle.Fill;
                layout.Controls.Add(new Label { Text = row.Item1, AutoSize = true });
                layout.Controls.Add(row.Item2);
            }
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.AddRange(new Control[] { btnSend, btnCancel, btnParameters });
            layout.Controls.Add(buttons);
            layout.SetColumnSpan(buttons, 2);
            textTo.Enabled = !_isMailingActivated;
            Controls.Add(layout);
            CancelButton = btnCancel;
            ClientSize = new Size(560, 420);
            StartPosition = FormStartPosition.CenterParent;
            Text = _isMailingActivated ? "Envoi d'e-mails en nombre" : "Envoi d'un e-mail";
            Shown += (s, e) => FillAttachments();
        }

        private void FillAttachments()
        {
            listAttachments.Items.Clear();
            listAttachments.Items.AddRange(Attachments().ToArray());
        }

        // The files sent: those passed in, and the document when its attachment was accepted. In
        // mail mode a document that needs a merge is sent merged with the record sent to.
        private List<string> Attachments(DataRow record = null)
        {
            List<string> files = new List<string>(_attachedList);
            if (_isDocTtxAttachAllowed && _attachedFilename.Length > 0)
                files.Add(record != null && _isMergeNeeded && _nMail == 1 ? _mainfrm.GetMergedDocumentName(record) : _mainfrm.GetDocumentPrincipalName());
            return files;
        }

        private void BtnParameters_Click(object sender, EventArgs e)
        {
            using (FormParameter parameters = new FormParameter(_mainfrm, this) { _pathIni = IniPath, _session = _session })
                parameters.ShowDialog(this);
        }

        private void BtnSend_Click(object sender, EventArgs e)
        {
            try
            {
                int sent = Send();
                MessageBox.Show(sent == 1 ? "Le message a été envoyé." : $"{sent} messages ont été envoyés.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends the message to each recipient, waiting Delay seconds after every NbEmail
        /// messages, and returns the number sent.
        /// </summary>
        private int Send()
        {
            string Read(string key) => _iniFileHandler.IniReadValue(_session, key, IniPath);
            string password = Read("SMTPPWD");
            if (Read("IsEncrypted") == "1" && password.Length > 0)
                password = EncryptDecryptPassword(password, EncryptionType.Decrypt);
            string port = Read("PortSMTPRenrevoTxt").Length > 0 ? Read("PortSMTPRenrevoTxt") : Read("PortSMTP");
            int.TryParse(Read("NbEmail"), out int nbEmail);
            int.TryParse(Read("Delay"), out int delay);
            int.TryParse(Read("Timeout"), out int timeout);

            using (SmtpClient smtp = new SmtpClient(Read("SMTPSERVER"), port.Length > 0 ? int.Parse(port) : 25))
            {
                smtp.EnableSsl = Read("SecuredSmtp") == "1";
                if (timeout > 0) smtp.Timeout = timeout * 1000;
                if (Read("SMTPLOGIN").Length > 0) smtp.Credentials = new NetworkCredential(Read("SMTPLOGIN"), password);
                if (_mainfrm._DoNotSendMail == 1)
                {
                    smtp.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    smtp.PickupDirectoryLocation = Path.GetFullPath(_mainfrm._LecteurUsb + ":\\tmp\\sendFiles\\Email".Replace('\\', Path.DirectorySeparatorChar));
                }

                List<DataRow> records = _isMailingActivated ? Records() : new List<DataRow> { Records().FirstOrDefault(r => r["Num_Patient"].ToString() == _nPat.ToString()) };
                int sent = 0;
                foreach (DataRow record in records)
                {
                    string to = !_isMailingActivated ? textTo.Text.Trim() : record[_mainfrm.m_nCorrespondant == 1 ? "Cp_Email" : "Email"].ToString().Trim();
                    if (to.Length == 0) continue;
                    using (MailMessage mail = new MailMessage(Read("FROMADRESS"), to))
                    {
                        if (textCc.Text.Trim().Length > 0) mail.CC.Add(textCc.Text.Trim());
                        mail.Subject = Merge(textSubject.Text, record);
                        mail.Body = Merge(textBody.Text, record) + (Read("PsInitial").Length > 0 ? "\r\n\r\n" + Read("PsInitial") : "");
                        foreach (string file in Attachments(record))
                            mail.Attachments.Add(new Attachment(file));
                        smtp.Send(mail);
                    }
                    if (++sent % Math.Max(1, nbEmail) == 0 && nbEmail > 0 && delay > 0)
                        Thread.Sleep(delay * 1000);
                }
                return sent;
            }
        }

        // The patient or correspondent records of the data XML.
        private List<DataRow> Records()
        {
            DataSet clients = new DataSet("clients");
            clients.ReadXml(_dbasename);
            int table = clients.Tables[0].TableName == "ps_patient_record" ? 0 : 1;
            return clients.Tables[table].Rows.Cast<DataRow>().ToList();
        }

        // «Column» in a mailing's text becomes the record's value.
        private static string Merge(string text, DataRow record)
        {
            if (record == null) return text;
            foreach (DataColumn column in record.Table.Columns)
                text = text.Replace("«" + column.ColumnName + "»", record[column].ToString());
            return text;
        }

        public void EmptyFolder(DirectoryInfo directory)
        {
            foreach (FileInfo file in directory.GetFiles())
                file.Delete();
            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
                subDirectory.Delete(true);
        }

        /// <summary>
        /// The stored form of a password: encrypted with AES and written in Base64, and back.
        /// </summary>
        public string EncryptDecryptPassword(string text, EncryptionType type)
        {
            using (Aes aes = Aes.Create())
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes("Gestionemail", Encoding.UTF8.GetBytes("RenrevoText"), 1000))
            {
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);
                if (type == EncryptionType.Encrypt)
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
                }
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}
