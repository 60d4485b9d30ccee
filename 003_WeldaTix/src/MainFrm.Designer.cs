using Ribbon = TXTextControl.Windows.Forms.Ribbon;

namespace WeldaTix
{
    partial class MainFrm
    {
        private System.ComponentModel.IContainer components = null;

        private Ribbon.Ribbon m_ribbon;
        private Ribbon.RibbonTab m_homeTab;
        private Ribbon.RibbonTab m_mergeTab;
        private Ribbon.RibbonTab m_proofingTab;
        private Ribbon.RibbonReportingTab m_reportingTab;
        private Ribbon.RibbonTab m_frameLayoutTab;
        private Ribbon.RibbonTab m_tableLayoutTab;
        private Ribbon.RibbonTab m_previewTab;
        private Ribbon.ContextualTabGroup m_ctgTableTools;
        private Ribbon.ContextualTabGroup m_ctgFrameTools;
        private Ribbon.ContextualTabGroup m_ctgReportingPreview;
        private Ribbon.RibbonGroup m_grpPrint;
        private Ribbon.RibbonGroup m_grpMergeFields;
        private Ribbon.RibbonGroup m_grpImages;
        private Ribbon.RibbonGroup m_grpMerge;
        private Ribbon.RibbonButton m_btnAppMenu_New;
        private Ribbon.RibbonButton m_btnAppMenu_Open;
        private Ribbon.RibbonButton m_btnAppMenu_Save;
        private Ribbon.RibbonSplitButton m_btnAppMenu_SaveAs;
        private Ribbon.RibbonSplitButton m_btnAppMenu_Print;
        private Ribbon.RibbonButton m_btnAppMenu_Options;
        private Ribbon.RibbonButton m_btnAppMenu_Exit;
        private Ribbon.RibbonLabel m_lblRecentFilesHeader;
        private Ribbon.RibbonSeparator m_sepRecentFiles;
        private Ribbon.RibbonButton m_btnMemo;
        private Ribbon.RibbonButton m_btnUndo;
        private Ribbon.RibbonButton m_btnRedo;
        private Ribbon.RibbonButton m_btnEmail;
        private Ribbon.RibbonButton m_btnGeneratePDF;
        private Ribbon.RibbonButton m_btnSignPatient;
        private Ribbon.RibbonButton m_btnSignParaPat;
        private Ribbon.RibbonButton m_btnCalendar1;
        private Ribbon.RibbonButton m_btnCalendar2;
        private Ribbon.RibbonButton m_btnCalendar3;
        private Ribbon.RibbonButton m_btnPreferedTextClr;
        private Ribbon.RibbonButton m_btnDefinePrefTextClr;
        private Ribbon.RibbonButton m_btnTablette;
        private Ribbon.RibbonButton m_btnPrintQuick;
        private Ribbon.RibbonButton m_btnMergeDocument;
        private Ribbon.RibbonSplitButton m_btnImagePlaceholders;
        private Ribbon.RibbonSplitButton m_btnLastImages;
        private Ribbon.RibbonSplitButton m_btnSchemas;
        private Ribbon.RibbonButton m_btnOtherImage;
        private Ribbon.RibbonSplitButton m_btnSignatureLinks;
        private System.Windows.Forms.SplitContainer m_splitContainer;
        private TXTextControl.RulerBar m_rulerBar;
        private TXTextControl.TextControl m_textControl;
        private TXTextControl.StatusBar m_statusBar;
        private System.Windows.Forms.ContextMenuStrip m_contextMenuAppFields;
        private System.Windows.Forms.ToolStripMenuItem m_mnuItm_properties;
        private System.Windows.Forms.ToolStripMenuItem m_mnuItm_delete;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private TXSpell.TXSpellChecker txSpellChecker1;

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
            this.m_ribbon = new Ribbon.Ribbon();
            this.m_homeTab = new Ribbon.RibbonTab();
            this.m_mergeTab = new Ribbon.RibbonTab();
            this.m_proofingTab = new Ribbon.RibbonTab();
            this.m_reportingTab = new Ribbon.RibbonReportingTab();
            this.m_frameLayoutTab = new Ribbon.RibbonTab();
            this.m_tableLayoutTab = new Ribbon.RibbonTab();
            this.m_previewTab = new Ribbon.RibbonTab();
            this.m_ctgTableTools = new Ribbon.ContextualTabGroup(this.m_ribbon);
            this.m_ctgFrameTools = new Ribbon.ContextualTabGroup(this.m_ribbon);
            this.m_ctgReportingPreview = new Ribbon.ContextualTabGroup(this.m_ribbon);
            this.m_grpPrint = new Ribbon.RibbonGroup();
            this.m_grpMergeFields = new Ribbon.RibbonGroup();
            this.m_grpImages = new Ribbon.RibbonGroup();
            this.m_grpMerge = new Ribbon.RibbonGroup();
            this.m_btnAppMenu_New = new Ribbon.RibbonButton();
            this.m_btnAppMenu_Open = new Ribbon.RibbonButton();
            this.m_btnAppMenu_Save = new Ribbon.RibbonButton();
            this.m_btnAppMenu_SaveAs = new Ribbon.RibbonSplitButton();
            this.m_btnAppMenu_Print = new Ribbon.RibbonSplitButton();
            this.m_btnAppMenu_Options = new Ribbon.RibbonButton();
            this.m_btnAppMenu_Exit = new Ribbon.RibbonButton();
            this.m_lblRecentFilesHeader = new Ribbon.RibbonLabel();
            this.m_sepRecentFiles = new Ribbon.RibbonSeparator();
            this.m_btnMemo = new Ribbon.RibbonButton();
            this.m_btnUndo = new Ribbon.RibbonButton();
            this.m_btnRedo = new Ribbon.RibbonButton();
            this.m_btnEmail = new Ribbon.RibbonButton();
            this.m_btnGeneratePDF = new Ribbon.RibbonButton();
            this.m_btnSignPatient = new Ribbon.RibbonButton();
            this.m_btnSignParaPat = new Ribbon.RibbonButton();
            this.m_btnCalendar1 = new Ribbon.RibbonButton();
            this.m_btnCalendar2 = new Ribbon.RibbonButton();
            this.m_btnCalendar3 = new Ribbon.RibbonButton();
            this.m_btnPreferedTextClr = new Ribbon.RibbonButton();
            this.m_btnDefinePrefTextClr = new Ribbon.RibbonButton();
            this.m_btnTablette = new Ribbon.RibbonButton();
            this.m_btnPrintQuick = new Ribbon.RibbonButton();
            this.m_btnMergeDocument = new Ribbon.RibbonButton();
            this.m_btnImagePlaceholders = new Ribbon.RibbonSplitButton();
            this.m_btnLastImages = new Ribbon.RibbonSplitButton();
            this.m_btnSchemas = new Ribbon.RibbonSplitButton();
            this.m_btnOtherImage = new Ribbon.RibbonButton();
            this.m_btnSignatureLinks = new Ribbon.RibbonSplitButton();
            this.m_splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_rulerBar = new TXTextControl.RulerBar();
            this.m_textControl = new TXTextControl.TextControl();
            this.m_statusBar = new TXTextControl.StatusBar();
            this.m_contextMenuAppFields = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_mnuItm_properties = new System.Windows.Forms.ToolStripMenuItem();
            this.m_mnuItm_delete = new System.Windows.Forms.ToolStripMenuItem();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.txSpellChecker1 = new TXSpell.TXSpellChecker();
            this.m_splitContainer.Panel1.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ribbon
            // 
            this.m_ribbon.Controls.Add(this.m_homeTab);
            this.m_ribbon.Controls.Add(this.m_mergeTab);
            this.m_ribbon.Controls.Add(this.m_proofingTab);
            this.m_ribbon.Controls.Add(this.m_reportingTab);
            this.m_ribbon.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_ribbon.Name = "m_ribbon";
            this.m_ribbon.ApplicationMenuItems.AddRange(new System.Windows.Forms.Control[] {
                this.m_btnAppMenu_New, this.m_btnAppMenu_Open, this.m_btnAppMenu_Save, this.m_btnAppMenu_SaveAs,
                this.m_btnAppMenu_Print, this.m_btnAppMenu_Options, this.m_btnAppMenu_Exit });
            this.m_ribbon.ApplicationMenuHelpPaneItems.Add(this.m_lblRecentFilesHeader);
            this.m_ribbon.ApplicationMenuHelpPaneItems.Add(this.m_sepRecentFiles);
            this.m_ribbon.SelectedIndexChanged += new System.EventHandler(this.Ribbon_TabIndexChanged);
            // 
            // m_homeTab
            // 
            this.m_homeTab.Name = "m_homeTab";
            this.m_homeTab.Text = "Accueil";
            this.m_homeTab.RibbonGroups.Add(this.m_grpPrint);
            // 
            // m_grpPrint
            // 
            this.m_grpPrint.Name = "m_grpPrint";
            this.m_grpPrint.Text = "Impression";
            this.m_grpPrint.RibbonItems.Add(this.m_btnPrintQuick);
            // 
            // m_btnPrintQuick
            // 
            this.m_btnPrintQuick.Name = "m_btnPrintQuick";
            this.m_btnPrintQuick.Text = "Impression rapide";
            this.m_btnPrintQuick.ToolTip.Description = "Imprimer tout le document sans boîte de dialogue.";
            this.m_btnPrintQuick.Click += new System.EventHandler(this.BtnPrintQuick_Click);
            // 
            // m_mergeTab
            // 
            this.m_mergeTab.Name = "m_mergeTab";
            this.m_mergeTab.Text = "Fusion";
            this.m_mergeTab.RibbonGroups.Add(this.m_grpMergeFields);
            this.m_mergeTab.RibbonGroups.Add(this.m_grpImages);
            this.m_mergeTab.RibbonGroups.Add(this.m_grpMerge);
            // 
            // m_grpMergeFields
            // 
            this.m_grpMergeFields.Name = "m_grpMergeFields";
            this.m_grpMergeFields.Text = "Champs de fusion";
            // 
            // m_grpImages
            // 
            this.m_grpImages.Name = "m_grpImages";
            this.m_grpImages.Text = "Images";
            this.m_grpImages.RibbonItems.AddRange(new System.Windows.Forms.Control[] {
                this.m_btnImagePlaceholders, this.m_btnLastImages, this.m_btnSchemas, this.m_btnOtherImage, this.m_btnSignatureLinks });
            // 
            // m_btnImagePlaceholders
            // 
            this.m_btnImagePlaceholders.Name = "m_btnImagePlaceholders";
            this.m_btnImagePlaceholders.Text = "Emplacements d'images";
            this.m_btnImagePlaceholders.DropDownItems.AddRange(new Ribbon.RibbonButton[] {
                this.ImagePlaceholderButton("IMAGE_RADIO", "Radio"),
                this.ImagePlaceholderButton("IMAGE_IMAGE", "Image"),
                this.ImagePlaceholderButton("IMAGE_PANO", "Panoramique"),
                this.ImagePlaceholderButton("IMAGE_DOCUMENT", "Document"),
                this.ImagePlaceholderButton("IMAGE_CEPHALO", "Céphalo"),
                this.ImagePlaceholderButton("IMAGE_PHOTO", "Photo du patient"),
                this.ImagePlaceholderButton("IMAGE_VIDE", "Image libre"),
                this.ImagePlaceholderButton("IMAGE_SIGNPS", "Signature du praticien"),
                this.ImagePlaceholderButton("IMAGE_LOGOPS", "Logo du cabinet"),
                this.ImagePlaceholderButton("IMAGE_SIGNPATIENT", "Signature du patient"),
                this.ImagePlaceholderButton("IMAGE_PARAPATIENT", "Paraphe du patient") });
            // 
            // m_btnLastImages
            // 
            this.m_btnLastImages.Name = "m_btnLastImages";
            this.m_btnLastImages.Text = "Dernières images";
            this.m_btnLastImages.DropDownItems.AddRange(new Ribbon.RibbonButton[] {
                this.ImagePlaceholderButton("LAST_RADIO", "Dernière radio"),
                this.ImagePlaceholderButton("LAST_IMAGE", "Dernière image"),
                this.ImagePlaceholderButton("LAST_PANO", "Dernière panoramique"),
                this.ImagePlaceholderButton("LAST_DOCUMENT", "Dernier document"),
                this.ImagePlaceholderButton("LAST_CEPHALO", "Dernière céphalo") });
            // 
            // m_btnSchemas
            // 
            this.m_btnSchemas.Name = "m_btnSchemas";
            this.m_btnSchemas.Text = "Schémas";
            this.m_btnSchemas.DropDownItems.AddRange(new Ribbon.RibbonButton[] {
                this.ImagePlaceholderButton("SCHEMA_DIAG", "Schéma de l'état des lieux"),
                this.ImagePlaceholderButton("SCHEMA_ACTU", "Schéma actuel"),
                this.ImagePlaceholderButton("SCHEMA_PREV", "Schéma prévisionnel"),
                this.ImagePlaceholderButton("TAG_IMAGE", "Image étiquetée") });
            // 
            // m_btnOtherImage
            // 
            this.m_btnOtherImage.Name = "IMGOTHER";
            this.m_btnOtherImage.Text = "Autre image...";
            this.m_btnOtherImage.Click += new System.EventHandler(this.btnInsertImage_Click);
            // 
            // m_btnSignatureLinks
            // 
            this.m_btnSignatureLinks.Name = "m_btnSignatureLinks";
            this.m_btnSignatureLinks.Text = "Liens de signature";
            this.m_btnSignatureLinks.DropDownItems.AddRange(new Ribbon.RibbonButton[] {
                this.LinkButton("LINK_SIGNPATIENT", "Signature du patient"),
                this.LinkButton("LINK_PARAPATIENT", "Paraphe du patient") });
            // 
            // m_grpMerge
            // 
            this.m_grpMerge.Name = "m_grpMerge";
            this.m_grpMerge.Text = "Fusion";
            this.m_grpMerge.RibbonItems.Add(this.m_btnMergeDocument);
            // 
            // m_btnMergeDocument
            // 
            this.m_btnMergeDocument.Name = "m_btnMergeDocument";
            this.m_btnMergeDocument.Text = "Fusionner le document";
            this.m_btnMergeDocument.ToolTip.Description = "Remplir les champs avec les données du patient.";
            this.m_btnMergeDocument.Click += new System.EventHandler(this.BtnMergeDocument_Click);
            // 
            // m_proofingTab
            // 
            this.m_proofingTab.Name = "m_proofingTab";
            this.m_proofingTab.Text = "Révision";
            // 
            // m_reportingTab
            // 
            this.m_reportingTab.Name = "m_reportingTab";
            this.m_reportingTab.Text = "Publipostage";
            this.m_reportingTab.TextControl = this.m_textControl;
            // 
            // m_frameLayoutTab, m_tableLayoutTab, m_previewTab and their contextual groups
            // 
            this.m_frameLayoutTab.Name = "m_frameLayoutTab";
            this.m_tableLayoutTab.Name = "m_tableLayoutTab";
            this.m_previewTab.Name = "m_previewTab";
            this.m_ctgFrameTools.ContextualTabs.Add(this.m_frameLayoutTab);
            this.m_ctgTableTools.ContextualTabs.Add(this.m_tableLayoutTab);
            this.m_ctgReportingPreview.ContextualTabs.Add(this.m_previewTab);
            // 
            // application menu
            // 
            this.m_btnAppMenu_New.Name = "m_btnAppMenu_New";
            this.m_btnAppMenu_Open.Name = "m_btnAppMenu_Open";
            this.m_btnAppMenu_Save.Name = "m_btnAppMenu_Save";
            this.m_btnAppMenu_SaveAs.Name = "m_btnAppMenu_SaveAs";
            this.m_btnAppMenu_Print.Name = "m_btnAppMenu_Print";
            this.m_btnAppMenu_Options.Name = "m_btnAppMenu_Options";
            this.m_btnAppMenu_Exit.Name = "m_btnAppMenu_Exit";
            this.m_lblRecentFilesHeader.Name = "m_lblRecentFilesHeader";
            // 
            // quick access toolbar buttons
            // 
            this.m_btnMemo.Name = "m_btnMemo";
            this.m_btnMemo.Text = "Mémo";
            this.m_btnMemo.ToolTip.Description = "Enregistrer le document comme mémo du patient.";
            this.m_btnMemo.Click += new System.EventHandler(this.BtnMemo_Click);
            this.m_btnUndo.Name = "m_btnUndo";
            this.m_btnUndo.Text = "Annuler";
            this.m_btnUndo.Enabled = false;
            this.m_btnUndo.Click += new System.EventHandler(this.BtnUndo_Click);
            this.m_btnRedo.Name = "m_btnRedo";
            this.m_btnRedo.Text = "Rétablir";
            this.m_btnRedo.Enabled = false;
            this.m_btnRedo.Click += new System.EventHandler(this.BtnRedo_Click);
            this.m_btnEmail.Name = "m_btnEmail";
            this.m_btnEmail.Text = "E-mail";
            this.m_btnEmail.ToolTip.Description = "Envoyer un e-mail.";
            this.m_btnEmail.Click += new System.EventHandler(this.BtnEmail_Click);
            this.m_btnGeneratePDF.Name = "m_btnGeneratePDF";
            this.m_btnGeneratePDF.Text = "PDF";
            this.m_btnGeneratePDF.ToolTip.Description = "Enregistrer le document en PDF.";
            this.m_btnGeneratePDF.Click += new System.EventHandler(this.BtnGeneratePDF_Click);
            this.m_btnSignPatient.Name = "m_btnSignPatient";
            this.m_btnSignPatient.Text = "Signature";
            this.m_btnSignPatient.ToolTip.Description = "Faire signer le patient sur la tablette de signature.";
            this.m_btnSignPatient.Click += new System.EventHandler(this.BtnSignPatient_Click);
            this.m_btnSignParaPat.Name = "m_btnSignParaPat";
            this.m_btnSignParaPat.Text = "Paraphe";
            this.m_btnSignParaPat.ToolTip.Description = "Faire parapher le patient sur la tablette de signature.";
            this.m_btnSignParaPat.Click += new System.EventHandler(this.BtnSignPatientPara_Click);
            this.m_btnCalendar1.Name = "m_btnCalendar1";
            this.m_btnCalendar1.Text = "jj/mm/aaaa";
            this.m_btnCalendar1.Click += new System.EventHandler(this.BtnCalendar1_Click);
            this.m_btnCalendar2.Name = "m_btnCalendar2";
            this.m_btnCalendar2.Text = "jj-mm-aaaa";
            this.m_btnCalendar2.Click += new System.EventHandler(this.BtnCalendar2_Click);
            this.m_btnCalendar3.Name = "m_btnCalendar3";
            this.m_btnCalendar3.Text = "jj mois aaaa";
            this.m_btnCalendar3.Click += new System.EventHandler(this.BtnCalendar3_Click);
            this.m_btnPreferedTextClr.Name = "m_btnPreferedTextClr";
            this.m_btnPreferedTextClr.Text = "Couleur préférée";
            this.m_btnPreferedTextClr.Click += new System.EventHandler(this.m_btnPreferedTextClr_Click);
            this.m_btnDefinePrefTextClr.Name = "m_btnDefinePrefTextClr";
            this.m_btnDefinePrefTextClr.Text = "Définir la couleur";
            this.m_btnDefinePrefTextClr.Click += new System.EventHandler(this.m_btnDefinePrefTextClr_Click);
            this.m_btnTablette.Name = "m_btnTablette";
            this.m_btnTablette.Text = "Déplacer la fenêtre vers la tablette";
            this.m_btnTablette.Click += new System.EventHandler(this.BtnTablette_Click);
            // 
            // m_splitContainer
            // 
            this.m_splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainer.Name = "m_splitContainer";
            this.m_splitContainer.Panel1.Controls.Add(this.m_textControl);
            this.m_splitContainer.Panel1.Controls.Add(this.m_rulerBar);
            this.m_splitContainer.Panel2Collapsed = true;
            // 
            // m_rulerBar
            // 
            this.m_rulerBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_rulerBar.Name = "m_rulerBar";
            this.m_rulerBar.MouseClick += new System.Windows.Forms.MouseEventHandler(this.RulerBarHor_MouseClick);
            // 
            // m_textControl
            // 
            this.m_textControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_textControl.Name = "m_textControl";
            this.m_textControl.RulerBar = this.m_rulerBar;
            this.m_textControl.StatusBar = this.m_statusBar;
            this.m_textControl.InputPositionChanged += new System.EventHandler(this.TextControl_InputPositionChanged);
            this.m_textControl.Changed += new System.EventHandler(this.TextControl_Changed);
            this.m_textControl.TextContextMenuOpening += new System.EventHandler<TXTextControl.TextContextMenuEventArgs>(this.TextControl_TextContextMenuOpening);
            this.m_textControl.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TextControl_PropertyChanged);
            this.m_textControl.FrameSelected += new System.EventHandler<TXTextControl.FrameEventArgs>(this.TextControl_FrameSelected);
            this.m_textControl.FrameDeselected += new System.EventHandler<TXTextControl.FrameEventArgs>(this.TextControl_FrameDeselected);
            this.m_textControl.DrawingActivated += new System.EventHandler<TXTextControl.DataVisualization.DrawingEventArgs>(this.TextControl_DrawingActivated);
            this.m_textControl.DrawingDeselected += new System.EventHandler<TXTextControl.DataVisualization.DrawingEventArgs>(this.TextControl_DrawingDeselected);
            this.m_textControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextControl_KeyDown);
            this.m_textControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.TextControl_DragDrop);
            this.m_textControl.DragEnter += new System.Windows.Forms.DragEventHandler(this.TextControl_DragEnter);
            this.m_textControl.DragOver += new System.Windows.Forms.DragEventHandler(this.TextControl_DragOver);
            this.m_textControl.DocumentLinkClicked += new System.EventHandler<TXTextControl.DocumentLinkEventArgs>(this.TextControl_DocumentLinkClicked);
            this.m_textControl.HypertextLinkClicked += new System.EventHandler<TXTextControl.HypertextLinkEventArgs>(this.TextControl_HypertextLinkClicked);
            // 
            // m_statusBar
            // 
            this.m_statusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_statusBar.Name = "m_statusBar";
            // 
            // m_contextMenuAppFields
            // 
            this.m_contextMenuAppFields.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.m_mnuItm_properties, this.m_mnuItm_delete });
            this.m_contextMenuAppFields.Name = "m_contextMenuAppFields";
            this.m_mnuItm_properties.Name = "m_mnuItm_properties";
            this.m_mnuItm_properties.Click += new System.EventHandler(this.MnuItm_Properties_Click);
            this.m_mnuItm_delete.Name = "m_mnuItm_delete";
            this.m_mnuItm_delete.Click += new System.EventHandler(this.MnuItm_Delete_Click);
            // 
            // MainFrm
            // 
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.m_splitContainer);
            this.Controls.Add(this.m_ribbon);
            this.Controls.Add(this.m_statusBar);
            this.Name = "MainFrm";
            this.Text = "RenrevoText";
            this.Load += new System.EventHandler(this.MainFrm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFrm_FormClosing);
            this.Shown += new System.EventHandler(this.MainFrm_Shown);
            this.m_splitContainer.Panel1.ResumeLayout(false);
            this.m_splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // A button of the image placeholder menus: its name is the kind of placeholder inserted.
        private Ribbon.RibbonButton ImagePlaceholderButton(string name, string text)
        {
            Ribbon.RibbonButton button = new Ribbon.RibbonButton { Name = name, Text = text };
            button.Click += new System.EventHandler(this.btnInsertImage_Click);
            return button;
        }

        private Ribbon.RibbonButton LinkButton(string name, string text)
        {
            Ribbon.RibbonButton button = new Ribbon.RibbonButton { Name = name, Text = text };
            button.Click += new System.EventHandler(this.btnLinkSignPatient_Click);
            return button;
        }
    }
}
