namespace ReportingDevis
{
  partial class MainForm
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel bottomPanel;
    private VIBlend.WinForms.Controls.vButton btnClose;
    private VIBlend.WinForms.Controls.vButton btnExport;
    private System.Windows.Forms.Label statusLabel;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.PictureBox logoPictureBox;
    private System.Windows.Forms.Label titleSearchlabel;
    private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
    private System.Windows.Forms.DataGridView dataGridView1;
    private System.Windows.Forms.Panel radioPanel;
    private GidControls.GCRadioButton radioEF;
    private GidControls.GCRadioButton radioDetails;
    private GidControls.GCRadioButton radioList;
    private GidControls.GCRadioButton radioSynthese;
    public System.Windows.Forms.TableLayoutPanel searchTableLayoutPanel;
    private VIBlend.WinForms.Controls.vButton btnNext;
    private VIBlend.WinForms.Controls.vButton btnPrevious;
    private System.Windows.Forms.Panel buttonPanel;
    private VIBlend.WinForms.Controls.vButton btnRefresh;
    private VIBlend.WinForms.Controls.vButton btnSave;
    private VIBlend.WinForms.Controls.vButton btnInitCriteria;
    private System.Windows.Forms.ContextMenuStrip contextSyntheseStrip;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
    public LiveCharts.WinForms.CartesianChart graphChart;
    private System.Windows.Forms.TableLayoutPanel gridTableLayoutPanel;
    private System.Windows.Forms.Panel chkLayoutPanel;
    private VIBlend.WinForms.Controls.vButton btnDelete;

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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
      this.bottomPanel = new System.Windows.Forms.Panel();
      this.btnPrevious = new VIBlend.WinForms.Controls.vButton();
      this.btnNext = new VIBlend.WinForms.Controls.vButton();
      this.btnExport = new VIBlend.WinForms.Controls.vButton();
      this.btnClose = new VIBlend.WinForms.Controls.vButton();
      this.statusLabel = new System.Windows.Forms.Label();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.buttonPanel = new System.Windows.Forms.Panel();
      this.btnDelete = new VIBlend.WinForms.Controls.vButton();
      this.btnInitCriteria = new VIBlend.WinForms.Controls.vButton();
      this.btnRefresh = new VIBlend.WinForms.Controls.vButton();
      this.btnSave = new VIBlend.WinForms.Controls.vButton();
      this.searchTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.logoPictureBox = new System.Windows.Forms.PictureBox();
      this.titleSearchlabel = new System.Windows.Forms.Label();
      this.radioPanel = new System.Windows.Forms.Panel();
      this.radioSynthese = new GidControls.GCRadioButton();
      this.radioEF = new GidControls.GCRadioButton();
      this.radioDetails = new GidControls.GCRadioButton();
      this.radioList = new GidControls.GCRadioButton();
      this.gridTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.dataGridView1 = new System.Windows.Forms.DataGridView();
      this.graphChart = new LiveCharts.WinForms.CartesianChart();
      this.chkLayoutPanel = new System.Windows.Forms.Panel();
      this.contextSyntheseStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
      this.bottomPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.buttonPanel.SuspendLayout();
      this.mainTableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
      this.radioPanel.SuspendLayout();
      this.gridTableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.contextSyntheseStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // bottomPanel
      // 
      this.bottomPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.bottomPanel.Controls.Add(this.btnPrevious);
      this.bottomPanel.Controls.Add(this.btnNext);
      this.bottomPanel.Controls.Add(this.btnExport);
      this.bottomPanel.Controls.Add(this.btnClose);
      this.bottomPanel.Controls.Add(this.statusLabel);
      this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.bottomPanel.Location = new System.Drawing.Point(0, 757);
      this.bottomPanel.Name = "bottomPanel";
      this.bottomPanel.Size = new System.Drawing.Size(1655, 43);
      this.bottomPanel.TabIndex = 0;
      // 
      // btnPrevious
      // 
      this.btnPrevious.AllowAnimations = true;
      this.btnPrevious.BackColor = System.Drawing.Color.Transparent;
      this.btnPrevious.CausesValidation = false;
      this.btnPrevious.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnPrevious.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnPrevious.Location = new System.Drawing.Point(1206, 0);
      this.btnPrevious.Margin = new System.Windows.Forms.Padding(3, 10, 3, 10);
      this.btnPrevious.Name = "btnPrevious";
      this.btnPrevious.RoundedCornersMask = ((byte)(15));
      this.btnPrevious.RoundedCornersRadius = 10;
      this.btnPrevious.Size = new System.Drawing.Size(134, 41);
      this.btnPrevious.TabIndex = 5;
      this.btnPrevious.Text = "Page précédente";
      this.btnPrevious.UseVisualStyleBackColor = true;
      this.btnPrevious.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)18;
      this.btnPrevious.Click += new System.EventHandler(this.btnPreviousPage_Click);
      // 
      // btnNext
      // 
      this.btnNext.AllowAnimations = true;
      this.btnNext.AutoSize = true;
      this.btnNext.BackColor = System.Drawing.Color.Transparent;
      this.btnNext.CausesValidation = false;
      this.btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnNext.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnNext.Location = new System.Drawing.Point(1340, 0);
      this.btnNext.Name = "btnNext";
      this.btnNext.RoundedCornersMask = ((byte)(15));
      this.btnNext.RoundedCornersRadius = 10;
      this.btnNext.Size = new System.Drawing.Size(124, 41);
      this.btnNext.TabIndex = 6;
      this.btnNext.Text = "Page suivante";
      this.btnNext.UseVisualStyleBackColor = true;
      this.btnNext.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)18;
      this.btnNext.Click += new System.EventHandler(this.btnNextPage_Click);
      // 
      // btnExport
      // 
      this.btnExport.AllowAnimations = true;
      this.btnExport.AutoSize = true;
      this.btnExport.BackColor = System.Drawing.Color.Transparent;
      this.btnExport.CausesValidation = false;
      this.btnExport.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnExport.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnExport.Location = new System.Drawing.Point(1464, 0);
      this.btnExport.Name = "btnExport";
      this.btnExport.RoundedCornersMask = ((byte)(15));
      this.btnExport.RoundedCornersRadius = 10;
      this.btnExport.Size = new System.Drawing.Size(100, 41);
      this.btnExport.TabIndex = 1;
      this.btnExport.Text = "Exporter";
      this.btnExport.UseVisualStyleBackColor = true;
      this.btnExport.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)18;
      this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
      // 
      // btnClose
      // 
      this.btnClose.AllowAnimations = true;
      this.btnClose.AutoSize = true;
      this.btnClose.BackColor = System.Drawing.Color.Transparent;
      this.btnClose.CausesValidation = false;
      this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnClose.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnClose.Location = new System.Drawing.Point(1564, 0);
      this.btnClose.Name = "btnClose";
      this.btnClose.RoundedCornersMask = ((byte)(15));
      this.btnClose.RoundedCornersRadius = 10;
      this.btnClose.Size = new System.Drawing.Size(89, 41);
      this.btnClose.TabIndex = 3;
      this.btnClose.Text = "Fermer";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)18;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // statusLabel
      // 
      this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
      this.statusLabel.AutoSize = true;
      this.statusLabel.Font = new System.Drawing.Font("Segoe UI", 12F);
      this.statusLabel.ForeColor = System.Drawing.Color.White;
      this.statusLabel.Location = new System.Drawing.Point(13, 10);
      this.statusLabel.Name = "statusLabel";
      this.statusLabel.Size = new System.Drawing.Size(497, 21);
      this.statusLabel.TabIndex = 0;
      this.statusLabel.Text = "Saisir les critères et cliquer sur 'Actualiser' pour démarrer la recherche.";
      this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // splitContainer1
      // 
      this.splitContainer1.BackColor = System.Drawing.Color.FromArgb(25, 25, 25);
      this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.ForeColor = System.Drawing.Color.White;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.buttonPanel);
      this.splitContainer1.Panel1.Controls.Add(this.searchTableLayoutPanel);
      this.splitContainer1.Panel1.Controls.Add(this.mainTableLayoutPanel);
      this.splitContainer1.Panel1MinSize = 250;
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.gridTableLayoutPanel);
      this.splitContainer1.Panel2MinSize = 500;
      this.splitContainer1.Size = new System.Drawing.Size(1655, 757);
      this.splitContainer1.SplitterDistance = 682;
      this.splitContainer1.SplitterWidth = 3;
      this.splitContainer1.TabIndex = 1;
      // 
      // buttonPanel
      // 
      this.buttonPanel.AutoSize = true;
      this.buttonPanel.Controls.Add(this.btnDelete);
      this.buttonPanel.Controls.Add(this.btnInitCriteria);
      this.buttonPanel.Controls.Add(this.btnRefresh);
      this.buttonPanel.Controls.Add(this.btnSave);
      this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.buttonPanel.Location = new System.Drawing.Point(0, 694);
      this.buttonPanel.Name = "buttonPanel";
      this.buttonPanel.Size = new System.Drawing.Size(680, 61);
      this.buttonPanel.TabIndex = 4;
      // 
      // btnDelete
      // 
      this.btnDelete.AllowAnimations = true;
      this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
      this.btnDelete.AutoSize = true;
      this.btnDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.btnDelete.BackColor = System.Drawing.Color.Transparent;
      this.btnDelete.CausesValidation = false;
      this.btnDelete.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnDelete.Location = new System.Drawing.Point(386, -1);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.RoundedCornersMask = ((byte)(15));
      this.btnDelete.RoundedCornersRadius = 10;
      this.btnDelete.Size = new System.Drawing.Size(159, 30);
      this.btnDelete.TabIndex = 7;
      this.btnDelete.Text = "Supprimer le modèle";
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)18;
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // btnInitCriteria
      // 
      this.btnInitCriteria.AllowAnimations = true;
      this.btnInitCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
      this.btnInitCriteria.AutoSize = true;
      this.btnInitCriteria.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.btnInitCriteria.BackColor = System.Drawing.Color.Transparent;
      this.btnInitCriteria.CausesValidation = false;
      this.btnInitCriteria.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnInitCriteria.Location = new System.Drawing.Point(41, -1);
      this.btnInitCriteria.Name = "btnInitCriteria";
      this.btnInitCriteria.RoundedCornersMask = ((byte)(15));
      this.btnInitCriteria.RoundedCornersRadius = 10;
      this.btnInitCriteria.Size = new System.Drawing.Size(170, 30);
      this.btnInitCriteria.TabIndex = 6;
      this.btnInitCriteria.Text = "Réinitialiser les critères";
      this.btnInitCriteria.UseVisualStyleBackColor = true;
      this.btnInitCriteria.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)18;
      this.btnInitCriteria.Click += new System.EventHandler(this.btnInitCriteria_Click);
      // 
      // btnRefresh
      // 
      this.btnRefresh.AllowAnimations = true;
      this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
      this.btnRefresh.AutoSize = true;
      this.btnRefresh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.btnRefresh.BackColor = System.Drawing.Color.Transparent;
      this.btnRefresh.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnRefresh.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnRefresh.Location = new System.Drawing.Point(546, -4);
      this.btnRefresh.Name = "btnRefresh";
      this.btnRefresh.RoundedCornersMask = ((byte)(15));
      this.btnRefresh.RoundedCornersRadius = 10;
      this.btnRefresh.Size = new System.Drawing.Size(84, 30);
      this.btnRefresh.TabIndex = 5;
      this.btnRefresh.Text = "Actualiser";
      this.btnRefresh.UseVisualStyleBackColor = true;
      this.btnRefresh.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)18;
      this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
      // 
      // btnSave
      // 
      this.btnSave.AllowAnimations = true;
      this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
      this.btnSave.AutoSize = true;
      this.btnSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.btnSave.BackColor = System.Drawing.Color.Transparent;
      this.btnSave.CausesValidation = false;
      this.btnSave.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnSave.Location = new System.Drawing.Point(212, -1);
      this.btnSave.Name = "btnSave";
      this.btnSave.RoundedCornersMask = ((byte)(15));
      this.btnSave.RoundedCornersRadius = 10;
      this.btnSave.Size = new System.Drawing.Size(173, 30);
      this.btnSave.TabIndex = 3;
      this.btnSave.Text = "Sauvegarder le modèle";
      this.btnSave.UseVisualStyleBackColor = true;
      this.btnSave.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)18;
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // searchTableLayoutPanel
      // 
      this.searchTableLayoutPanel.AutoScroll = true;
      this.searchTableLayoutPanel.ColumnCount = 1;
      this.searchTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.searchTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.searchTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.searchTableLayoutPanel.Location = new System.Drawing.Point(0, 108);
      this.searchTableLayoutPanel.Name = "searchTableLayoutPanel";
      this.searchTableLayoutPanel.RowCount = 1;
      this.searchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.searchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 647F));
      this.searchTableLayoutPanel.Size = new System.Drawing.Size(680, 647);
      this.searchTableLayoutPanel.TabIndex = 3;
      this.searchTableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.searchTableLayoutPanel_CellPaint);
      // 
      // mainTableLayoutPanel
      // 
      this.mainTableLayoutPanel.ColumnCount = 2;
      this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.mainTableLayoutPanel.Controls.Add(this.logoPictureBox, 0, 0);
      this.mainTableLayoutPanel.Controls.Add(this.titleSearchlabel, 1, 0);
      this.mainTableLayoutPanel.Controls.Add(this.radioPanel, 0, 1);
      this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
      this.mainTableLayoutPanel.RowCount = 3;
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.mainTableLayoutPanel.Size = new System.Drawing.Size(680, 108);
      this.mainTableLayoutPanel.TabIndex = 2;
      this.mainTableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.mainTableLayoutPanel_CellPaint);
      // 
      // logoPictureBox
      // 
      this.logoPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
      this.logoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("logoPictureBox.Image")));
      this.logoPictureBox.Location = new System.Drawing.Point(3, 3);
      this.logoPictureBox.Name = "logoPictureBox";
      this.logoPictureBox.Size = new System.Drawing.Size(100, 50);
      this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.logoPictureBox.TabIndex = 0;
      this.logoPictureBox.TabStop = false;
      // 
      // titleSearchlabel
      // 
      this.titleSearchlabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
      this.titleSearchlabel.AutoSize = true;
      this.titleSearchlabel.Font = new System.Drawing.Font("Segoe UI Semibold", 16F, System.Drawing.FontStyle.Bold);
      this.titleSearchlabel.Location = new System.Drawing.Point(243, 0);
      this.titleSearchlabel.Name = "titleSearchlabel";
      this.titleSearchlabel.Size = new System.Drawing.Size(300, 56);
      this.titleSearchlabel.TabIndex = 1;
      this.titleSearchlabel.Text = "Devis - Critères de recherche";
      this.titleSearchlabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // radioPanel
      // 
      this.radioPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
      this.radioPanel.AutoSize = true;
      this.mainTableLayoutPanel.SetColumnSpan(this.radioPanel, 2);
      this.radioPanel.Controls.Add(this.radioSynthese);
      this.radioPanel.Controls.Add(this.radioEF);
      this.radioPanel.Controls.Add(this.radioDetails);
      this.radioPanel.Controls.Add(this.radioList);
      this.radioPanel.Location = new System.Drawing.Point(108, 59);
      this.radioPanel.Name = "radioPanel";
      this.radioPanel.Size = new System.Drawing.Size(464, 34);
      this.radioPanel.TabIndex = 3;
      // 
      // radioSynthese
      // 
      this.radioSynthese.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
      this.radioSynthese.CheckedColor = System.Drawing.Color.LawnGreen;
      this.radioSynthese.Cursor = System.Windows.Forms.Cursors.Hand;
      this.radioSynthese.Location = new System.Drawing.Point(13, 5);
      this.radioSynthese.MinimumSize = new System.Drawing.Size(0, 21);
      this.radioSynthese.Name = "radioSynthese";
      this.radioSynthese.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this.radioSynthese.Size = new System.Drawing.Size(98, 24);
      this.radioSynthese.TabIndex = 3;
      this.radioSynthese.TabStop = true;
      this.radioSynthese.Tag = "1";
      this.radioSynthese.Text = "Synthèse";
      this.radioSynthese.UnCheckedColor = System.Drawing.Color.Gray;
      this.radioSynthese.UseVisualStyleBackColor = true;
      this.radioSynthese.CheckedChanged += new System.EventHandler(this.SearchType_Changed);
      this.radioSynthese.Click += new System.EventHandler(this.radioSynthese_Click);
      // 
      // radioEF
      // 
      this.radioEF.CheckedColor = System.Drawing.Color.PaleGreen;
      this.radioEF.Cursor = System.Windows.Forms.Cursors.Hand;
      this.radioEF.Location = new System.Drawing.Point(303, 5);
      this.radioEF.MinimumSize = new System.Drawing.Size(0, 21);
      this.radioEF.Name = "radioEF";
      this.radioEF.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this.radioEF.Size = new System.Drawing.Size(158, 24);
      this.radioEF.TabIndex = 2;
      this.radioEF.TabStop = true;
      this.radioEF.Tag = "4";
      this.radioEF.Text = "Entente financière";
      this.radioEF.UnCheckedColor = System.Drawing.Color.Gray;
      this.radioEF.UseVisualStyleBackColor = true;
      this.radioEF.CheckedChanged += new System.EventHandler(this.SearchType_Changed);
      // 
      // radioDetails
      // 
      this.radioDetails.CheckedColor = System.Drawing.Color.PaleGreen;
      this.radioDetails.Cursor = System.Windows.Forms.Cursors.Hand;
      this.radioDetails.Location = new System.Drawing.Point(209, 5);
      this.radioDetails.MinimumSize = new System.Drawing.Size(0, 21);
      this.radioDetails.Name = "radioDetails";
      this.radioDetails.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this.radioDetails.Size = new System.Drawing.Size(88, 24);
      this.radioDetails.TabIndex = 1;
      this.radioDetails.TabStop = true;
      this.radioDetails.Tag = "3";
      this.radioDetails.Text = "Détails";
      this.radioDetails.UnCheckedColor = System.Drawing.Color.Gray;
      this.radioDetails.UseVisualStyleBackColor = true;
      this.radioDetails.CheckedChanged += new System.EventHandler(this.SearchType_Changed);
      // 
      // radioList
      // 
      this.radioList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
      this.radioList.CheckedColor = System.Drawing.Color.PaleGreen;
      this.radioList.Cursor = System.Windows.Forms.Cursors.Hand;
      this.radioList.Location = new System.Drawing.Point(133, 5);
      this.radioList.MinimumSize = new System.Drawing.Size(0, 21);
      this.radioList.Name = "radioList";
      this.radioList.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this.radioList.Size = new System.Drawing.Size(76, 24);
      this.radioList.TabIndex = 0;
      this.radioList.TabStop = true;
      this.radioList.Tag = "2";
      this.radioList.Text = "Liste";
      this.radioList.UnCheckedColor = System.Drawing.Color.Gray;
      this.radioList.UseVisualStyleBackColor = true;
      this.radioList.CheckedChanged += new System.EventHandler(this.SearchType_Changed);
      // 
      // gridTableLayoutPanel
      // 
      this.gridTableLayoutPanel.BackColor = System.Drawing.Color.White;
      this.gridTableLayoutPanel.ColumnCount = 1;
      this.gridTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.gridTableLayoutPanel.Controls.Add(this.dataGridView1, 0, 0);
      this.gridTableLayoutPanel.Controls.Add(this.graphChart, 0, 2);
      this.gridTableLayoutPanel.Controls.Add(this.chkLayoutPanel, 0, 1);
      this.gridTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.gridTableLayoutPanel.Name = "gridTableLayoutPanel";
      this.gridTableLayoutPanel.RowCount = 3;
      this.gridTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.gridTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.gridTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.gridTableLayoutPanel.Size = new System.Drawing.Size(968, 755);
      this.gridTableLayoutPanel.TabIndex = 1;
      // 
      // dataGridView1
      // 
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToOrderColumns = true;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11.25F);
      dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(192, 192, 255);
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
      this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
      this.dataGridView1.BackgroundColor = System.Drawing.Color.FromArgb(45, 45, 45);
      this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
      this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(45, 45, 45);
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 11.25F);
      dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(45, 45, 45);
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
      this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(37, 37, 38);
      dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11.25F);
      dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
      dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(192, 192, 255);
      dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
      dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle3;
      this.dataGridView1.EnableHeadersVisualStyles = false;
      this.dataGridView1.Location = new System.Drawing.Point(3, 3);
      this.dataGridView1.MultiSelect = false;
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle4.BackColor = System.Drawing.Color.Gainsboro;
      dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 11.25F);
      dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
      dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(192, 192, 255);
      dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
      dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
      this.dataGridView1.RowHeadersWidth = 51;
      dataGridViewCellStyle5.BackColor = System.Drawing.Color.Gainsboro;
      dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 11.25F);
      dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
      dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(192, 192, 255);
      dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
      dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle5;
      this.dataGridView1.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
      this.dataGridView1.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dataGridView1.Size = new System.Drawing.Size(970, 362);
      this.dataGridView1.TabIndex = 0;
      this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
      this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
      this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
      this.dataGridView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseDoubleClick);
      // 
      // graphChart
      // 
      this.graphChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.graphChart.BackColor = System.Drawing.Color.White;
      this.graphChart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.graphChart.ForeColor = System.Drawing.Color.Black;
      this.graphChart.Location = new System.Drawing.Point(20, 434);
      this.graphChart.Margin = new System.Windows.Forms.Padding(20);
      this.graphChart.Name = "graphChart";
      this.graphChart.Size = new System.Drawing.Size(936, 301);
      this.graphChart.TabIndex = 0;
      this.graphChart.Text = "cartesianChart1";
      // 
      // chkLayoutPanel
      // 
      this.chkLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
      this.chkLayoutPanel.Location = new System.Drawing.Point(3, 371);
      this.chkLayoutPanel.Name = "chkLayoutPanel";
      this.chkLayoutPanel.Size = new System.Drawing.Size(970, 40);
      this.chkLayoutPanel.TabIndex = 1;
      // 
      // contextSyntheseStrip
      // 
      this.contextSyntheseStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.toolStripMenuItem1,
        this.toolStripMenuItem2,
        this.toolStripMenuItem3,
        this.toolStripMenuItem4,
        this.toolStripMenuItem5});
      this.contextSyntheseStrip.Name = "contextSyntheseStrip";
      this.contextSyntheseStrip.Size = new System.Drawing.Size(268, 114);
      this.contextSyntheseStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextSyntheseStrip_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(267, 22);
      this.toolStripMenuItem1.Tag = "1";
      this.toolStripMenuItem1.Text = "Par statut du devis";
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(267, 22);
      this.toolStripMenuItem2.Tag = "2";
      this.toolStripMenuItem2.Text = "Par prédominance du devis";
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.Size = new System.Drawing.Size(267, 22);
      this.toolStripMenuItem3.Tag = "3";
      this.toolStripMenuItem3.Text = "Par statut d'entente financière";
      // 
      // toolStripMenuItem4
      // 
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      this.toolStripMenuItem4.Size = new System.Drawing.Size(267, 22);
      this.toolStripMenuItem4.Tag = "4";
      this.toolStripMenuItem4.Text = "Par statut et prédominance du devis ";
      // 
      // toolStripMenuItem5
      // 
      this.toolStripMenuItem5.Name = "toolStripMenuItem5";
      this.toolStripMenuItem5.Size = new System.Drawing.Size(267, 22);
      this.toolStripMenuItem5.Tag = "5";
      this.toolStripMenuItem5.Text = "Synthèse globale";
      // 
      // MainForm
      // 
      this.AcceptButton = this.btnRefresh;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
      this.BackColor = System.Drawing.Color.FromArgb(25, 25, 25);
      this.CausesValidation = false;
      this.ClientSize = new System.Drawing.Size(1655, 800);
      this.Controls.Add(this.splitContainer1);
      this.Controls.Add(this.bottomPanel);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Segoe UI", 11.25F);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.Name = "MainForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Text = "Statistiques des devis";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.bottomPanel.ResumeLayout(false);
      this.bottomPanel.PerformLayout();
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel1.PerformLayout();
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.buttonPanel.ResumeLayout(false);
      this.buttonPanel.PerformLayout();
      this.mainTableLayoutPanel.ResumeLayout(false);
      this.mainTableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
      this.radioPanel.ResumeLayout(false);
      this.gridTableLayoutPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
      this.contextSyntheseStrip.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
