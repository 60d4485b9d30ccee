/*
 * Shows mail settings from one section of an INI file and writes them back. `_pathIni` and
 * `_session` choose the file and section, so the caller sets them before the form loads. On load,
 * `LoadParameter(true)` fills the controls. The Valider click calls `LoadParameter(false)` to
 * save. Passwords go through the email form's `EncryptDecryptPassword` both ways. The compression
 * box controls whether the two mutually exclusive password-choice boxes are enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaTix
{
	public class FormParameter : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		public System.Windows.Forms.TextBox textServerSmtp;
		public System.Windows.Forms.TextBox textAdrEmail;
		public System.Windows.Forms.TextBox textLoginSmtp;
		public System.Windows.Forms.TextBox textMpSmtp;
		public System.Windows.Forms.TextBox textPortSmtp;
		public System.Windows.Forms.CheckBox checkSSL;
		private System.Windows.Forms.Button btnValider;
		private System.Windows.Forms.Button btnAnnuler;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		public System.Windows.Forms.TextBox textDelay;
		public System.Windows.Forms.TextBox textNb_Email;
		private System.Windows.Forms.Label label8;
		public System.Windows.Forms.TextBox text_PSinitial;
		private System.Windows.Forms.Label label9;
		public System.Windows.Forms.TextBox textMpPJ;
		public System.Windows.Forms.CheckBox checkUseMpCP;
		public System.Windows.Forms.CheckBox checkUseMpPAT;
		private System.Windows.Forms.Label label10;
		public System.Windows.Forms.TextBox text_Timeout;
		public System.Windows.Forms.TextBox text_idNatPS;
		private System.Windows.Forms.Label label11;
		public System.Windows.Forms.CheckBox checkDoCompress;
		private System.Windows.Forms.Label label12;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label13;
		public System.Windows.Forms.TextBox textCommonFolder;
		private System.Windows.Forms.Button btnCommonFolder;
		/// <summary>
		/// Only the two-argument constructor sets these. The load, save and compression paths read
		/// `_emailfrm._nMail` and `_mainfrm.m_nCorrespondant` and call `_emailfrm` for passwords,
		/// so those paths need that constructor.
		/// </summary>
		private MainFrm _mainfrm;
		private FormEmail _emailfrm;
        /// <summary>
        /// Public and empty by default. Every key except `CommonFolder` is read and written under
        /// `_session`. `CommonFolder` always uses the `MAIL_PERSONNEL` section.
        /// </summary>
        public string _pathIni = "";
        public string _session = "";

		private IniFile _iniFileHandler = new IniFile();
		public FormParameter()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public FormParameter(Form callingForm, Form email)
		{
			// The `as` casts give null when the passed forms are of other types.
			_mainfrm = callingForm as MainFrm;
			_emailfrm = email as FormEmail;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        private void FormParameter_Load(object sender, EventArgs e)
		{
			LoadParameter(true);
		}

		/// <summary>
		/// `bRead` true copies INI values into the controls; false writes the controls back to the
		/// INI file.
		/// </summary>
		public void LoadParameter(bool bRead)
		{
			string pwd, pwdPJ, pwdDecrypt;
			string strText;
			int nIsEncrypted;
			int nFlag;
			if (bRead)
			{
                // Text that does not parse as an integer counts as 0. Only exactly 1 makes the
                // stored passwords get decrypted. For example, "1" decrypts, while "" or "yes"
                // shows the stored text unchanged.
                strText = _iniFileHandler.IniReadValue(_session, "IsEncrypted", _pathIni);
				if (Int32.TryParse(strText, out nIsEncrypted))
					nIsEncrypted = Convert.ToInt32(strText);
				else
					nIsEncrypted = 0;

				textServerSmtp.Text = _iniFileHandler.IniReadValue(_session, "SMTPSERVER", _pathIni);
				textAdrEmail.Text = _iniFileHandler.IniReadValue(_session, "FROMADRESS", _pathIni);
				text_idNatPS.Text = _iniFileHandler.IniReadValue(_session, "IDNATPS", _pathIni);
				textLoginSmtp.Text = _iniFileHandler.IniReadValue(_session, "SMTPLOGIN", _pathIni);
				textCommonFolder.Text = _iniFileHandler.IniReadValue("MAIL_PERSONNEL", "CommonFolder", _pathIni);
				pwd = _iniFileHandler.IniReadValue(_session, "SMTPPWD", _pathIni);
				// Only the SMTP password is trimmed here; `PJPWD` is used as read.
				pwd = pwd.Trim();
				if (nIsEncrypted == 1 && pwd.Length>0)
				{
					pwd = _emailfrm.EncryptDecryptPassword(pwd, EncryptionType.Decrypt);	
				}
				
				textMpSmtp.Text = pwd;
				pwdPJ = _iniFileHandler.IniReadValue(_session, "PJPWD", _pathIni);
				if (nIsEncrypted == 1 && pwdPJ.Length>0)
				{
					pwdPJ = _emailfrm.EncryptDecryptPassword(pwdPJ, EncryptionType.Decrypt);	
				}
				textMpPJ.Text = pwdPJ;

				// The PortSMTPRenrevoTxt key wins, and PortSMTP is used only when it is empty.
				// Saving writes only PortSMTPRenrevoTxt.
				strText = _iniFileHandler.IniReadValue(_session, "PortSMTPRenrevoTxt", _pathIni);
				if (strText.Length == 0)
					textPortSmtp.Text = _iniFileHandler.IniReadValue(_session, "PortSMTP", _pathIni);
				else
					textPortSmtp.Text = strText;
				
				textDelay.Text = _iniFileHandler.IniReadValue(_session, "Delay", _pathIni);
				textNb_Email.Text = _iniFileHandler.IniReadValue(_session, "NbEmail", _pathIni);
				text_PSinitial.Text = _iniFileHandler.IniReadValue(_session, "PsInitial", _pathIni);
				text_Timeout.Text = _iniFileHandler.IniReadValue(_session, "Timeout", _pathIni);

				// Each flag key follows the same rule: 1 checks the box, and any other number or
				// unparseable text leaves it unchecked.
				strText = _iniFileHandler.IniReadValue(_session, "SecuredSmtp", _pathIni);
				if (Int32.TryParse(strText, out nFlag))
					nFlag = Convert.ToInt32(strText);
				else
					nFlag = 0;
				checkSSL.Checked = (nFlag == 1);

				strText = _iniFileHandler.IniReadValue(_session, "USEPWDCP", _pathIni);
				if (Int32.TryParse(strText, out nFlag))
					nFlag = Convert.ToInt32(strText);
				else
					nFlag = 0;
				checkUseMpCP.Checked = (nFlag == 1);

				strText = _iniFileHandler.IniReadValue(_session, "DoEncryptPwPJ", _pathIni);
				if (Int32.TryParse(strText, out nFlag))
					nFlag = Convert.ToInt32(strText);
				else
					nFlag = 0;
				checkUseMpPAT.Checked = (nFlag == 1);

				strText = _iniFileHandler.IniReadValue(_session, "DoCompress", _pathIni);
				if (Int32.TryParse(strText, out nFlag))
					nFlag = Convert.ToInt32(strText);
				else
					nFlag = 0;
				checkDoCompress.Checked = (nFlag == 1);

				// The box starts unchecked, so setting `Checked` to false raises no
				// `CheckedChanged` event. The disabling done in `checkDoCompress_CheckedChanged`
				// is therefore repeated here.
				if (!checkDoCompress.Checked)
				{
					checkUseMpPAT.Checked = false;
					checkUseMpCP.Checked = false;
					checkUseMpPAT.Enabled = false;
					checkUseMpCP.Enabled = false;
				}

				// When `_nMail` is above 0, one box stays enabled. If `m_nCorrespondant` is 1,
				// that is `checkUseMpCP`; otherwise it is `checkUseMpPAT`. The other box is only
				// disabled, not unchecked.
				if (_emailfrm._nMail > 0)
				{
					if (_mainfrm.m_nCorrespondant == 1)
						checkUseMpPAT.Enabled = false;
					else
						checkUseMpCP.Enabled = false;
				}

				// These results close a `ShowDialog` call with OK or Cancel. The Valider click
				// handler still runs its save first.
				btnValider.DialogResult = DialogResult.OK;
				btnAnnuler.DialogResult = DialogResult.Cancel;
			}
			else
			{
				pwd = textMpSmtp.Text;
				pwd = pwd.Trim();
				pwdPJ = textMpPJ.Text;
				pwdPJ = pwdPJ.Trim();
         
				// `POP3PWD` has no control on this form. It is read only so it can be encrypted in
				// place when the file was not yet marked encrypted.
				pwdDecrypt = _iniFileHandler.IniReadValue(_session, "POP3PWD", _pathIni);
				pwdDecrypt = pwdDecrypt.Trim();
				 
				strText = _iniFileHandler.IniReadValue(_session, "IsEncrypted", _pathIni);
				// Non-empty passwords are always encrypted on save, whatever the old flag was.
				// Empty ones stay empty.
				if (pwd.Length > 0)
				{
				    pwd = _emailfrm.EncryptDecryptPassword(pwd, EncryptionType.Encrypt);
				}
			    if (pwdPJ.Length > 0)
				{
				    pwdPJ = _emailfrm.EncryptDecryptPassword(pwdPJ, EncryptionType.Encrypt);
				}
			   
				if (Int32.TryParse(strText, out nIsEncrypted))
					nIsEncrypted = Convert.ToInt32(strText);
				else
					nIsEncrypted = 0;
				// Example: `IsEncrypted` is absent and `POP3PWD` is "abc", so it is encrypted and
				// rewritten. If the flag was already 1, the value is left alone, so it is never
				// encrypted twice.
				if (nIsEncrypted == 0 && pwdDecrypt.Length > 0)
				{
					pwdDecrypt = _emailfrm.EncryptDecryptPassword(pwdDecrypt, EncryptionType.Encrypt);
					_iniFileHandler.IniWriteValue(_session, "POP3PWD", pwdDecrypt, _pathIni);
				}
				
				_iniFileHandler.IniWriteValue("MAIL_PERSONNEL", "CommonFolder", textCommonFolder.Text, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "SMTPSERVER", textServerSmtp.Text, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "FROMADRESS", textAdrEmail.Text, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "IDNATPS", text_idNatPS.Text, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "SMTPLOGIN", textLoginSmtp.Text, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "SMTPPWD", pwd, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "PJPWD", pwdPJ, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "PortSMTPRenrevoTxt", textPortSmtp.Text, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "Delay", textDelay.Text, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "NbEmail", textNb_Email.Text, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "PsInitial", text_PSinitial.Text, _pathIni);
				_iniFileHandler.IniWriteValue(_session, "Timeout", text_Timeout.Text, _pathIni);

				strText = checkSSL.Checked ? "1" : "0";
				_iniFileHandler.IniWriteValue(_session, "SecuredSmtp", strText, _pathIni);

				strText = checkUseMpCP.Checked ? "1" : "0";
				_iniFileHandler.IniWriteValue(_session, "USEPWDCP", strText, _pathIni);

				// Written unconditionally to match the encryption above, so the next read decrypts
				// `SMTPPWD` and `PJPWD`.
				strText = "1";
				_iniFileHandler.IniWriteValue(_session, "IsEncrypted", strText, _pathIni);

				strText = checkUseMpPAT.Checked ? "1" : "0";
				_iniFileHandler.IniWriteValue(_session, "DoEncryptPwPJ", strText, _pathIni);

				strText = checkDoCompress.Checked ? "1" : "0";
				_iniFileHandler.IniWriteValue(_session, "DoCompress", strText, _pathIni);

			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormParameter));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textServerSmtp = new System.Windows.Forms.TextBox();
            this.textAdrEmail = new System.Windows.Forms.TextBox();
            this.textLoginSmtp = new System.Windows.Forms.TextBox();
            this.textMpSmtp = new System.Windows.Forms.TextBox();
            this.textPortSmtp = new System.Windows.Forms.TextBox();
            this.checkSSL = new System.Windows.Forms.CheckBox();
            this.btnValider = new System.Windows.Forms.Button();
            this.btnAnnuler = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textDelay = new System.Windows.Forms.TextBox();
            this.textNb_Email = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.text_PSinitial = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textMpPJ = new System.Windows.Forms.TextBox();
            this.checkUseMpCP = new System.Windows.Forms.CheckBox();
            this.checkUseMpPAT = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.text_Timeout = new System.Windows.Forms.TextBox();
            this.text_idNatPS = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.checkDoCompress = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.textCommonFolder = new System.Windows.Forms.TextBox();
            this.btnCommonFolder = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(21, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(286, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Serveur SMTP :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(21, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(286, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "Adresse e-mail :";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(21, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(286, 15);
            this.label3.TabIndex = 2;
            this.label3.Text = "Login SMTP :";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(21, 129);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(286, 15);
            this.label4.TabIndex = 3;
            this.label4.Text = "Mot de passe SMTP :";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(21, 207);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(286, 15);
            this.label5.TabIndex = 4;
            this.label5.Text = "N° de port SMTP :";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textServerSmtp
            // 
            this.textServerSmtp.Location = new System.Drawing.Point(325, 15);
            this.textServerSmtp.Name = "textServerSmtp";
            this.textServerSmtp.Size = new System.Drawing.Size(279, 23);
            this.textServerSmtp.TabIndex = 5;
            // 
            // textAdrEmail
            // 
            this.textAdrEmail.Location = new System.Drawing.Point(325, 53);
            this.textAdrEmail.Name = "textAdrEmail";
            this.textAdrEmail.Size = new System.Drawing.Size(279, 23);
            this.textAdrEmail.TabIndex = 6;
            // 
            // textLoginSmtp
            // 
            this.textLoginSmtp.Location = new System.Drawing.Point(325, 91);
            this.textLoginSmtp.Name = "textLoginSmtp";
            this.textLoginSmtp.Size = new System.Drawing.Size(279, 23);
            this.textLoginSmtp.TabIndex = 7;
            // 
            // textMpSmtp
            // 
            this.textMpSmtp.Location = new System.Drawing.Point(325, 129);
            this.textMpSmtp.Name = "textMpSmtp";
            this.textMpSmtp.Size = new System.Drawing.Size(279, 23);
            this.textMpSmtp.TabIndex = 8;
            this.textMpSmtp.UseSystemPasswordChar = true;
            // 
            // textPortSmtp
            // 
            this.textPortSmtp.Location = new System.Drawing.Point(325, 204);
            this.textPortSmtp.Name = "textPortSmtp";
            this.textPortSmtp.Size = new System.Drawing.Size(94, 23);
            this.textPortSmtp.TabIndex = 9;
            // 
            // checkSSL
            // 
            this.checkSSL.AutoSize = true;
            this.checkSSL.Location = new System.Drawing.Point(242, 568);
            this.checkSSL.Name = "checkSSL";
            this.checkSSL.Size = new System.Drawing.Size(164, 19);
            this.checkSSL.TabIndex = 10;
            this.checkSSL.Text = "Connexion sécurisée (SSL)";
            this.checkSSL.UseVisualStyleBackColor = true;
            // 
            // btnValider
            // 
            this.btnValider.Image = ((System.Drawing.Image)(resources.GetObject("btnValider.Image")));
            this.btnValider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnValider.Location = new System.Drawing.Point(441, 548);
            this.btnValider.Name = "btnValider";
            this.btnValider.Size = new System.Drawing.Size(90, 43);
            this.btnValider.TabIndex = 11;
            this.btnValider.Text = "Valider";
            this.btnValider.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnValider.UseVisualStyleBackColor = true;
            this.btnValider.Click += new System.EventHandler(this.btnValider_Click);
            // 
            // btnAnnuler
            // 
            this.btnAnnuler.Image = ((System.Drawing.Image)(resources.GetObject("btnAnnuler.Image")));
            this.btnAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAnnuler.Location = new System.Drawing.Point(533, 548);
            this.btnAnnuler.Name = "btnAnnuler";
            this.btnAnnuler.Size = new System.Drawing.Size(90, 43);
            this.btnAnnuler.TabIndex = 12;
            this.btnAnnuler.Text = "Annuler";
            this.btnAnnuler.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAnnuler.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(12, 245);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(295, 15);
            this.label6.TabIndex = 13;
            this.label6.Text = "Délai d’attente entre émission des emails (secondes) :";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(21, 285);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(286, 20);
            this.label7.TabIndex = 14;
            this.label7.Text = "Nombre de destinataires par email (envoi en masse) :";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textDelay
            // 
            this.textDelay.Location = new System.Drawing.Point(325, 245);
            this.textDelay.Name = "textDelay";
            this.textDelay.Size = new System.Drawing.Size(94, 23);
            this.textDelay.TabIndex = 15;
            // 
            // textNb_Email
            // 
            this.textNb_Email.Location = new System.Drawing.Point(325, 284);
            this.textNb_Email.Name = "textNb_Email";
            this.textNb_Email.Size = new System.Drawing.Size(94, 23);
            this.textNb_Email.TabIndex = 16;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(226, 326);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(81, 15);
            this.label8.TabIndex = 17;
            this.label8.Text = "Initiale du PS :";
            // 
            // text_PSinitial
            // 
            this.text_PSinitial.Location = new System.Drawing.Point(325, 324);
            this.text_PSinitial.Name = "text_PSinitial";
            this.text_PSinitial.Size = new System.Drawing.Size(94, 23);
            this.text_PSinitial.TabIndex = 18;
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(21, 167);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(286, 15);
            this.label9.TabIndex = 19;
            this.label9.Text = "Mot de passe Pièce jointe :";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textMpPJ
            // 
            this.textMpPJ.Location = new System.Drawing.Point(325, 167);
            this.textMpPJ.Name = "textMpPJ";
            this.textMpPJ.Size = new System.Drawing.Size(279, 23);
            this.textMpPJ.TabIndex = 20;
            this.textMpPJ.UseSystemPasswordChar = true;
            // 
            // checkUseMpCP
            // 
            this.checkUseMpCP.AutoSize = true;
            this.checkUseMpCP.Location = new System.Drawing.Point(409, 456);
            this.checkUseMpCP.Name = "checkUseMpCP";
            this.checkUseMpCP.Size = new System.Drawing.Size(105, 19);
            this.checkUseMpCP.TabIndex = 21;
            this.checkUseMpCP.Text = "Correspondant";
            this.checkUseMpCP.UseVisualStyleBackColor = true;
            this.checkUseMpCP.CheckedChanged += new System.EventHandler(this.checkUseMpCP_CheckedChanged);
            // 
            // checkUseMpPAT
            // 
            this.checkUseMpPAT.AutoSize = true;
            this.checkUseMpPAT.Location = new System.Drawing.Point(325, 456);
            this.checkUseMpPAT.Name = "checkUseMpPAT";
            this.checkUseMpPAT.Size = new System.Drawing.Size(66, 19);
            this.checkUseMpPAT.TabIndex = 22;
            this.checkUseMpPAT.Text = " Patient";
            this.checkUseMpPAT.UseVisualStyleBackColor = true;
            this.checkUseMpPAT.CheckedChanged += new System.EventHandler(this.checkUseMpPAT_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(109, 410);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(199, 15);
            this.label10.TabIndex = 23;
            this.label10.Text = "Délai d\'attente de connexion en ms :";
            // 
            // text_Timeout
            // 
            this.text_Timeout.Location = new System.Drawing.Point(325, 402);
            this.text_Timeout.Name = "text_Timeout";
            this.text_Timeout.Size = new System.Drawing.Size(94, 23);
            this.text_Timeout.TabIndex = 24;
            // 
            // text_idNatPS
            // 
            this.text_idNatPS.Location = new System.Drawing.Point(325, 363);
            this.text_idNatPS.Name = "text_idNatPS";
            this.text_idNatPS.Size = new System.Drawing.Size(94, 23);
            this.text_idNatPS.TabIndex = 26;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(145, 366);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(162, 15);
            this.label11.TabIndex = 25;
            this.label11.Text = "Identification national du PS :";
            // 
            // checkDoCompress
            // 
            this.checkDoCompress.AutoSize = true;
            this.checkDoCompress.Location = new System.Drawing.Point(6, 568);
            this.checkDoCompress.Name = "checkDoCompress";
            this.checkDoCompress.Size = new System.Drawing.Size(183, 19);
            this.checkDoCompress.TabIndex = 27;
            this.checkDoCompress.Text = " Compresser les pièces jointes";
            this.checkDoCompress.UseVisualStyleBackColor = true;
            this.checkDoCompress.CheckedChanged += new System.EventHandler(this.checkDoCompress_CheckedChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(34, 456);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(273, 15);
            this.label12.TabIndex = 28;
            this.label12.Text = "Chiffrer les pièces jointes avec le mot de passe du :";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(37, 492);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(270, 35);
            this.label13.TabIndex = 29;
            this.label13.Text = "Dossier des modèles commun pour tous les ptraticiens :";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textCommonFolder
            // 
            this.textCommonFolder.Location = new System.Drawing.Point(325, 500);
            this.textCommonFolder.Name = "textCommonFolder";
            this.textCommonFolder.Size = new System.Drawing.Size(253, 23);
            this.textCommonFolder.TabIndex = 30;
            // 
            // btnCommonFolder
            // 
            this.btnCommonFolder.Location = new System.Drawing.Point(585, 502);
            this.btnCommonFolder.Name = "btnCommonFolder";
            this.btnCommonFolder.Size = new System.Drawing.Size(38, 23);
            this.btnCommonFolder.TabIndex = 31;
            this.btnCommonFolder.Text = "...";
            this.btnCommonFolder.UseVisualStyleBackColor = true;
            this.btnCommonFolder.Click += new System.EventHandler(this.btnCommonFolder_Click);
            // 
            // FormParameter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(625, 595);
            this.Controls.Add(this.btnCommonFolder);
            this.Controls.Add(this.textCommonFolder);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.checkDoCompress);
            this.Controls.Add(this.text_idNatPS);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.text_Timeout);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.checkUseMpPAT);
            this.Controls.Add(this.checkUseMpCP);
            this.Controls.Add(this.textMpPJ);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.text_PSinitial);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.textNb_Email);
            this.Controls.Add(this.textDelay);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnAnnuler);
            this.Controls.Add(this.btnValider);
            this.Controls.Add(this.checkSSL);
            this.Controls.Add(this.textPortSmtp);
            this.Controls.Add(this.textMpSmtp);
            this.Controls.Add(this.textLoginSmtp);
            this.Controls.Add(this.textAdrEmail);
            this.Controls.Add(this.textServerSmtp);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormParameter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Paramètres de messagerie";
            this.Load += new System.EventHandler(this.FormParameter_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Only saves. Closing comes from the button's `DialogResult`.
		/// </summary>
		private void btnValider_Click(object sender, System.EventArgs e)
		{
			LoadParameter(false);
		}

		/// <summary>
		/// Checking this box clears the other one. That raises the other handler, which does
		/// nothing because its box is now unchecked.
		/// </summary>
		private void checkUseMpPAT_CheckedChanged(object sender, EventArgs e)
		{
			if (checkUseMpPAT.Checked)
				checkUseMpCP.Checked = false;
		}

		/// <summary>
		/// Mirror of the handler above, so at most one of the two boxes is checked.
		/// </summary>
		private void checkUseMpCP_CheckedChanged(object sender, EventArgs e)
		{
			if (checkUseMpCP.Checked)
				checkUseMpPAT.Checked = false;
		}

		/// <summary>
		/// Turning compression off clears and disables both boxes. Turning it on re-enables them
		/// using the same `_nMail` and `m_nCorrespondant` rule as `LoadParameter`.
		/// </summary>
		private void checkDoCompress_CheckedChanged(object sender, EventArgs e)
		{
			if (!checkDoCompress.Checked)
			{
				checkUseMpPAT.Checked = false;
				checkUseMpCP.Checked = false;
				checkUseMpPAT.Enabled = false;
				checkUseMpCP.Enabled = false;
			}
			else
			{
				if (_emailfrm._nMail > 0)
				{
					if (_mainfrm.m_nCorrespondant == 1)
					{
						checkUseMpPAT.Enabled = false;
						checkUseMpCP.Enabled = true;

					}
					else
					{
						checkUseMpCP.Enabled = false;
						checkUseMpPAT.Enabled = true;
					}
				}
				else
				{
					checkUseMpPAT.Enabled = true;
					checkUseMpCP.Enabled = true;
				}

			}
		}

        /// <summary>
        /// Opens a folder picker starting at the current text. Only an OK result replaces the text,
        /// and the dialog is disposed afterwards.
        /// </summary>
        private void btnCommonFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();
            folderDlg.ShowNewFolderButton = false; //interdire la création d'un nouveau dossier            
            folderDlg.SelectedPath = textCommonFolder.Text;
            if (folderDlg.ShowDialog(this) == DialogResult.OK)
            {
                textCommonFolder.Text = folderDlg.SelectedPath;
            }
            folderDlg.Dispose();
        }

}
}
