using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using VIBlend.Utilities;
using VIBlend.WinForms.Controls;

namespace GalvaVo
{
    // Privileged components of this partial class :
    partial class MainForm
    {
        #region AUTO-GENERATED SECTION OF CODE

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel titleLayoutPanel;
        private System.Windows.Forms.PictureBox logoPictureBox;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label copyRightlabel;
        private VIBlend.WinForms.Controls.vButton btnActivate;
        private System.Windows.Forms.Panel configPanel;
        private System.Windows.Forms.ComboBox cmbNumPs;
        private System.Windows.Forms.Label labelNumPs;
        private System.Windows.Forms.DateTimePicker dtpLicenceDate;
        private System.Windows.Forms.Label labelDateEnd;
        private System.Windows.Forms.ComboBox cmbConfig;
        private System.Windows.Forms.Label labelConfig;
        private System.Windows.Forms.ComboBox cmbVersion;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelAgenda;
        private GidControls.GCRadioButton radioAgendaNo;
        private GidControls.GCRadioButton radioAgendaOui;
        private GidControls.GCCheckBox chkAllUser;
        private System.Windows.Forms.TableLayoutPanel licenceLayoutPanel;
        private GidControls.GCCheckBox chk60;
        private GidControls.GCCheckBox chk70;
        private GidControls.GCCheckBox chk58;
        private GidControls.GCCheckBox chk50;
        private GidControls.GCCheckBox chk61;
        private GidControls.GCCheckBox chk62;
        private GidControls.GCCheckBox chk74;
        private GidControls.GCCheckBox chk59;
        private GidControls.GCCheckBox chk67;
        private GidControls.GCCheckBox chk81;
        private GidControls.GCCheckBox chk75;
        private GidControls.GCCheckBox chk86;
        private GidControls.GCCheckBox chk87;
        private GidControls.GCCheckBox chk88;
        private GidControls.GCCheckBox chk89;
        private GidControls.GCCheckBox chk90;
        private GidControls.GCCheckBox chk51;
        private GidControls.GCCheckBox chk52;
        private GidControls.GCCheckBox chk54;
        private GidControls.GCCheckBox chk53;
        private GidControls.GCCheckBox chk55;
        private GidControls.GCCheckBox chk56;
        private GidControls.GCCheckBox chk80;
        private GidControls.GCCheckBox chk84;
        private GidControls.GCCheckBox chk57;
        private GidControls.GCCheckBox chk72;
        private GidControls.GCCheckBox chk83;
        private GidControls.GCCheckBox chk85;
        private GidControls.GCCheckBox chk63;
        private GidControls.GCCheckBox chk73;
        private GidControls.GCCheckBox chk69;
        private GidControls.GCCheckBox chk71;
        private GidControls.GCCheckBox chk64;
        private GidControls.GCCheckBox chk66;
        private GidControls.GCCheckBox chk93;
        private GidControls.GCCheckBox chk79;
        private GidControls.GCCheckBox chk82;
        private GidControls.GCCheckBox chk76;
        private GidControls.GCCheckBox chk77;
        private GidControls.GCCheckBox chk78;
        private GidControls.GCCheckBox chk91;
        private GidControls.GCCheckBox chk92;
        private Label labelYellow;
        private Label labelRed;
        private Label labelPsName;
        private TextBox tbPsFName;
        private Label lblPsFName;
        private TextBox tbPsLName;
        private Label lblPsLName;
        private Label lblChangePs;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TableLayoutPanel tableLayoutPanel1;
        private GidControls.GCCheckBox chk68;
        private GidControls.GCCheckBox chk65;
        private GidControls.GCCheckBox chk94;
        private GidControls.GCCheckBox chk95;
        private GidControls.GCCheckBox chk96;
        private GidControls.GCCheckBox chk97;
        private GidControls.GCCheckBox chk98;
        private GidControls.GCCheckBox chk99;
        private GidControls.GCCheckBox chk100;
        private GidControls.GCCheckBox chk101;
        private GidControls.GCCheckBox chk102;
        private GidControls.GCCheckBox chk103;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.titleLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.labelPsName = new System.Windows.Forms.Label();
            this.copyRightlabel = new System.Windows.Forms.Label();
            this.btnActivate = new VIBlend.WinForms.Controls.vButton();
            this.configPanel = new System.Windows.Forms.Panel();
            this.tbPsFName = new System.Windows.Forms.TextBox();
            this.lblPsFName = new System.Windows.Forms.Label();
            this.tbPsLName = new System.Windows.Forms.TextBox();
            this.lblPsLName = new System.Windows.Forms.Label();
            this.lblChangePs = new System.Windows.Forms.Label();
            this.chkAllUser = new GidControls.GCCheckBox();
            this.radioAgendaNo = new GidControls.GCRadioButton();
            this.radioAgendaOui = new GidControls.GCRadioButton();
            this.labelAgenda = new System.Windows.Forms.Label();
            this.cmbVersion = new System.Windows.Forms.ComboBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.dtpLicenceDate = new System.Windows.Forms.DateTimePicker();
            this.labelDateEnd = new System.Windows.Forms.Label();
            this.cmbConfig = new System.Windows.Forms.ComboBox();
            this.labelConfig = new System.Windows.Forms.Label();
            this.cmbNumPs = new System.Windows.Forms.ComboBox();
            this.labelNumPs = new System.Windows.Forms.Label();
            this.licenceLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.chk78 = new GidControls.GCCheckBox();
            this.chk77 = new GidControls.GCCheckBox();
            this.chk76 = new GidControls.GCCheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chk66 = new GidControls.GCCheckBox();
            this.chk64 = new GidControls.GCCheckBox();
            this.chk82 = new GidControls.GCCheckBox();
            this.chk79 = new GidControls.GCCheckBox();
            this.chk71 = new GidControls.GCCheckBox();
            this.chk69 = new GidControls.GCCheckBox();
            this.chk92 = new GidControls.GCCheckBox();
            this.chk73 = new GidControls.GCCheckBox();
            this.chk63 = new GidControls.GCCheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chk72 = new GidControls.GCCheckBox();
            this.chk57 = new GidControls.GCCheckBox();
            this.chk84 = new GidControls.GCCheckBox();
            this.chk80 = new GidControls.GCCheckBox();
            this.chk56 = new GidControls.GCCheckBox();
            this.chk55 = new GidControls.GCCheckBox();
            this.chk53 = new GidControls.GCCheckBox();
            this.chk54 = new GidControls.GCCheckBox();
            this.chk52 = new GidControls.GCCheckBox();
            this.chk51 = new GidControls.GCCheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chk68 = new GidControls.GCCheckBox();
            this.chk85 = new GidControls.GCCheckBox();
            this.chk91 = new GidControls.GCCheckBox();
            this.chk83 = new GidControls.GCCheckBox();
            this.chk75 = new GidControls.GCCheckBox();
            this.chk81 = new GidControls.GCCheckBox();
            this.chk67 = new GidControls.GCCheckBox();
            this.chk59 = new GidControls.GCCheckBox();
            this.chk74 = new GidControls.GCCheckBox();
            this.chk62 = new GidControls.GCCheckBox();
            this.chk61 = new GidControls.GCCheckBox();
            this.chk60 = new GidControls.GCCheckBox();
            this.chk70 = new GidControls.GCCheckBox();
            this.chk58 = new GidControls.GCCheckBox();
            this.chk90 = new GidControls.GCCheckBox();
            this.chk89 = new GidControls.GCCheckBox();
            this.chk88 = new GidControls.GCCheckBox();
            this.chk87 = new GidControls.GCCheckBox();
            this.chk86 = new GidControls.GCCheckBox();
            this.chk50 = new GidControls.GCCheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.chk65 = new GidControls.GCCheckBox();
            this.chk93 = new GidControls.GCCheckBox();
            this.chk94 = new GidControls.GCCheckBox();
            this.chk95 = new GidControls.GCCheckBox();
            this.chk96 = new GidControls.GCCheckBox();
            this.chk97 = new GidControls.GCCheckBox();
            this.chk98 = new GidControls.GCCheckBox();
            this.chk99 = new GidControls.GCCheckBox();
            this.chk100 = new GidControls.GCCheckBox();
            this.chk101 = new GidControls.GCCheckBox();
            this.chk102 = new GidControls.GCCheckBox();
            this.chk103 = new GidControls.GCCheckBox();
            this.labelRed = new System.Windows.Forms.Label();
            this.labelYellow = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.titleLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.configPanel.SuspendLayout();
            this.licenceLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleLayoutPanel
            // 
            this.titleLayoutPanel.CausesValidation = false;
            this.titleLayoutPanel.ColumnCount = 2;
            this.titleLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.titleLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.titleLayoutPanel.Controls.Add(this.logoPictureBox, 0, 0);
            this.titleLayoutPanel.Controls.Add(this.titleLabel, 1, 0);
            this.titleLayoutPanel.Controls.Add(this.labelPsName, 1, 1);
            this.titleLayoutPanel.Controls.Add(this.copyRightlabel, 0, 1);
            this.titleLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.titleLayoutPanel.Name = "titleLayoutPanel";
            this.titleLayoutPanel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.titleLayoutPanel.RowCount = 3;
            this.titleLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.titleLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.titleLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.titleLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.titleLayoutPanel.Size = new System.Drawing.Size(1302, 106);
            this.titleLayoutPanel.TabIndex = 0;
            this.titleLayoutPanel.CellPaint += titleLayoutPanel_CellPaint;
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("logoPictureBox.Image")));
            this.logoPictureBox.Location = new System.Drawing.Point(13, 3);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(216, 60);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.logoPictureBox.TabIndex = 0;
            this.logoPictureBox.TabStop = false;
            // 
            // titleLabel
            // 
            this.titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(602, 0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(320, 66);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "Activation de licence de GiD";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelPsName
            // 
            this.labelPsName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPsName.AutoSize = true;
            this.labelPsName.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPsName.Location = new System.Drawing.Point(235, 66);
            this.labelPsName.Name = "labelPsName";
            this.labelPsName.Size = new System.Drawing.Size(1054, 25);
            this.labelPsName.TabIndex = 2;
            this.labelPsName.Text = "Cabinet du Dr XXX";
            this.labelPsName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // copyRightlabel
            // 
            this.copyRightlabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.copyRightlabel.AutoSize = true;
            this.copyRightlabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.copyRightlabel.ForeColor = System.Drawing.Color.Silver;
            this.copyRightlabel.Location = new System.Drawing.Point(13, 66);
            this.copyRightlabel.Name = "copyRightlabel";
            this.copyRightlabel.Size = new System.Drawing.Size(216, 25);
            this.copyRightlabel.TabIndex = 2;
            this.copyRightlabel.Text = "Copyright ©  Logiciels Exemple 1990-2023";
            this.copyRightlabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnActivate
            // 
            this.btnActivate.AllowAnimations = true;
            this.btnActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnActivate.AutoSize = true;
            this.btnActivate.BackColor = System.Drawing.Color.Transparent;
            this.btnActivate.CausesValidation = false;
            this.tableLayoutPanel1.SetColumnSpan(this.btnActivate, 2);
            this.btnActivate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnActivate.Location = new System.Drawing.Point(562, 33);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.RoundedCornersMask = ((byte)(15));
            this.btnActivate.RoundedCornersRadius = 10;
            this.btnActivate.Size = new System.Drawing.Size(177, 47);
            this.btnActivate.TabIndex = 2;
            this.btnActivate.Text = "Activer la licence";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.VIBlendTheme = VIBLEND_THEME.DESERT;
            this.btnActivate.Click += btnActivate_Click;
            // 
            // configPanel
            // 
            this.configPanel.Controls.Add(this.tbPsFName);
            this.configPanel.Controls.Add(this.lblPsFName);
            this.configPanel.Controls.Add(this.tbPsLName);
            this.configPanel.Controls.Add(this.lblPsLName);
            this.configPanel.Controls.Add(this.lblChangePs);
            this.configPanel.Controls.Add(this.chkAllUser);
            this.configPanel.Controls.Add(this.radioAgendaNo);
            this.configPanel.Controls.Add(this.radioAgendaOui);
            this.configPanel.Controls.Add(this.labelAgenda);
            this.configPanel.Controls.Add(this.cmbVersion);
            this.configPanel.Controls.Add(this.labelVersion);
            this.configPanel.Controls.Add(this.dtpLicenceDate);
            this.configPanel.Controls.Add(this.labelDateEnd);
            this.configPanel.Controls.Add(this.cmbConfig);
            this.configPanel.Controls.Add(this.labelConfig);
            this.configPanel.Controls.Add(this.cmbNumPs);
            this.configPanel.Controls.Add(this.labelNumPs);
            this.configPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.configPanel.Location = new System.Drawing.Point(0, 106);
            this.configPanel.Name = "configPanel";
            this.configPanel.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.configPanel.Size = new System.Drawing.Size(1302, 144);
            this.configPanel.TabIndex = 3;
            this.configPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.configPanel_Paint);
            // 
            // tbPsFName
            // 
            this.tbPsFName.Location = new System.Drawing.Point(948, 61);
            this.tbPsFName.Name = "tbPsFName";
            this.tbPsFName.Size = new System.Drawing.Size(327, 27);
            this.tbPsFName.TabIndex = 16;
            this.tbPsFName.TextChanged += new System.EventHandler(this.tbPsFName_TextChanged);
            // 
            // lblPsFName
            // 
            this.lblPsFName.AutoSize = true;
            this.lblPsFName.Location = new System.Drawing.Point(766, 64);
            this.lblPsFName.Name = "lblPsFName";
            this.lblPsFName.Size = new System.Drawing.Size(172, 20);
            this.lblPsFName.TabIndex = 15;
            this.lblPsFName.Text = "Nouveau prénom du PS :";
            // 
            // tbPsLName
            // 
            this.tbPsLName.Location = new System.Drawing.Point(415, 59);
            this.tbPsLName.Name = "tbPsLName";
            this.tbPsLName.Size = new System.Drawing.Size(327, 27);
            this.tbPsLName.TabIndex = 14;
            this.tbPsLName.TextChanged += new System.EventHandler(this.tbPsLName_TextChanged);
            // 
            // lblPsLName
            // 
            this.lblPsLName.AutoSize = true;
            this.lblPsLName.Location = new System.Drawing.Point(250, 64);
            this.lblPsLName.Name = "lblPsLName";
            this.lblPsLName.Size = new System.Drawing.Size(150, 20);
            this.lblPsLName.TabIndex = 13;
            this.lblPsLName.Text = "Nouveau nom du PS :";
            // 
            // lblChangePs
            // 
            this.lblChangePs.AutoSize = true;
            this.lblChangePs.Location = new System.Drawing.Point(18, 64);
            this.lblChangePs.Name = "lblChangePs";
            this.lblChangePs.Size = new System.Drawing.Size(175, 20);
            this.lblChangePs.TabIndex = 12;
            this.lblChangePs.Text = "Changement du Praticien";
            // 
            // chkAllUser
            // 
            this.chkAllUser.AutoSize = true;
            this.chkAllUser.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chkAllUser.Location = new System.Drawing.Point(770, 102);
            this.chkAllUser.MinimumSize = new System.Drawing.Size(0, 21);
            this.chkAllUser.Name = "chkAllUser";
            this.chkAllUser.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chkAllUser.Size = new System.Drawing.Size(307, 24);
            this.chkAllUser.TabIndex = 11;
            this.chkAllUser.Text = "Activer la licence pour tous les praticiens";
            this.chkAllUser.UnCheckedColor = System.Drawing.Color.Gray;
            this.chkAllUser.UseVisualStyleBackColor = true;
            // 
            // radioAgendaNo
            // 
            this.radioAgendaNo.AutoSize = true;
            this.radioAgendaNo.CheckedColor = System.Drawing.Color.LimeGreen;
            this.radioAgendaNo.Location = new System.Drawing.Point(165, 107);
            this.radioAgendaNo.MinimumSize = new System.Drawing.Size(0, 21);
            this.radioAgendaNo.Name = "radioAgendaNo";
            this.radioAgendaNo.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.radioAgendaNo.Size = new System.Drawing.Size(65, 24);
            this.radioAgendaNo.TabIndex = 10;
            this.radioAgendaNo.TabStop = true;
            this.radioAgendaNo.Text = "Non";
            this.radioAgendaNo.UnCheckedColor = System.Drawing.Color.Gray;
            this.radioAgendaNo.UseVisualStyleBackColor = true;
            this.radioAgendaNo.CheckedChanged += new System.EventHandler(this.radioAgendaNo_CheckedChanged);
            // 
            // radioAgendaOui
            // 
            this.radioAgendaOui.AutoSize = true;
            this.radioAgendaOui.CheckedColor = System.Drawing.Color.Lime;
            this.radioAgendaOui.Location = new System.Drawing.Point(89, 107);
            this.radioAgendaOui.MinimumSize = new System.Drawing.Size(0, 21);
            this.radioAgendaOui.Name = "radioAgendaOui";
            this.radioAgendaOui.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.radioAgendaOui.Size = new System.Drawing.Size(60, 24);
            this.radioAgendaOui.TabIndex = 9;
            this.radioAgendaOui.TabStop = true;
            this.radioAgendaOui.Text = "Oui";
            this.radioAgendaOui.UnCheckedColor = System.Drawing.Color.Gray;
            this.radioAgendaOui.UseVisualStyleBackColor = true;
            this.radioAgendaOui.CheckedChanged += new System.EventHandler(this.radioAgendaOui_CheckedChanged);
            // 
            // labelAgenda
            // 
            this.labelAgenda.AutoSize = true;
            this.labelAgenda.Location = new System.Drawing.Point(17, 108);
            this.labelAgenda.Name = "labelAgenda";
            this.labelAgenda.Size = new System.Drawing.Size(68, 20);
            this.labelAgenda.TabIndex = 8;
            this.labelAgenda.Text = "Agenda :";
            // 
            // cmbVersion
            // 
            this.cmbVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVersion.FormattingEnabled = true;
            this.cmbVersion.Location = new System.Drawing.Point(415, 12);
            this.cmbVersion.Name = "cmbVersion";
            this.cmbVersion.Size = new System.Drawing.Size(327, 28);
            this.cmbVersion.TabIndex = 7;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(250, 15);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(114, 20);
            this.labelVersion.TabIndex = 6;
            this.labelVersion.Text = "Version de GiD :";
            // 
            // dtpLicenceDate
            // 
            this.dtpLicenceDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpLicenceDate.Location = new System.Drawing.Point(415, 102);
            this.dtpLicenceDate.MinDate = new System.DateTime(2020, 1, 1, 0, 0, 0, 0);
            this.dtpLicenceDate.Name = "dtpLicenceDate";
            this.dtpLicenceDate.Size = new System.Drawing.Size(327, 27);
            this.dtpLicenceDate.TabIndex = 5;
            // 
            // labelDateEnd
            // 
            this.labelDateEnd.AutoSize = true;
            this.labelDateEnd.Location = new System.Drawing.Point(250, 107);
            this.labelDateEnd.Name = "labelDateEnd";
            this.labelDateEnd.Size = new System.Drawing.Size(161, 20);
            this.labelDateEnd.TabIndex = 4;
            this.labelDateEnd.Text = "Date de fin de licence :";
            // 
            // cmbConfig
            // 
            this.cmbConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConfig.FormattingEnabled = true;
            this.cmbConfig.Location = new System.Drawing.Point(948, 11);
            this.cmbConfig.Name = "cmbConfig";
            this.cmbConfig.Size = new System.Drawing.Size(327, 28);
            this.cmbConfig.TabIndex = 3;
            this.cmbConfig.SelectedIndexChanged += new System.EventHandler(this.cmbConfig_SelectedIndexChanged);
            // 
            // labelConfig
            // 
            this.labelConfig.AutoSize = true;
            this.labelConfig.Location = new System.Drawing.Point(766, 14);
            this.labelConfig.Name = "labelConfig";
            this.labelConfig.Size = new System.Drawing.Size(157, 20);
            this.labelConfig.TabIndex = 2;
            this.labelConfig.Text = "Configuration de GiD :";
            // 
            // cmbNumPs
            // 
            this.cmbNumPs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNumPs.FormattingEnabled = true;
            this.cmbNumPs.Location = new System.Drawing.Point(132, 12);
            this.cmbNumPs.Name = "cmbNumPs";
            this.cmbNumPs.Size = new System.Drawing.Size(84, 28);
            this.cmbNumPs.TabIndex = 1;
            this.cmbNumPs.SelectedIndexChanged += new System.EventHandler(this.cmbNumPs_SelectedIndexChanged);
            // 
            // labelNumPs
            // 
            this.labelNumPs.AutoSize = true;
            this.labelNumPs.Location = new System.Drawing.Point(17, 14);
            this.labelNumPs.Name = "labelNumPs";
            this.labelNumPs.Size = new System.Drawing.Size(115, 20);
            this.labelNumPs.TabIndex = 0;
            this.labelNumPs.Text = "N° du Praticien :";
            // 
            // licenceLayoutPanel
            // 
            this.licenceLayoutPanel.AutoScroll = true;
            this.licenceLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.licenceLayoutPanel.ColumnCount = 4;
            this.licenceLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.licenceLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.licenceLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.licenceLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.licenceLayoutPanel.Controls.Add(this.chk78, 3, 4);
            this.licenceLayoutPanel.Controls.Add(this.chk77, 3, 3);
            this.licenceLayoutPanel.Controls.Add(this.chk76, 3, 2);
            this.licenceLayoutPanel.Controls.Add(this.label1, 3, 1);
            this.licenceLayoutPanel.Controls.Add(this.chk66, 2, 10);
            this.licenceLayoutPanel.Controls.Add(this.chk64, 2, 9);
            this.licenceLayoutPanel.Controls.Add(this.chk82, 2, 8);
            this.licenceLayoutPanel.Controls.Add(this.chk79, 2, 7);
            this.licenceLayoutPanel.Controls.Add(this.chk71, 2, 6);
            this.licenceLayoutPanel.Controls.Add(this.chk69, 2, 5);
            this.licenceLayoutPanel.Controls.Add(this.chk92, 2, 4);
            this.licenceLayoutPanel.Controls.Add(this.chk73, 2, 3);
            this.licenceLayoutPanel.Controls.Add(this.chk63, 2, 2);
            this.licenceLayoutPanel.Controls.Add(this.label2, 2, 1);
            this.licenceLayoutPanel.Controls.Add(this.chk72, 1, 11);
            this.licenceLayoutPanel.Controls.Add(this.chk57, 1, 10);
            this.licenceLayoutPanel.Controls.Add(this.chk84, 1, 9);
            this.licenceLayoutPanel.Controls.Add(this.chk80, 1, 8);
            this.licenceLayoutPanel.Controls.Add(this.chk56, 1, 7);
            this.licenceLayoutPanel.Controls.Add(this.chk55, 1, 6);
            this.licenceLayoutPanel.Controls.Add(this.chk53, 1, 5);
            this.licenceLayoutPanel.Controls.Add(this.chk54, 1, 4);
            this.licenceLayoutPanel.Controls.Add(this.chk52, 1, 3);
            this.licenceLayoutPanel.Controls.Add(this.chk51, 1, 2);
            this.licenceLayoutPanel.Controls.Add(this.label3, 1, 1);
            this.licenceLayoutPanel.Controls.Add(this.chk68, 0, 21);
            this.licenceLayoutPanel.Controls.Add(this.chk85, 0, 20);
            this.licenceLayoutPanel.Controls.Add(this.chk91, 0, 19);
            this.licenceLayoutPanel.Controls.Add(this.chk83, 0, 18);
            this.licenceLayoutPanel.Controls.Add(this.chk75, 0, 17);
            this.licenceLayoutPanel.Controls.Add(this.chk81, 0, 16);
            this.licenceLayoutPanel.Controls.Add(this.chk67, 0, 15);
            this.licenceLayoutPanel.Controls.Add(this.chk59, 0, 14);
            this.licenceLayoutPanel.Controls.Add(this.chk74, 0, 13);
            this.licenceLayoutPanel.Controls.Add(this.chk62, 0, 12);
            this.licenceLayoutPanel.Controls.Add(this.chk61, 0, 11);
            this.licenceLayoutPanel.Controls.Add(this.chk60, 0, 10);
            this.licenceLayoutPanel.Controls.Add(this.chk70, 0, 9);
            this.licenceLayoutPanel.Controls.Add(this.chk58, 0, 8);
            this.licenceLayoutPanel.Controls.Add(this.chk90, 0, 7);
            this.licenceLayoutPanel.Controls.Add(this.chk89, 0, 6);
            this.licenceLayoutPanel.Controls.Add(this.chk88, 0, 5);
            this.licenceLayoutPanel.Controls.Add(this.chk87, 0, 4);
            this.licenceLayoutPanel.Controls.Add(this.chk86, 0, 3);
            this.licenceLayoutPanel.Controls.Add(this.chk50, 0, 2);
            this.licenceLayoutPanel.Controls.Add(this.label4, 0, 1);
            this.licenceLayoutPanel.Controls.Add(this.label5, 3, 6);
            this.licenceLayoutPanel.Controls.Add(this.chk65, 2, 11);
            this.licenceLayoutPanel.Controls.Add(this.chk93, 3, 7);
            this.licenceLayoutPanel.Controls.Add(this.chk94, 3, 8);
            this.licenceLayoutPanel.Controls.Add(this.chk95, 3, 9);
            this.licenceLayoutPanel.Controls.Add(this.chk96, 3, 10);
            this.licenceLayoutPanel.Controls.Add(this.chk97, 3, 11);
            this.licenceLayoutPanel.Controls.Add(this.chk98, 3, 12);
            this.licenceLayoutPanel.Controls.Add(this.chk99, 3, 13);
            this.licenceLayoutPanel.Controls.Add(this.chk100, 3, 14);
            this.licenceLayoutPanel.Controls.Add(this.chk101, 3, 15);
            this.licenceLayoutPanel.Controls.Add(this.chk102, 3, 16);
            this.licenceLayoutPanel.Controls.Add(this.chk103, 3, 17);
            this.licenceLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenceLayoutPanel.Location = new System.Drawing.Point(0, 250);
            this.licenceLayoutPanel.Name = "licenceLayoutPanel";
            this.licenceLayoutPanel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.licenceLayoutPanel.RowCount = 22;
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.licenceLayoutPanel.Size = new System.Drawing.Size(1302, 654);
            this.licenceLayoutPanel.TabIndex = 4;
            this.licenceLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.licenceLayoutPanel_CellPaint);
            // 
            // chk78
            // 
            this.chk78.AutoSize = true;
            this.chk78.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk78.Location = new System.Drawing.Point(852, 98);
            this.chk78.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk78.Name = "chk78";
            this.chk78.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk78.Size = new System.Drawing.Size(236, 24);
            this.chk78.TabIndex = 38;
            this.chk78.Tag = "78";
            this.chk78.Text = "Fusion des images dans le TTx";
            this.chk78.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk78.UseVisualStyleBackColor = true;
            // 
            // chk77
            // 
            this.chk77.AutoSize = true;
            this.chk77.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk77.Location = new System.Drawing.Point(852, 68);
            this.chk77.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk77.Name = "chk77";
            this.chk77.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk77.Size = new System.Drawing.Size(245, 24);
            this.chk77.TabIndex = 37;
            this.chk77.Tag = "77";
            this.chk77.Text = "Création des emails dans le TTx";
            this.chk77.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk77.UseVisualStyleBackColor = true;
            // 
            // chk76
            // 
            this.chk76.AutoSize = true;
            this.chk76.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk76.Location = new System.Drawing.Point(852, 38);
            this.chk76.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk76.Name = "chk76";
            this.chk76.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk76.Size = new System.Drawing.Size(206, 24);
            this.chk76.TabIndex = 39;
            this.chk76.Tag = "76";
            this.chk76.Text = "Correction d\'orthographe";
            this.chk76.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk76.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.SandyBrown;
            this.label1.Location = new System.Drawing.Point(852, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(194, 30);
            this.label1.TabIndex = 49;
            this.label1.Text = "Options Traitement de texte";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chk66
            // 
            this.chk66.AutoSize = true;
            this.chk66.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk66.Location = new System.Drawing.Point(582, 278);
            this.chk66.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk66.Name = "chk66";
            this.chk66.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk66.Size = new System.Drawing.Size(160, 24);
            this.chk66.TabIndex = 33;
            this.chk66.Tag = "66";
            this.chk66.Text = "Journal des appels";
            this.chk66.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk66.UseVisualStyleBackColor = true;
            // 
            // chk64
            // 
            this.chk64.AutoSize = true;
            this.chk64.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk64.Location = new System.Drawing.Point(582, 248);
            this.chk64.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk64.Name = "chk64";
            this.chk64.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk64.Size = new System.Drawing.Size(171, 24);
            this.chk64.TabIndex = 34;
            this.chk64.Tag = "64";
            this.chk64.Text = "Gid Instant Message";
            this.chk64.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk64.UseVisualStyleBackColor = true;
            // 
            // chk82
            // 
            this.chk82.AutoSize = true;
            this.chk82.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk82.Location = new System.Drawing.Point(582, 218);
            this.chk82.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk82.Name = "chk82";
            this.chk82.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk82.Size = new System.Drawing.Size(123, 24);
            this.chk82.TabIndex = 36;
            this.chk82.Tag = "82";
            this.chk82.Text = "Service ADRi";
            this.chk82.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk82.UseVisualStyleBackColor = true;
            // 
            // chk79
            // 
            this.chk79.AutoSize = true;
            this.chk79.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk79.Location = new System.Drawing.Point(582, 188);
            this.chk79.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk79.Name = "chk79";
            this.chk79.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk79.Size = new System.Drawing.Size(113, 24);
            this.chk79.TabIndex = 35;
            this.chk79.Tag = "79";
            this.chk79.Text = "Plges libres";
            this.chk79.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk79.UseVisualStyleBackColor = true;
            // 
            // chk71
            // 
            this.chk71.AutoSize = true;
            this.chk71.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk71.Location = new System.Drawing.Point(582, 158);
            this.chk71.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk71.Name = "chk71";
            this.chk71.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk71.Size = new System.Drawing.Size(264, 24);
            this.chk71.TabIndex = 28;
            this.chk71.Tag = "71";
            this.chk71.Text = "Tableau de bord - Correspondants";
            this.chk71.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk71.UseVisualStyleBackColor = true;
            // 
            // chk69
            // 
            this.chk69.AutoSize = true;
            this.chk69.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk69.Location = new System.Drawing.Point(582, 128);
            this.chk69.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk69.Name = "chk69";
            this.chk69.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk69.Size = new System.Drawing.Size(176, 24);
            this.chk69.TabIndex = 29;
            this.chk69.Tag = "69";
            this.chk69.Text = "Tableau de bord - PS";
            this.chk69.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk69.UseVisualStyleBackColor = true;
            // 
            // chk92
            // 
            this.chk92.AutoSize = true;
            this.chk92.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk92.Location = new System.Drawing.Point(582, 98);
            this.chk92.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk92.Name = "chk92";
            this.chk92.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk92.Size = new System.Drawing.Size(136, 24);
            this.chk92.TabIndex = 40;
            this.chk92.Tag = "92";
            this.chk92.Text = "Carton de RDV";
            this.chk92.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk92.UseVisualStyleBackColor = true;
            // 
            // chk73
            // 
            this.chk73.AutoSize = true;
            this.chk73.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk73.Location = new System.Drawing.Point(582, 68);
            this.chk73.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk73.Name = "chk73";
            this.chk73.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk73.Size = new System.Drawing.Size(167, 24);
            this.chk73.TabIndex = 31;
            this.chk73.Tag = "73";
            this.chk73.Text = "Historique des RDV";
            this.chk73.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk73.UseVisualStyleBackColor = true;
            // 
            // chk63
            // 
            this.chk63.AutoSize = true;
            this.chk63.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk63.Location = new System.Drawing.Point(582, 38);
            this.chk63.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk63.Name = "chk63";
            this.chk63.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk63.Size = new System.Drawing.Size(90, 24);
            this.chk63.TabIndex = 30;
            this.chk63.Tag = "63";
            this.chk63.Text = "Agenda";
            this.chk63.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk63.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.SandyBrown;
            this.label2.Location = new System.Drawing.Point(582, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(117, 30);
            this.label2.TabIndex = 50;
            this.label2.Text = "Options Agenda";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chk72
            // 
            this.chk72.AutoSize = true;
            this.chk72.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk72.Location = new System.Drawing.Point(354, 308);
            this.chk72.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk72.Name = "chk72";
            this.chk72.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk72.Size = new System.Drawing.Size(222, 24);
            this.chk72.TabIndex = 24;
            this.chk72.Tag = "72";
            this.chk72.Text = "Zoom/comparaison images";
            this.chk72.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk72.UseVisualStyleBackColor = true;
            // 
            // chk57
            // 
            this.chk57.AutoSize = true;
            this.chk57.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk57.Location = new System.Drawing.Point(354, 278);
            this.chk57.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk57.Name = "chk57";
            this.chk57.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk57.Size = new System.Drawing.Size(104, 24);
            this.chk57.TabIndex = 25;
            this.chk57.Tag = "57";
            this.chk57.Text = "Panorama";
            this.chk57.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk57.UseVisualStyleBackColor = true;
            // 
            // chk84
            // 
            this.chk84.AutoSize = true;
            this.chk84.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk84.Location = new System.Drawing.Point(354, 248);
            this.chk84.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk84.Name = "chk84";
            this.chk84.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk84.Size = new System.Drawing.Size(162, 24);
            this.chk84.TabIndex = 23;
            this.chk84.Tag = "84";
            this.chk84.Text = "Empreinte optique";
            this.chk84.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk84.UseVisualStyleBackColor = true;
            // 
            // chk80
            // 
            this.chk80.AutoSize = true;
            this.chk80.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk80.Location = new System.Drawing.Point(354, 218);
            this.chk80.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk80.Name = "chk80";
            this.chk80.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk80.Size = new System.Drawing.Size(77, 24);
            this.chk80.TabIndex = 22;
            this.chk80.Tag = "80";
            this.chk80.Text = "Vidéo";
            this.chk80.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk80.UseVisualStyleBackColor = true;
            // 
            // chk56
            // 
            this.chk56.AutoSize = true;
            this.chk56.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk56.Location = new System.Drawing.Point(354, 188);
            this.chk56.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk56.Name = "chk56";
            this.chk56.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk56.Size = new System.Drawing.Size(93, 24);
            this.chk56.TabIndex = 21;
            this.chk56.Tag = "56";
            this.chk56.Text = "Céphalo";
            this.chk56.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk56.UseVisualStyleBackColor = true;
            // 
            // chk55
            // 
            this.chk55.AutoSize = true;
            this.chk55.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk55.Location = new System.Drawing.Point(354, 158);
            this.chk55.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk55.Name = "chk55";
            this.chk55.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk55.Size = new System.Drawing.Size(93, 24);
            this.chk55.TabIndex = 20;
            this.chk55.Tag = "55";
            this.chk55.Text = "Pano 3D";
            this.chk55.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk55.UseVisualStyleBackColor = true;
            // 
            // chk53
            // 
            this.chk53.AutoSize = true;
            this.chk53.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk53.Location = new System.Drawing.Point(354, 128);
            this.chk53.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk53.Name = "chk53";
            this.chk53.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk53.Size = new System.Drawing.Size(93, 24);
            this.chk53.TabIndex = 19;
            this.chk53.Tag = "53";
            this.chk53.Text = "Pano 2D";
            this.chk53.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk53.UseVisualStyleBackColor = true;
            // 
            // chk54
            // 
            this.chk54.AutoSize = true;
            this.chk54.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk54.Location = new System.Drawing.Point(354, 98);
            this.chk54.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk54.Name = "chk54";
            this.chk54.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk54.Size = new System.Drawing.Size(173, 24);
            this.chk54.TabIndex = 18;
            this.chk54.Tag = "54";
            this.chk54.Text = "Scan des documents";
            this.chk54.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk54.UseVisualStyleBackColor = true;
            // 
            // chk52
            // 
            this.chk52.AutoSize = true;
            this.chk52.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk52.Location = new System.Drawing.Point(354, 68);
            this.chk52.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk52.Name = "chk52";
            this.chk52.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk52.Size = new System.Drawing.Size(83, 24);
            this.chk52.TabIndex = 17;
            this.chk52.Tag = "52";
            this.chk52.Text = "Photos";
            this.chk52.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk52.UseVisualStyleBackColor = true;
            // 
            // chk51
            // 
            this.chk51.AutoSize = true;
            this.chk51.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk51.Location = new System.Drawing.Point(354, 38);
            this.chk51.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk51.Name = "chk51";
            this.chk51.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk51.Size = new System.Drawing.Size(145, 24);
            this.chk51.TabIndex = 16;
            this.chk51.Tag = "51";
            this.chk51.Text = "Rétroalvéolaires";
            this.chk51.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk51.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.SandyBrown;
            this.label3.Location = new System.Drawing.Point(354, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(124, 30);
            this.label3.TabIndex = 51;
            this.label3.Text = "Options Imagerie";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chk68
            // 
            this.chk68.AutoSize = true;
            this.chk68.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk68.Location = new System.Drawing.Point(13, 608);
            this.chk68.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk68.Name = "chk68";
            this.chk68.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk68.Size = new System.Drawing.Size(116, 24);
            this.chk68.TabIndex = 40;
            this.chk68.Tag = "68";
            this.chk68.Text = "Sauvegarde";
            this.chk68.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk68.UseVisualStyleBackColor = true;
            // 
            // chk85
            // 
            this.chk85.AutoSize = true;
            this.chk85.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk85.Location = new System.Drawing.Point(13, 578);
            this.chk85.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk85.Name = "chk85";
            this.chk85.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk85.Size = new System.Drawing.Size(114, 24);
            this.chk85.TabIndex = 26;
            this.chk85.Tag = "85";
            this.chk85.Text = "Gid Actions";
            this.chk85.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk85.UseVisualStyleBackColor = true;
            // 
            // chk91
            // 
            this.chk91.AutoSize = true;
            this.chk91.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk91.Location = new System.Drawing.Point(13, 548);
            this.chk91.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk91.Name = "chk91";
            this.chk91.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk91.Size = new System.Drawing.Size(146, 24);
            this.chk91.TabIndex = 41;
            this.chk91.Tag = "91";
            this.chk91.Text = "Logo du cabinet";
            this.chk91.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk91.UseVisualStyleBackColor = true;
            // 
            // chk83
            // 
            this.chk83.AutoSize = true;
            this.chk83.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk83.Location = new System.Drawing.Point(13, 518);
            this.chk83.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk83.Name = "chk83";
            this.chk83.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk83.Size = new System.Drawing.Size(172, 24);
            this.chk83.TabIndex = 27;
            this.chk83.Tag = "83";
            this.chk83.Text = "Signature PS/Patient";
            this.chk83.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk83.UseVisualStyleBackColor = true;
            // 
            // chk75
            // 
            this.chk75.AutoSize = true;
            this.chk75.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk75.Location = new System.Drawing.Point(13, 488);
            this.chk75.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk75.Name = "chk75";
            this.chk75.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk75.Size = new System.Drawing.Size(292, 24);
            this.chk75.TabIndex = 10;
            this.chk75.Tag = "75";
            this.chk75.Text = "PDF/Emails/Courriers/Fichiers attachés";
            this.chk75.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk75.UseVisualStyleBackColor = true;
            // 
            // chk81
            // 
            this.chk81.AutoSize = true;
            this.chk81.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk81.Location = new System.Drawing.Point(13, 458);
            this.chk81.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk81.Name = "chk81";
            this.chk81.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk81.Size = new System.Drawing.Size(275, 24);
            this.chk81.TabIndex = 9;
            this.chk81.Tag = "81";
            this.chk81.Text = "Tableau de bord (Charte graphique)";
            this.chk81.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk81.UseVisualStyleBackColor = true;
            // 
            // chk67
            // 
            this.chk67.AutoSize = true;
            this.chk67.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk67.Location = new System.Drawing.Point(13, 428);
            this.chk67.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk67.Name = "chk67";
            this.chk67.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk67.Size = new System.Drawing.Size(142, 24);
            this.chk67.TabIndex = 8;
            this.chk67.Tag = "67";
            this.chk67.Text = "Outils de dessin";
            this.chk67.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk67.UseVisualStyleBackColor = true;
            // 
            // chk59
            // 
            this.chk59.AutoSize = true;
            this.chk59.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk59.Location = new System.Drawing.Point(13, 398);
            this.chk59.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk59.Name = "chk59";
            this.chk59.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk59.Size = new System.Drawing.Size(159, 24);
            this.chk59.TabIndex = 7;
            this.chk59.TabStop = false;
            this.chk59.Tag = "59";
            this.chk59.Text = "Gestion des stocks";
            this.chk59.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk59.UseVisualStyleBackColor = true;
            // 
            // chk74
            // 
            this.chk74.AutoSize = true;
            this.chk74.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk74.Location = new System.Drawing.Point(13, 368);
            this.chk74.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk74.Name = "chk74";
            this.chk74.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk74.Size = new System.Drawing.Size(221, 24);
            this.chk74.TabIndex = 6;
            this.chk74.Tag = "74";
            this.chk74.Text = "Gestion des correspondants";
            this.chk74.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk74.UseVisualStyleBackColor = true;
            // 
            // chk62
            // 
            this.chk62.AutoSize = true;
            this.chk62.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk62.Location = new System.Drawing.Point(13, 338);
            this.chk62.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk62.Name = "chk62";
            this.chk62.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk62.Size = new System.Drawing.Size(115, 24);
            this.chk62.TabIndex = 5;
            this.chk62.Tag = "62";
            this.chk62.Text = "Formulaires";
            this.chk62.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk62.UseVisualStyleBackColor = true;
            // 
            // chk61
            // 
            this.chk61.AutoSize = true;
            this.chk61.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk61.Location = new System.Drawing.Point(13, 308);
            this.chk61.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk61.Name = "chk61";
            this.chk61.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk61.Size = new System.Drawing.Size(335, 24);
            this.chk61.TabIndex = 4;
            this.chk61.Tag = "61";
            this.chk61.Text = "Emails ancienne version (permet de recevoir)";
            this.chk61.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk61.UseVisualStyleBackColor = true;
            // 
            // chk60
            // 
            this.chk60.AutoSize = true;
            this.chk60.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk60.Location = new System.Drawing.Point(13, 278);
            this.chk60.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk60.Name = "chk60";
            this.chk60.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk60.Size = new System.Drawing.Size(142, 24);
            this.chk60.TabIndex = 3;
            this.chk60.Tag = "60";
            this.chk60.Text = "Profil utilisateur";
            this.chk60.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk60.UseVisualStyleBackColor = true;
            // 
            // chk70
            // 
            this.chk70.AutoSize = true;
            this.chk70.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk70.Location = new System.Drawing.Point(13, 248);
            this.chk70.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk70.Name = "chk70";
            this.chk70.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk70.Size = new System.Drawing.Size(317, 24);
            this.chk70.TabIndex = 2;
            this.chk70.Tag = "70";
            this.chk70.Text = "Ventilation tiers payant dans fiche clinique";
            this.chk70.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk70.UseVisualStyleBackColor = true;
            // 
            // chk58
            // 
            this.chk58.AutoSize = true;
            this.chk58.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk58.Location = new System.Drawing.Point(13, 218);
            this.chk58.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk58.Name = "chk58";
            this.chk58.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk58.Size = new System.Drawing.Size(147, 24);
            this.chk58.TabIndex = 1;
            this.chk58.Tag = "58";
            this.chk58.Text = "Télétransmission";
            this.chk58.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk58.UseVisualStyleBackColor = true;
            // 
            // chk90
            // 
            this.chk90.AutoSize = true;
            this.chk90.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk90.Location = new System.Drawing.Point(13, 188);
            this.chk90.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk90.Name = "chk90";
            this.chk90.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk90.Size = new System.Drawing.Size(216, 24);
            this.chk90.TabIndex = 15;
            this.chk90.Tag = "90";
            this.chk90.Text = "PTT - Synthèse des séances";
            this.chk90.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk90.UseVisualStyleBackColor = true;
            // 
            // chk89
            // 
            this.chk89.AutoSize = true;
            this.chk89.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk89.Location = new System.Drawing.Point(13, 158);
            this.chk89.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk89.Name = "chk89";
            this.chk89.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk89.Size = new System.Drawing.Size(148, 24);
            this.chk89.TabIndex = 14;
            this.chk89.Tag = "89";
            this.chk89.Text = "PTT - Rentabilité";
            this.chk89.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk89.UseVisualStyleBackColor = true;
            // 
            // chk88
            // 
            this.chk88.AutoSize = true;
            this.chk88.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk88.Location = new System.Drawing.Point(13, 128);
            this.chk88.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk88.Name = "chk88";
            this.chk88.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk88.Size = new System.Drawing.Size(160, 24);
            this.chk88.TabIndex = 13;
            this.chk88.Tag = "88";
            this.chk88.Text = "Plan de traitement";
            this.chk88.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk88.UseVisualStyleBackColor = true;
            // 
            // chk87
            // 
            this.chk87.AutoSize = true;
            this.chk87.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk87.Location = new System.Drawing.Point(13, 98);
            this.chk87.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk87.Name = "chk87";
            this.chk87.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk87.Size = new System.Drawing.Size(154, 24);
            this.chk87.TabIndex = 12;
            this.chk87.Tag = "87";
            this.chk87.Text = "Modèles de devis";
            this.chk87.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk87.UseVisualStyleBackColor = true;
            // 
            // chk86
            // 
            this.chk86.AutoSize = true;
            this.chk86.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk86.Location = new System.Drawing.Point(13, 68);
            this.chk86.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk86.Name = "chk86";
            this.chk86.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk86.Size = new System.Drawing.Size(207, 24);
            this.chk86.TabIndex = 11;
            this.chk86.Tag = "86";
            this.chk86.Text = "Devis - entente financière";
            this.chk86.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk86.UseVisualStyleBackColor = true;
            // 
            // chk50
            // 
            this.chk50.AutoSize = true;
            this.chk50.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk50.Location = new System.Drawing.Point(13, 38);
            this.chk50.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk50.Name = "chk50";
            this.chk50.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk50.Size = new System.Drawing.Size(61, 24);
            this.chk50.TabIndex = 0;
            this.chk50.Tag = "50";
            this.chk50.Text = "Gid";
            this.chk50.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk50.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.SandyBrown;
            this.label4.Location = new System.Drawing.Point(13, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 30);
            this.label4.TabIndex = 52;
            this.label4.Text = "Options Gid";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.SandyBrown;
            this.label5.Location = new System.Drawing.Point(852, 155);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(141, 30);
            this.label5.TabIndex = 53;
            this.label5.Text = "Options Statistiques";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chk65
            // 
            this.chk65.AutoSize = true;
            this.chk65.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk65.Location = new System.Drawing.Point(582, 308);
            this.chk65.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk65.Name = "chk65";
            this.chk65.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk65.Size = new System.Drawing.Size(67, 24);
            this.chk65.TabIndex = 54;
            this.chk65.Tag = "65";
            this.chk65.Text = "SMS";
            this.chk65.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk65.UseVisualStyleBackColor = true;
            // 
            // chk93
            // 
            this.chk93.AutoSize = true;
            this.chk93.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk93.Location = new System.Drawing.Point(852, 188);
            this.chk93.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk93.Name = "chk93";
            this.chk93.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk93.Size = new System.Drawing.Size(255, 24);
            this.chk93.TabIndex = 32;
            this.chk93.Tag = "93";
            this.chk93.Text = "Statistiques actes : synthèse SNIR";
            this.chk93.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk93.UseVisualStyleBackColor = true;
            // 
            // chk94
            // 
            this.chk94.AutoSize = true;
            this.chk94.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk94.Location = new System.Drawing.Point(852, 218);
            this.chk94.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk94.Name = "chk94";
            this.chk94.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk94.Size = new System.Drawing.Size(263, 24);
            this.chk94.TabIndex = 55;
            this.chk94.Tag = "94";
            this.chk94.Text = "Statistiques actes : synthèse autres";
            this.chk94.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk94.UseVisualStyleBackColor = true;
            // 
            // chk95
            // 
            this.chk95.AutoSize = true;
            this.chk95.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk95.Location = new System.Drawing.Point(852, 248);
            this.chk95.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk95.Name = "chk95";
            this.chk95.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk95.Size = new System.Drawing.Size(190, 24);
            this.chk95.TabIndex = 56;
            this.chk95.Tag = "95";
            this.chk95.Text = "Statistiques actes : liste";
            this.chk95.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk95.UseVisualStyleBackColor = true;
            // 
            // chk96
            // 
            this.chk96.AutoSize = true;
            this.chk96.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk96.Location = new System.Drawing.Point(852, 278);
            this.chk96.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk96.Name = "chk96";
            this.chk96.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk96.Size = new System.Drawing.Size(207, 24);
            this.chk96.TabIndex = 57;
            this.chk96.Tag = "96";
            this.chk96.Text = "Statistiques actes : détails";
            this.chk96.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk96.UseVisualStyleBackColor = true;
            // 
            // chk97
            // 
            this.chk97.AutoSize = true;
            this.chk97.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk97.Location = new System.Drawing.Point(852, 308);
            this.chk97.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk97.Name = "chk97";
            this.chk97.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk97.Size = new System.Drawing.Size(219, 24);
            this.chk97.TabIndex = 58;
            this.chk97.Tag = "97";
            this.chk97.Text = "Statistiques devis : synthèse";
            this.chk97.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk97.UseVisualStyleBackColor = true;
            // 
            // chk98
            // 
            this.chk98.AutoSize = true;
            this.chk98.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk98.Location = new System.Drawing.Point(852, 338);
            this.chk98.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk98.Name = "chk98";
            this.chk98.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk98.Size = new System.Drawing.Size(190, 24);
            this.chk98.TabIndex = 59;
            this.chk98.Tag = "98";
            this.chk98.Text = "Statistiques devis : liste";
            this.chk98.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk98.UseVisualStyleBackColor = true;
            // 
            // chk99
            // 
            this.chk99.AutoSize = true;
            this.chk99.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk99.Location = new System.Drawing.Point(852, 368);
            this.chk99.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk99.Name = "chk99";
            this.chk99.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk99.Size = new System.Drawing.Size(207, 24);
            this.chk99.TabIndex = 60;
            this.chk99.Tag = "99";
            this.chk99.Text = "Statistiques devis : détails";
            this.chk99.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk99.UseVisualStyleBackColor = true;
            // 
            // chk100
            // 
            this.chk100.AutoSize = true;
            this.chk100.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk100.Location = new System.Drawing.Point(852, 398);
            this.chk100.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk100.Name = "chk100";
            this.chk100.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk100.Size = new System.Drawing.Size(282, 24);
            this.chk100.TabIndex = 61;
            this.chk100.Tag = "100";
            this.chk100.Text = "Statistiques devis : entente financière";
            this.chk100.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk100.UseVisualStyleBackColor = true;
            // 
            // chk101
            // 
            this.chk101.AutoSize = true;
            this.chk101.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk101.Location = new System.Drawing.Point(852, 428);
            this.chk101.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk101.Name = "chk101";
            this.chk101.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk101.Size = new System.Drawing.Size(209, 24);
            this.chk101.TabIndex = 62;
            this.chk101.Tag = "101";
            this.chk101.Text = "Statistiques PTT : synthèse";
            this.chk101.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk101.UseVisualStyleBackColor = true;
            // 
            // chk102
            // 
            this.chk102.AutoSize = true;
            this.chk102.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk102.Location = new System.Drawing.Point(852, 458);
            this.chk102.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk102.Name = "chk102";
            this.chk102.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk102.Size = new System.Drawing.Size(180, 24);
            this.chk102.TabIndex = 63;
            this.chk102.Tag = "102";
            this.chk102.Text = "Statistiques PTT : liste";
            this.chk102.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk102.UseVisualStyleBackColor = true;
            // 
            // chk103
            // 
            this.chk103.AutoSize = true;
            this.chk103.CheckedColor = System.Drawing.Color.MediumSlateBlue;
            this.chk103.Location = new System.Drawing.Point(852, 488);
            this.chk103.MinimumSize = new System.Drawing.Size(0, 21);
            this.chk103.Name = "chk103";
            this.chk103.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.chk103.Size = new System.Drawing.Size(197, 24);
            this.chk103.TabIndex = 64;
            this.chk103.Tag = "103";
            this.chk103.Text = "Statistiques PTT : détails";
            this.chk103.UnCheckedColor = System.Drawing.Color.Gray;
            this.chk103.UseVisualStyleBackColor = true;
            // 
            // labelRed
            // 
            this.labelRed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRed.AutoSize = true;
            this.labelRed.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRed.Location = new System.Drawing.Point(1042, 0);
            this.labelRed.Name = "labelRed";
            this.labelRed.Size = new System.Drawing.Size(257, 30);
            this.labelRed.TabIndex = 48;
            this.labelRed.Text = "Lignes rouges => Option non autorisée";
            this.labelRed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelYellow
            // 
            this.labelYellow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.labelYellow.AutoSize = true;
            this.labelYellow.Cursor = System.Windows.Forms.Cursors.No;
            this.labelYellow.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelYellow.Location = new System.Drawing.Point(3, 0);
            this.labelYellow.Name = "labelYellow";
            this.labelYellow.Size = new System.Drawing.Size(301, 30);
            this.labelYellow.TabIndex = 47;
            this.labelYellow.Text = "Lignes jaunes => Option achetée ou autorisée";
            this.labelYellow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.btnActivate, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelRed, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelYellow, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 908);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1302, 83);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(40,40,40);
            this.ClientSize = new System.Drawing.Size(1302, 991);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.licenceLayoutPanel);
            this.Controls.Add(this.configPanel);
            this.Controls.Add(this.titleLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Activation de licence de GiD";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.titleLayoutPanel.ResumeLayout(false);
            this.titleLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.configPanel.ResumeLayout(false);
            this.configPanel.PerformLayout();
            this.licenceLayoutPanel.ResumeLayout(false);
            this.licenceLayoutPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
