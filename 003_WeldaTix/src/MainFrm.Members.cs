using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Florentis;
using WeldaTix.FileHandling;
using WeldaTix.Properties;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Ribbon = TXTextControl.Windows.Forms.Ribbon;

namespace WeldaTix
{
    public partial class MainFrm : Ribbon.RibbonForm
    {
        internal FileHandler m_fileHandler;
        public IniFile iniFileHandler = new IniFile();
        public int m_nCorrespondant;
        public bool _isDocumentSigned;
        public string m_originalFileName = "";
        public string m_originalFilePath = "";
        internal int _DoNotSendMail;
        internal string _LecteurUsb = "";
        private string _attachedFile = "";
        private string _DataBaseName = "";
        private string m_RadioPath = "";
        private string m_sPatientName = "";
        private string m_sReasonForSigning = "";
        private bool m_bEmailCall;
        private bool m_LoadFileOnCreate;
        private bool m_bLayoutCalled;
        private bool m_bNeedNewName = true;
        private bool m_bIsInPrintHandler;
        private bool m_isTablette;

        private FileDragDropHandler m_dragDropHandler;
        private LimitPreviewDataDialog m_dlgLimitPreviewData;
        private FieldNavigator m_fldNav;
        private Ribbon.RibbonToggleButton m_btnFieldNavigation;
        private Ribbon.RibbonButton m_btnSaveAs_DOC, m_btnSaveAs_DOCX, m_btnSaveAs_RTF, m_btnSaveAs_PDF, m_btnSaveAs_HTML, m_btnSaveAs_Other;
        private Ribbon.RibbonButton m_btnPrint, m_btnPrintPreview, m_btnClosePreview, m_btnPreview;
        private Ribbon.RibbonButton m_btnFirstRecord, m_btnPreviousRecord, m_btnNextRecord, m_btnLastRecord;
        private Ribbon.RibbonGroup m_grpPreview, m_grpNavigate;

        // Merge preview: the merged records and the document they were merged from.
        private List<byte[]> m_lstMergedFiles = new List<byte[]>();
        private int m_iPreviewIndex;
        private int m_nPreviewCount;
        private byte[] m_textControlContent;
        private TXTextControl.EditMode m_editMode;

        // Mailing print: the clients, the row and page being printed, the list of saved copies.
        private DataSet m_dsClients;
        private int documentRow;
        private int pageIndex;
        private int maxRows;
        private StreamWriter mailPatients;

        /// <summary>
        /// Localizes the ribbon and builds its menus: the application menu and one split button per
        /// table of the merge field dictionary.
        /// </summary>
        private void InitializeRibbon()
        {
            LocalizeWindow();
            InitializeAppMenu();
            CreateApplicationFieldMenu(m_grpMergeFields);
        }

        private void AddFinishGroup()
        {
            m_btnPreview = new Ribbon.RibbonButton
            {
                DisplayMode = Ribbon.IconTextRelation.IconAndText,
                Text = Resources.BTN_PREVIEW,
                Name = "BTN_PREVIEW",
                IsAddToQuickAccessToolbarEnabled = false
            };
            m_btnPreview.ToolTip.Title = Resources.BTN_PREVIEW;
            m_btnPreview.ToolTip.Description = Resources.BTN_PREVIEW_TOOLTIP;
            m_btnPreview.Click += BtnPreview_Click;

            Ribbon.RibbonGroup finishGroup = new Ribbon.RibbonGroup { Text = Resources.RIBBON_GROUP_FINISH, IsAddToQuickAccessToolbarEnabled = false };
            finishGroup.DialogBoxLauncher.Visible = false;
            finishGroup.RibbonItems.Add(m_btnPreview);
            m_reportingTab.RibbonGroups.Add(finishGroup);
        }

        /// <summary>
        /// Merges the document with the first records of the data source, one document a record,
        /// and shows them on the preview tab.
        /// </summary>
        private void BtnPreview_Click(object sender, EventArgs e)
        {
            TXTextControl.DocumentServer.DataSources.DataTableInfo master = m_reportingTab.DataSourceManager.MasterDataTableInfo;
            if (master == null)
            {
                MessageBox.Show(Resources.MSG_SELECT_DATA_SOURCE_FIRST, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (m_dlgLimitPreviewData.ShowDialog(this) != DialogResult.OK)
                return;

            m_editMode = m_textControl.EditMode;
            m_textControl.Save(out m_textControlContent, TXTextControl.BinaryStreamType.InternalUnicodeFormat);
            m_lstMergedFiles = new List<byte[]>();
            foreach (DataRow row in master.Table.Rows)
            {
                if (m_lstMergedFiles.Count == m_dlgLimitPreviewData.MaxRecords)
                    break;
                m_textControl.Load(m_textControlContent, TXTextControl.BinaryStreamType.InternalUnicodeFormat);
                foreach (TXTextControl.ApplicationField field in m_textControl.ApplicationFields)
                {
                    TXTextControl.DocumentServer.Fields.MergeField mergeField = field.ToFieldAdapter();
                    if (mergeField != null && row.Table.Columns.Contains(mergeField.Name))
                        field.Text = row[mergeField.Name].ToString();
                }
                m_textControl.Save(out byte[] merged, TXTextControl.BinaryStreamType.InternalUnicodeFormat);
                m_lstMergedFiles.Add(merged);
            }
            if (m_lstMergedFiles.Count == 0)
            {
                m_textControl.Load(m_textControlContent, TXTextControl.BinaryStreamType.InternalUnicodeFormat);
                MessageBox.Show(Resources.MERGE_NO_MERGE_RESULTS, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            m_nPreviewCount = m_lstMergedFiles.Count;
            m_iPreviewIndex = 0;
            m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex], TXTextControl.BinaryStreamType.InternalUnicodeFormat);
            m_textControl.EditMode = TXTextControl.EditMode.ReadOnly;
            m_ctgReportingPreview.Visible = true;
            m_ribbon.SelectedTab = m_previewTab;
            m_btnPreview.Enabled = false;
            UpdateNavigateButtons();
        }

        private void FileHandler_ShowMessageBox(object sender, ShowMessageBoxEventArgs e)
        {
            e.DialogResult = MessageBox.Show(this, e.Message, ProductName, e.Buttons.ToWinFormsButton(), e.Icon.ToWinFormsIcon()).ToFileHandlerDialogResult();
        }

        private void FileHandler_DocumentDirtyChanged(object sender, DocumentDirtyChangedEventArgs e)
        {
            SetWindowTitle(m_fileHandler.DocumentTitle, e.NewValue);
        }

        private void FileHandler_DocumentFileNameChanged(object sender, DocumentFileNameChangedEventArgs e)
        {
            SetWindowTitle(m_fileHandler.DocumentTitle, m_fileHandler.IsDocumentDirty);
        }

        private void FileHandler_RecentFileListChanged(object sender, EventArgs e)
        {
            SetRecentItemsList(m_fileHandler.RecentFiles);
        }

        private void FileHandler_UserInputRequested(object sender, UserInputRequestedEventArgs e)
        {
            using (UserPromptDialog prompt = new UserPromptDialog(e.Title, e.Label, e.Value, e.IsPassword))
            {
                e.DialogResult = prompt.ShowDialog(this).ToFileHandlerDialogResult();
                e.Value = prompt.Value;
            }
        }

        // Printing is offered only when the document allows it.
        private void FileHandler_DocumentAccessPermissionsChanged(object sender, EventArgs e)
        {
            bool canPrint = (m_fileHandler.DocumentAccessPermissions & (TXTextControl.DocumentAccessPermissions.AllowLowLevelPrinting | TXTextControl.DocumentAccessPermissions.AllowHighLevelPrinting)) != 0;
            m_btnAppMenu_Print.Enabled = canPrint;
            m_btnPrintQuick.Enabled = canPrint;
        }

        /// <summary>
        /// A signature link asks the patient to sign (licence 83); any other link opens its target.
        /// </summary>
        private void OpenHyperlink(string target)
        {
            if (target == "LINK_SIGNPATIENT" || target == "LINK_PARAPATIENT")
            {
                if (!IsLicenceOK(83))
                    return;
                if (target == "LINK_SIGNPATIENT")
                    DoPatientSignature();
                else
                    DoPatientParagraphe();
                return;
            }
            try
            {
                Process.Start(target);
            }
            catch (Exception)
            {
                MessageBox.Show(string.Format(Resources.MSG_COULD_NOT_OPEN_LINK, target), ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OpenDroppedDocument()
        {
            if (m_fileHandler.Open(m_dragDropHandler.FileName, false) && (m_fileHandler.m_nNumPat > 0) && (m_fileHandler.m_nMail == 0))
            {
                fusionerLeDocMenuItem_Click(null, null);
            }
        }

        private void InsertDroppedImage(DragEventArgs e)
        {
            TXTextControl.Image image = new TXTextControl.Image();
            image.FileName = m_dragDropHandler.FileName;
            m_textControl.Images.Add(image, TXTextControl.HorizontalAlignment.Right, -1, TXTextControl.ImageInsertionMode.MoveWithText);
        }

        /// <summary>
        /// The patient signs on the pad: the signature goes into the IMAGE_SIGNPATIENT images, and
        /// the signed document is saved as the signed PDF of the patient.
        /// </summary>
        private void DoPatientSignature()
        {
            if (m_fileHandler.m_nNumPat <= 0 || m_fileHandler.m_nMail == 1)
                return;

            string pathparam = string.Format("{0}fparams.ini", m_fileHandler.m_UserPath);
            int.TryParse(iniFileHandler.IniReadValue("Signature", "EnableErrorMessage", pathparam), out int nReportErrors);
            string sError = string.Empty;
            if (!CallWacomSignAPI(nReportErrors == 1, ref sError, 1))
                return;

            foreach (TXTextControl.Image img in m_textControl.Images)
            {
                if (img.Name.Contains("IMAGE_SIGNPATIENT") && File.Exists(Path.GetFullPath(@"c:\reports\signature_patient.png")))
                {
                    m_fileHandler.ChangeImageFileName(m_textControl, img, "c:\\reports\\signature_patient.png", false);
                    img.FileName = "c:\\reports\\signature_patient.png";
                    m_fileHandler.SetDocumentDirty(true);
                    _isDocumentSigned = true;
                }
            }
            if (_isDocumentSigned)
                m_fileHandler.Save();
        }

        /// <summary>
        /// Captures a signature (type 1) or an initial (type 2) of the patient on the signature pad
        /// into c:\reports\signature_patient.png or signature_patient_para.png. A failure is put in
        /// sError, and shown when bReportErrors is set.
        /// </summary>
        private bool CallWacomSignAPI(bool bReportErrors, ref string sError, int nType)
        {
            try
            {
                SignaturePad pad = new SignaturePad();
                if (!pad.Capture(m_sPatientName, m_sReasonForSigning))
                {
                    sError = "La signature a été annulée.";
                    return false;
                }
                Directory.CreateDirectory(Path.GetFullPath(@"c:\reports"));
                string fileName = nType == 1 ? "c:\\reports\\signature_patient.png" : "c:\\reports\\signature_patient_para.png";
                pad.RenderBitmap(fileName, nType == 1 ? 400 : 200, nType == 1 ? 150 : 100, ColorToBGR(Color.Navy), ColorToBGR(Color.White));
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                if (bReportErrors)
                    MessageBox.Show(sError, "Signature", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
