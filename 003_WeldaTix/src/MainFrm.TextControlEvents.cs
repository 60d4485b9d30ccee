/*
 * Connects the main form's text control to the rest of the editor. Its event handlers keep the
 * dirty flag, the undo and redo buttons, and the table and frame ribbon tabs in step with the
 * caret and selection. Its key handler maps Enter, Space, Delete, Insert and several Ctrl
 * shortcuts to field, file and print actions. Frame context menus are built lazily: each
 * data-source submenu is filled only when it opens, and the menu path of a clicked column becomes
 * the frame name. RunEmail prepares the USB or c:\tmp\sendfiles folders, asks whether to attach
 * the current document, reads the patient data XML through GetMergeMailInfo to choose
 * single-patient or mailing mode, and opens FormEmail. Other helpers map file extensions to save
 * formats, derive a signing reason from the document's file name and swap a signed paragraph image
 * into the document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WeldaTix.Properties;
using Florentis;
using System.Drawing;

namespace WeldaTix
{
    public partial class MainFrm : TXTextControl.Windows.Forms.Ribbon.RibbonForm
    {
        /// <summary>
        /// Returns the current local time formatted for the text field whose name selects the
        /// pattern. For example, at 14:03:09 "datetime_5" gives "14:03:09" and "datetime_7" gives
        /// "14h03". The quoted ':' and 'h' are literals, so the separator does not follow the
        /// culture's time separator, while day and month names do follow the current culture. Any
        /// name not listed, including other datetime numbers, returns the empty initial value.
        /// </summary>
        public string SetOtherFields(TXTextControl.TextField Field)
        {
            string rvalue = "";

            switch (Field.Name)
            {
                case "datetime_2":
                    rvalue = DateTime.Now.ToString("HH':'mm':'ss dddd dd MMMM yyyy");
                    break;
                case "datetime_3":
                    rvalue = DateTime.Now.ToString("dddd dd MMMM yyyy");
                    break;
                case "datetime_4":
                    rvalue = DateTime.Now.ToString("dd MMMM yyyy");
                    break;
                case "datetime_5":
                    rvalue = DateTime.Now.ToString("HH':'mm':'ss");
                    break;
                case "datetime_6":
                    rvalue = DateTime.Now.ToString("HH':'mm");
                    break;
                case "datetime_7":
                    rvalue = DateTime.Now.ToString("HH'h'mm");
                    break;
            }

            return rvalue;
        }

        /// <summary>
        /// MainFrm_Shown runs first, which closes the splash screen and activates the form if that
        /// has not yet happened and the form is not in e-mail mode. Then the modal ChooseImages
        /// dialog opens with the file handler, the given text control and the form path.
        /// </summary>
        public void ShowImagePickUpDialog(TXTextControl.TextControl txtCtrl, string pathFormulaire)
        {
            MainFrm_Shown(null, null);
            ChooseImages c = new ChooseImages(m_fileHandler, txtCtrl, pathFormulaire);
            c.ShowDialog();
        }

        /// <summary>
        /// Maps an extension (dot included, lower case) to the stream format used for saving and
        /// sets dt to the matching DocType. Only .pdf, .doc and .docx get their own stream format;
        /// .tx, .htm, .html, .rtf and .txt all save as InternalUnicodeFormat and differ only in dt.
        /// An unmatched extension returns InternalUnicodeFormat and leaves dt as the caller passed
        /// it. For example, ".PDF" is not matched, which is why GetTxControlData lowers the
        /// extension first.
        /// </summary>
        public TXTextControl.BinaryStreamType GetBinaryStreamType(string ext, ref DocType dt)
        {
            TXTextControl.BinaryStreamType binaryStreamType = TXTextControl.BinaryStreamType.InternalUnicodeFormat;

            switch (ext)
            {
                case ".pdf":
                    binaryStreamType = TXTextControl.BinaryStreamType.AdobePDF;
                    dt = DocType.PDF;
                    break;
                case ".tx":
                    binaryStreamType = TXTextControl.BinaryStreamType.InternalUnicodeFormat;
                    dt = DocType.TX;
                    break;
                case ".doc":
                    binaryStreamType = TXTextControl.BinaryStreamType.MSWord;
                    dt = DocType.DOC;
                    break;
                case ".docx":
                    binaryStreamType = TXTextControl.BinaryStreamType.MSWordX;
                    dt = DocType.DOCX;
                    break;
                case ".htm":
                case ".html":
                    binaryStreamType = TXTextControl.BinaryStreamType.InternalUnicodeFormat;
                    dt = DocType.HTML;
                    break;
                case ".rtf":
                    binaryStreamType = TXTextControl.BinaryStreamType.InternalUnicodeFormat;
                    dt = DocType.RTF;
                    break;
                case ".txt":
                    binaryStreamType = TXTextControl.BinaryStreamType.InternalUnicodeFormat;
                    dt = DocType.TXT;
                    break;
            }

            return binaryStreamType;
        }

        /// <summary>
        /// Requires a tmp folder at the root of the drive letter in _LecteurUsb and prepares
        /// tmp\sendFiles with its Email, attach and image subfolders. Returns false with a warning
        /// when tmp is absent, when an existing sendFiles already holds a file, or when any file
        /// system call throws. sendFiles is scanned only if it existed before this call, so a
        /// freshly created one is never reported as full.
        /// </summary>
        public bool IsUsbFoldersOK()
        {
            string DirWork, TxFiles;
            string[] files;

            try
            {
                // Without a tmp folder at the root of drive _LecteurUsb, the drive is treated as
                // not inserted. The full paths let Mono map the drive-relative paths.
                DirWork = Path.GetFullPath(_LecteurUsb + ":" + "\\tmp");
                if (!System.IO.Directory.Exists(DirWork))
                {
                    MessageBox.Show("Veuillez introduire la clé USB avant de continuer !", "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return (false);
                }

                DirWork = Path.GetFullPath(_LecteurUsb + ":" + "\\tmp\\sendFiles");
                if (!System.IO.Directory.Exists(DirWork))
                {
                    System.IO.Directory.CreateDirectory(DirWork);
                }
                else
                {
                    TxFiles = DirWork + "\\";
                    // AllDirectories makes a file left in Email, attach or image count as well, so
                    // a single leftover attachment blocks the run.
                    files = System.IO.Directory.GetFiles(TxFiles, "*.*", System.IO.SearchOption.AllDirectories);
                    if (files.Length > 0)
                    {
                        MessageBox.Show("Le logiciel a détecté la présence des emails dans la clé USB.\nVeuillez les envoyer avant de continuer !", "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return (false);
                    }
                }

                // The three subfolders are created only after sendFiles has proved empty or was
                // just created, so a true result means all four folders exist.
                DirWork = Path.GetFullPath(_LecteurUsb + ":" + "\\tmp\\sendFiles\\Email");
                if (!System.IO.Directory.Exists(DirWork))
                {
                    System.IO.Directory.CreateDirectory(DirWork);
                }

                DirWork = Path.GetFullPath(_LecteurUsb + ":" + "\\tmp\\sendFiles\\attach");
                if (!System.IO.Directory.Exists(DirWork))
                {
                    System.IO.Directory.CreateDirectory(DirWork);
                }

                DirWork = Path.GetFullPath(_LecteurUsb + ":" + "\\tmp\\sendFiles\\image");
                if (!System.IO.Directory.Exists(DirWork))
                {
                    System.IO.Directory.CreateDirectory(DirWork);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false);
            }

            return (true);
        }

        public TXTextControl.TextControl GetTextControl()
        {
            return (m_textControl);
        }

        /// <summary>
        /// Opens the e-mail form after preparing folders and attachment state. When _DoNotSendMail
        /// is 1, the USB folders must pass IsUsbFoldersOK before anything else happens.
        /// </summary>
        public void RunEmail()
        {
            string DirWork;

            if (_DoNotSendMail == 1 && IsUsbFoldersOK() == false)
                return;

            string executionAllow = iniFileHandler.IniReadValue("Execution", "Allow", "C:\\\\gprofile\\\\Gidrech.ini");
            // Only the exact string "False" blocks the run; any other value read from the ini file
            // lets it continue.
            if (executionAllow == "False")
            {
                MessageBox.Show("La mise à jour du dossier des patients est en cours d'exécution.\nVeuillez patienter !", "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // c:\tmp\sendfiles must exist because FormEmail empties it below, before the dialog
            // opens, so each send starts with the folder empty. The full path lets Mono map the
            // drive-relative path.
            DirWork = Path.GetFullPath("c:" + "\\tmp");
            if (!System.IO.Directory.Exists(DirWork))
            {
                System.IO.Directory.CreateDirectory(DirWork);
            }
            DirWork = Path.GetFullPath("c:" + "\\tmp\\sendfiles");
            if (!System.IO.Directory.Exists(DirWork))
            {
                System.IO.Directory.CreateDirectory(DirWork);
            }

            // r stays No unless there is a document (a saved name or an original name) and the
            // context is a patient, mail mode or a clinic. The attach question is asked only then,
            // and every later test for Yes fails otherwise.
            DialogResult r = DialogResult.No;
            if (((m_fileHandler.DocumentFileName != "") || (m_originalFileName != "")) &&
                ((m_fileHandler.m_nNumPat > 0) || (m_fileHandler.m_nMail == 1) || m_fileHandler.m_isClinique))
            {
                r = MessageBox.Show("Voulez-vous ajouter le document en cours en pièce-jointe ?", "Confirmation", MessageBoxButtons.YesNo);
            }

            bool IsMergeNeeded = false;
            bool IsMailingActivated = false;
            int nPat = 0;
            string email = "";

            // The attached copy is saved only for a patient document the user chose to attach.
            if ((m_fileHandler.m_nNumPat > 0) && (r == DialogResult.Yes))
                m_fileHandler.SaveAttachedDocument();

            // In patient or mail mode the data XML decides merge and mailing. IsMergeNeeded is
            // then forced false unless the user answered Yes, so FormEmail gets no merge without
            // an attachment.
            if ((m_fileHandler.m_nNumPat > 0) || (m_fileHandler.m_nMail == 1))
            {
                GetMergeMailInfo(ref IsMergeNeeded, ref IsMailingActivated, ref nPat, ref email);
                if (r != DialogResult.Yes)
                    IsMergeNeeded = false;
                if (m_fileHandler.m_nMail == 1)
                    fusionerLeDocMenuItem_Click(null, null);
            }

            FormEmail m;
            // If FormEmail's constructor throws, the message is shown. When the program was
            // started with an attached file, the main form closes just as it does after a normal
            // send.
            try
            {
                m = new FormEmail(this, IsMergeNeeded, IsMailingActivated, nPat, email);
                m._tmpAttachedFilename = "";
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                if (_attachedFile.Length > 0)
                    this.Close();
                return;
            }

            // DirWork must still hold the c:\tmp\sendfiles path set above; assigning DirWork again
            // in between would empty a different folder.
            m.EmptyFolder(new System.IO.DirectoryInfo(DirWork));
            m._dbasename = _DataBaseName;
            m._isDocTtxAttachAllowed = (r == DialogResult.Yes);
            if (r == DialogResult.Yes)
            {
                // The attachment name is the file name part of the saved document, or the original
                // file name when the document was never saved.
                m._attachedFilename = m_fileHandler.DocumentFileName == "" ? m_originalFileName : System.IO.Path.GetFileName(m_fileHandler.DocumentFileName);
            }
            // The "@publipostage" marker is not added to the attachment list. Because it is
            // non-empty, it still closes the form after the dialog.
            if ((_attachedFile.Length > 0) && (_attachedFile != "@publipostage"))
            {
                m._attachedList.Add(_attachedFile);
            }
            m.ShowDialog();

            if (_attachedFile.Length > 0)
                this.Close();
        }



        /// <summary>
        /// Returns the saved document path as stored when there is one; otherwise it rebuilds the
        /// path from the original folder and file name joined by a backslash.
        /// </summary>
        public string GetDocumentPrincipalName()
        {
            if (m_fileHandler.DocumentFileName != "")
                return m_fileHandler.DocumentFileName;
            else
                return m_originalFilePath + "\\" + m_originalFileName;
        }

        // The document merged with one patient row of the data XML already read, as GetNextClient
        // merges it for the mailing print, saved as a PDF numbered after the row in
        // c:\tmp\sendfiles for that patient's e-mail.
        public string GetMergedDocumentName(DataRow record)
        {
            m_dsClients = record.Table.DataSet;
            documentRow = record.Table.Rows.IndexOf(record);
            GetNextClient();
            // The PDF number is the zero-based row index plus one, so the third row of a document
            // named report.tx gives c:\tmp\sendfiles\report 3.pdf. Exporting to this name replaces
            // any earlier file of the same name.
            string fileName = Path.GetFullPath("c:\\tmp\\sendfiles\\" + Path.GetFileNameWithoutExtension(m_originalFileName) + " " + (documentRow + 1) + ".pdf");
            ExportToDecidedFormat(fileName, DocType.PDF);
            return fileName;
        }

        // Description:
        //      Set wether the merge is needed
        private void GetMergeMailInfo(ref bool IsMergeNeeded, ref bool IsMailingActivated, ref int nPat, ref string email)
        {
            // nPat starts as the document's patient number and is overwritten by the row's
            // Num_Patient when the XML holds exactly one patient.
            if (m_fileHandler.m_nNumPat > 0)
                nPat = m_fileHandler.m_nNumPat;

            // patient/correspondant email
            string sSelectEmail = (m_nCorrespondant != 1) ? "Email" : "Cp_Email";
            
            // Reads the whole data XML named by _DataBaseName. The patient table is table 0 when
            // it is named ps_patient_record, and table 1 otherwise. One row selects single-patient
            // mode with its number and trimmed e-mail, more rows turn on mailing mode, and zero
            // rows leave both values as passed in.
            DataSet inputClientsDataSet = new DataSet("clients");
            inputClientsDataSet.ReadXml(_DataBaseName);
            int i = inputClientsDataSet.Tables[0].TableName == "ps_patient_record" ? 0 : 1;
            if (inputClientsDataSet.Tables[i].Rows.Count ==1)
            {
                DataRow r = inputClientsDataSet.Tables[i].Rows[0];

                nPat = Convert.ToInt32(r["Num_Patient"].ToString());
                email = r[sSelectEmail].ToString().Trim();
            }
            else if (inputClientsDataSet.Tables[i].Rows.Count > 1)
            {
                IsMailingActivated = true;
            }

            TXTextControl.Section m_section = m_textControl.Sections.GetItem();

            // Any text field in the main text makes a merge needed. Header, footer and frame
            // fields are searched only while no field has been found, so the first hit ends the
            // search.
            if (m_textControl.TextFields.Count > 0)
            {
                IsMergeNeeded = true;
            }

            // search for text fields in header / footer sections
            if (!IsMergeNeeded)
            {
                TXTextControl.HeaderFooter headerFooter = m_section.HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.Header);
                if (headerFooter != null && headerFooter.TextFrames != null)
                {
                    // Activate and Deactivate bracket the frame scan, so the header is inactive
                    // again after a hit or after a full pass.
                    headerFooter.Activate();
                    foreach (TXTextControl.TextFrame m_headerTextFrame in headerFooter.TextFrames)
                    {
                        if (m_headerTextFrame.TextFields.Count > 0)
                        {
                            IsMergeNeeded = true;
                            break;
                        }
                    }
                    headerFooter.Deactivate();
                }
            }

            if (!IsMergeNeeded)
            {
                TXTextControl.HeaderFooter headerFooter = m_section.HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.Footer);
                if (headerFooter != null && headerFooter.TextFrames != null)
                {
                    // The footer is scanned the same way as the header, and only when the header
                    // held no field.
                    headerFooter.Activate();
                    foreach (TXTextControl.TextFrame m_footerTextFrame in headerFooter.TextFrames)
                    {
                        if (m_footerTextFrame.TextFields.Count > 0)
                        {
                            IsMergeNeeded = true;
                            break;
                        }
                    }
                    headerFooter.Deactivate();
                }
            }

            // search for text fields in frames
            if (!IsMergeNeeded)
            {
                foreach (TXTextControl.TextFrame m_textFrame in m_textControl.TextFrames)
                {
                    if (m_textFrame.TextFields.Count > 0)
                    {
                        IsMergeNeeded = true;
                        break;
                    }
                }
            }

            // The data set is only used for the row counts above and is released before returning.
            inputClientsDataSet.Clear();
            inputClientsDataSet.Dispose();
            inputClientsDataSet =null;
        }

        /// <summary>
        /// Gets the TX Text Control data as a byte array.
        /// </summary>
        /// <param name="outbytes">The output bytes.</param>
        /// <param name="dt">The dt.</param>
        public TXTextControl.BinaryStreamType GetTxControlData(out byte[] outbytes, ref DocType dt)
        {
            // The save format follows the saved document's extension. A document without an
            // extension gets an empty string here, is saved in the internal format, and leaves dt
            // unchanged.
            string ext = System.IO.Path.GetExtension(m_fileHandler.DocumentFileName);

            TXTextControl.BinaryStreamType binaryStreamType = this.GetBinaryStreamType(ext.ToLower(), ref dt);
            m_textControl.Save(out outbytes, binaryStreamType);

            return binaryStreamType;
        }

        // called after the main form has been shown
        private void MainFrm_Shown(object sender, EventArgs e)
        {
            // m_bLayoutCalled makes this run at most once; in e-mail mode the splash screen and
            // activation are left alone.
            if ((m_bLayoutCalled == false) && (m_bEmailCall == false))
            {
                m_bLayoutCalled = true;
                this.Activate();
                RenrevoSplashScreen.SplashScreen.CloseForm();
            }
        }

        // Description:
        //      Create a menu item for frames
        private void AddFrameContextMenuItems(ContextMenuStrip contextMenuStrip)
        {
            // Only the frame at the input position counts, and with none selected not even the
            // separator is added. Chart frames get nothing after the separator. Text and drawing
            // frames get only the name item, and other frames get both the data source and name
            // items.
            TXTextControl.FrameBase frameObj = m_textControl.Frames.GetItem();

            if (frameObj == null)
                return;

            contextMenuStrip.Items.Add(new ToolStripSeparator());

            // add "select data source" but not for chart frames
            if (!(frameObj is TXTextControl.DataVisualization.ChartFrame))
            {
                // for text frames / drawing frames skip the "select data source" thing
                if (!(frameObj is TXTextControl.DataVisualization.DrawingFrame || frameObj is TXTextControl.TextFrame))
                    this.AddSelectFrameDataSourceMenuItem(contextMenuStrip);

                // add frame name menu item in any case
                this.AddFrameNameContextMenuItem(contextMenuStrip);
            }
        }

        // Description:
        //      Create a menu item "select data source" for selecting the frame name
        private void AddSelectFrameDataSourceMenuItem(ContextMenuStrip contextMenuStrip)
        {
            // The item is greyed out when no master table is set. Its submenu starts with one
            // placeholder, which the DropDownOpening handler clears and replaces.
            ToolStripMenuItem m = new ToolStripMenuItem(Properties.Resources.CONTEXTMENU_FRAME_SEL_DATA_SOURCE,
                new System.Drawing.Bitmap(typeof(MainFrm), "databaseplain.png".ToSmallImageRes()));
            m.DropDownOpening += new EventHandler(SelectFrameDataSourceMenuItem_DropDownOpening);
            // add null item since DropDownOpening is not fired if DropDown has no items
            m.DropDownItems.Add("-");
            m.Enabled = m_reportingTab.DataSourceManager.MasterDataTableInfo != null;
            contextMenuStrip.Items.Add(m);
        }

        // Description:
        //      Fill data source menu items on DropDownOpening
        private void SelectFrameDataSourceMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem mnuItm = sender as ToolStripMenuItem;
            if (mnuItm == null)
                return;

            // Each opening rebuilds the first level from the current master table, so the columns
            // reflect the data source at the time of opening.
            this.AddSelectFrameDataSourceMenuItems(mnuItm, m_reportingTab.DataSourceManager.MasterDataTableInfo);
        }

        // Description:
        //      Create menu items in select data source context menu item for a specific
        //      data table info
        private void AddSelectFrameDataSourceMenuItems(ToolStripMenuItem mnuItm, TXTextControl.DocumentServer.DataSources.DataTableInfo table)
        {
            // Clearing first removes the "-" placeholder and any items from an earlier opening.
            // Columns become clickable leaf items. Child tables become submenus tagged with their
            // table info, which get the same treatment when opened, so the tree is built one level
            // at a time however deep it goes.
            mnuItm.DropDownItems.Clear();

            foreach (TXTextControl.DocumentServer.DataSources.DataColumnInfo col in table.Columns)
            {
                ToolStripMenuItem mnuitmCol = new ToolStripMenuItem(col.ColumnName,
                    new System.Drawing.Bitmap(typeof(MainFrm), "selecttablecol.png".ToSmallImageRes()), FrameDataSourceColItem_Click);
                mnuItm.DropDownItems.Add(mnuitmCol);
            }

            foreach (TXTextControl.DocumentServer.DataSources.DataTableInfo childTable in table.ChildTables)
            {
                ToolStripMenuItem m = new ToolStripMenuItem(childTable.TableName,
                    new System.Drawing.Bitmap(typeof(MainFrm), "table.png".ToSmallImageRes()));
                m.Tag = childTable;
                m.DropDownOpening += new EventHandler(FrameDataSourceTblItem_DropDownOpening);
                // add null item since DropDownOpening is not fired if DropDown has no items
                m.DropDownItems.Add("-");
                mnuItm.DropDownItems.Add(m);
            }
        }

        // Description:
        //      Fill data source sub menu items
        private void FrameDataSourceTblItem_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem mnuItm = sender as ToolStripMenuItem;
            if (mnuItm == null)
                return;

            // A submenu without a DataTableInfo tag is left with its placeholder.
            TXTextControl.DocumentServer.DataSources.DataTableInfo dataTable = mnuItm.Tag as TXTextControl.DocumentServer.DataSources.DataTableInfo;
            if (dataTable == null)
                return;

            this.AddSelectFrameDataSourceMenuItems(mnuItm, dataTable);
        }

        // Description:
        //      Set the frame name from the clicked data source column menu item
        private void FrameDataSourceColItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnuItm = sender as ToolStripMenuItem;
            if (mnuItm == null)
                return;

            TXTextControl.FrameBase frameObj = m_textControl.Frames.GetItem();
            if (frameObj == null)
                return;

            // The frame name is the dotted path of menu texts leading to the clicked column, as
            // built by GenerateFieldName.
            frameObj.Name = GenerateFieldName(mnuItm);
        }

        // Description:
        //      Generate field name for given menu item. When the menu item is from the
        //      select data source context menu, the item texts are used for generating the
        //      frame name
        private string GenerateFieldName(ToolStripMenuItem mnuItm)
        {
            // Walks up from the clicked item through OwnerItem and stops at the item whose strip
            // is the context menu itself, so the top "select data source" item is left out. For
            // example, clicking column Name under child table Orders collects [Name, Orders],
            // which is reversed and joined to "Orders.Name". A column of the master table gives
            // just its own name.
            List<string> tags = new List<string>();
            while (mnuItm != null && !(mnuItm.GetCurrentParent() is ContextMenuStrip))
            {
                tags.Add(mnuItm.Text);
                mnuItm = mnuItm.OwnerItem as ToolStripMenuItem;
            }

            tags.Reverse();
            return string.Join(".", tags.ToArray());
        }

        private void AddFrameNameContextMenuItem(ContextMenuStrip contextMenuStrip)
        {
            contextMenuStrip.Items.Add(Properties.Resources.CONTEXTMENU_FRAME_NAME,
                new System.Drawing.Bitmap(typeof(MainFrm), "objectname.png".ToSmallImageRes()),
                SetFrameName_Click);
        }

        private void SetFrameName_Click(object sender, EventArgs e)
        {
            // Nothing happens when no frame is selected. The prompt is prefilled with the current
            // name, and the name changes only when the user presses OK.
            TXTextControl.FrameBase frameObj = m_textControl.Frames.GetItem();
            if (frameObj == null)
                return;

            string currName = frameObj.Name;

            UserPromptDialog uds = new UserPromptDialog(Properties.Resources.USR_INP_FRAME_NAME_TITLE,
                Properties.Resources.USR_INP_FRAME_NAME_LABEL, currName);
            if (uds.ShowDialog(this) == DialogResult.OK)
                frameObj.Name = uds.Value;
        }

        private void MnuItm_Properties_Click(object sender, EventArgs e)
        {
            FieldSettings();
        }

        private void MnuItm_Delete_Click(object sender, EventArgs e)
        {
            DeleteField();
        }

        private void DeleteField()
        {
            // Removes the application field at the input position; nothing is done when the caret
            // is not in one.
            TXTextControl.ApplicationField af = m_textControl.ApplicationFields.GetItem();

            if (af == null)
                return;

            m_textControl.ApplicationFields.Remove(af);
        }

        private void FieldSettings()
        {
            // The dialog opens right-to-left when the form does. The field's type name picks the
            // matching dialog and other types open nothing. The empty catch also ends the method
            // silently when GetItem finds no field at the input position.
            bool bRightToLeft = (this.RightToLeft == RightToLeft.Yes);

            try
            {
                switch (m_textControl.ApplicationFields.GetItem().TypeName)
                {
                    case "MERGEFIELD":
                        TXTextControl.DocumentServer.Fields.MergeField mergeField =
                            new TXTextControl.DocumentServer.Fields.MergeField(m_textControl.ApplicationFields.GetItem());
                        mergeField.ShowDialog(this, bRightToLeft);
                        break;

                    case "DATE":
                        TXTextControl.DocumentServer.Fields.DateField dateField =
                            new TXTextControl.DocumentServer.Fields.DateField(m_textControl.ApplicationFields.GetItem());
                        dateField.ShowDialog(this, bRightToLeft);
                        break;

                    case "INCLUDETEXT":
                        TXTextControl.DocumentServer.Fields.IncludeText includeText =
                            new TXTextControl.DocumentServer.Fields.IncludeText(m_textControl.ApplicationFields.GetItem());
                        includeText.ShowDialog(this, bRightToLeft);
                        break;

                    case "IF":
                        TXTextControl.DocumentServer.Fields.IfField ifField =
                            new TXTextControl.DocumentServer.Fields.IfField(m_textControl.ApplicationFields.GetItem());
                        ifField.ShowDialog(this, bRightToLeft);
                        break;

                    case "NEXTIF":
                        TXTextControl.DocumentServer.Fields.NextIfField nextIfField =
                            new TXTextControl.DocumentServer.Fields.NextIfField(m_textControl.ApplicationFields.GetItem());
                        nextIfField.ShowDialog(this, bRightToLeft);
                        break;
                }
            }
            catch { }
        }

        private void TextControl_InputPositionChanged(object sender, EventArgs e)
        {
            // The table tools tab shows only while the caret is in a table and the reporting
            // preview tab is hidden.
            this.m_ctgTableTools.Visible = m_textControl.Tables.GetItem() != null && !m_ctgReportingPreview.Visible;
        }

        private void TextControl_Changed(object sender, EventArgs e)
        {
            // Any change marks the document dirty; nothing in these handlers clears the flag.
            m_fileHandler.IsDocumentDirty = true;
        }

        // Description:
        //      Opening context menu
        private void TextControl_TextContextMenuOpening(object sender, TXTextControl.TextContextMenuEventArgs e)
        {
            // add menu items for frames
            if ((e.ContextMenuLocation & TXTextControl.ContextMenuLocation.Frames) != 0)
                this.AddFrameContextMenuItems(e.TextContextMenu);

            // show context menu for merge fields
            if ((e.ContextMenuLocation & TXTextControl.ContextMenuLocation.Fields) != 0)
            {
                // For a field location the standard menu is replaced: the field menu opens at the
                // mouse position and e.Cancel suppresses the default menu. With no application
                // field there, the default menu stays, including any frame items added above.
                TXTextControl.ApplicationField af = m_textControl.ApplicationFields.GetItem();
                if (af == null)
                    return;

                m_contextMenuAppFields.Show(this, PointToClient(Cursor.Position));
                e.Cancel = true;
            }
        }

        private void TextControl_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CanUndo":
                    // The undo and redo buttons follow the control's change notifications for
                    // CanUndo and CanRedo; other property changes are ignored.
                    m_btnUndo.Enabled = m_textControl.CanUndo;
                    break;
                case "CanRedo":
                    m_btnRedo.Enabled = m_textControl.CanRedo;
                    break;
            }
        }

        private void TextControl_FrameSelected(object sender, TXTextControl.FrameEventArgs e)
        {
            // The frame tools tab appears on frame selection and also on drawing activation.
            this.m_ctgFrameTools.Visible = true;
        }

        private void TextControl_DrawingActivated(object sender, TXTextControl.DataVisualization.DrawingEventArgs e)
        {
            this.m_ctgFrameTools.Visible = true;
        }

        private void TextControl_FrameDeselected(object sender, TXTextControl.FrameEventArgs e)
        {
            // The tab is hidden only when no frame is selected and no drawing is active, so
            // leaving one of them while the other remains keeps the tab visible.
            if (m_textControl.Frames.GetItem() == null &&
                m_textControl.Drawings.GetActivatedItem() == null)
                this.m_ctgFrameTools.Visible = false;
        }

        private void TextControl_DrawingDeselected(object sender, TXTextControl.DataVisualization.DrawingEventArgs e)
        {
            if (m_textControl.Frames.GetItem() == null &&
                m_textControl.Drawings.GetActivatedItem() == null)
                this.m_ctgFrameTools.Visible = false;
        }

        private void TextControl_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // ENTER / SPACE: close field
                case Keys.Enter:
                case Keys.Space:
                    // With the caret in a text field, Enter or Space moves the caret onto the
                    // field's last character, placed behind the field, and the key is not marked
                    // handled. For example, a field with Start 10 and Length 5 puts the caret at
                    // 14 with TextFieldPosition.Behind.
                    if (m_textControl.TextFields.GetItem() != null)
                    {
                        int startposition = m_textControl.TextFields.GetItem().Start;
                        int length = m_textControl.TextFields.GetItem().Length;

                        startposition = (startposition + length) - 1;

                        m_textControl.InputPosition = new TXTextControl.InputPosition(startposition,
                            TXTextControl.TextFieldPosition.Behind);
                    }
                    break;

                // INSERT: toggle insertion mode
                case Keys.Insert:
                    // Only an unmodified Insert toggles the mode.
                    if (!e.Control && !e.Alt && !e.Shift)
                        this.ToggleInsertionMode();
                    break;

                // Delete: delete textfield
                case Keys.Delete:
                    // Delete inside a text field removes the whole field.
                    if (m_textControl.TextFields.GetItem() != null)
                        m_textControl.TextFields.Remove(m_textControl.TextFields.GetItem());
                    break;

                // CTRL + P: print document
                case Keys.P:
                    if (e.Control && !e.Alt && !e.Shift)
                    {
                        // Printing is allowed when either the low-level or the high-level printing
                        // permission is set, with a job title of document title, " - " and product
                        // name. Otherwise the key is marked handled and nothing prints.
                        if ((m_fileHandler.DocumentAccessPermissions & (TXTextControl.DocumentAccessPermissions.AllowLowLevelPrinting | TXTextControl.DocumentAccessPermissions.AllowHighLevelPrinting)) != 0)
                            m_textControl.Print(m_fileHandler.DocumentTitle + " - " + this.ProductName);
                        else
                            e.Handled = true;
                    }
                    break;

                // CTRL + O: open document
                case Keys.O:
                    if (e.Control && !e.Alt && !e.Shift)
                    {
                        m_fileHandler.Open("", false);
                        // After opening through the file handler, a patient document outside mail
                        // mode also runs the merge menu action.
                        if ((m_fileHandler.m_nNumPat > 0) && (m_fileHandler.m_nMail == 0))
                        {
                            fusionerLeDocMenuItem_Click(null, null);
                        }
                    }

                    break;

                // CTRL + S: save document
                case Keys.S:
                    if (e.Control && !e.Alt && !e.Shift)
                        m_fileHandler.Save();
                    break;

                // CTRL + F: search / replace
                case Keys.F:
                    if (e.Control && !e.Alt && !e.Shift)
                        m_textControl.Find();
                    break;

                // CTRL + A: select all
                case Keys.A:
                    if (e.Control && !e.Alt && !e.Shift)
                        m_textControl.SelectAll();
                    break;

                default:
                    break;
            }
        }
        private void TextControl_DragDrop(object sender, DragEventArgs e)
        {
            // A drop acts only on what DragEnter found: documents are opened, and images are
            // passed to InsertDroppedImage with the drop event.
            if (m_dragDropHandler.CanDrop)
            {
                switch (m_dragDropHandler.FileType)
                {
                    case FileDragDropHandler.DraggedFileType.Document:
                        OpenDroppedDocument();
                        break;
                    case FileDragDropHandler.DraggedFileType.Image:
                        InsertDroppedImage(e);
                        break;
                }
            }
        }

        private void TextControl_DragEnter(object sender, DragEventArgs e)
        {
            // Each drag starts from a reset handler and checks the dropped file list; DragOver and
            // DragDrop then rely on that result.
            m_dragDropHandler.Reset();
            m_dragDropHandler.CheckDraggedFiles((string[])e.Data.GetData(DataFormats.FileDrop));
        }

        private void TextControl_DragOver(object sender, DragEventArgs e)
        {
            // An effect is chosen from the allowed ones only when the dragged files can be
            // dropped.
            if (m_dragDropHandler.CanDrop)
                e.Effect = m_dragDropHandler.GetDragDropEffect(e.AllowedEffect);
        }

        private void TextControl_DocumentLinkClicked(object sender, TXTextControl.DocumentLinkEventArgs e)
        {
            // An internal link scrolls to its target, which is cast to a text field; a link
            // without a target does nothing.
            if (e.DocumentLink.DocumentTarget == null)
                return;

            ((TXTextControl.TextField)e.DocumentLink.DocumentTarget).ScrollTo();
        }

        private void TextControl_HypertextLinkClicked(object sender, TXTextControl.HypertextLinkEventArgs e)
        {
            OpenHyperlink(e.HypertextLink.Target);
        }

        private void ToggleInsertionMode()
        {
            // Overtype switches to Insert, and any other mode switches to Overtype.
            m_textControl.InsertionMode = m_textControl.InsertionMode == TXTextControl.InsertionMode.Overtype ?
                TXTextControl.InsertionMode.Insert : TXTextControl.InsertionMode.Overtype;
        }

        // Set up reason for signature
        private void SetSignReason()
        {
            string DocPath;

            // Takes the saved document name, or else the original file name. The reason starts as
            // a single space, which remains when there is no path or when a name starting with a
            // digit matches neither prefix rule.
            if (m_fileHandler.DocumentFileName != null && m_fileHandler.DocumentFileName != "")
                DocPath = m_fileHandler.DocumentFileName;
            else
                DocPath = m_originalFileName;

            m_sReasonForSigning = " ";

            if (DocPath.Length > 0)
            {
                string sDoMatchPattern = System.IO.Path.GetFileNameWithoutExtension(DocPath);
                
                // Names starting with a digit lose a prefix. When the third character is "_" or a
                // space, the first three characters go ("12_Letter" → "Letter"). Otherwise, when
                // the second character is "_" or a space, the first two go ("1 Letter" →
                // "Letter"). A name not starting with a digit is used whole.
                if (System.Text.RegularExpressions.Regex.IsMatch(sDoMatchPattern, "^\\d+"))
                {
                    bool bIsFileNameMatchPattern = sDoMatchPattern.Length > 2 && (sDoMatchPattern.Substring(2, 1) == "_" || sDoMatchPattern.Substring(2, 1) == " ");

                    bool bIsTypeMatchPattern = sDoMatchPattern.Length > 1 && (sDoMatchPattern.Substring(1, 1) == "_" || sDoMatchPattern.Substring(1, 1) == " ");

                    if (bIsFileNameMatchPattern)
                    {
                        m_sReasonForSigning = sDoMatchPattern.Substring(3);
                    }
                    else if (bIsTypeMatchPattern)
                    {
                        m_sReasonForSigning = sDoMatchPattern.Substring(2);
                    }
                }
                else
                {
                    m_sReasonForSigning = sDoMatchPattern;
                }
            }
        }

        // Do patient paragraph signature in background
        private void DoPatientParagraphe()
        {
            // Runs only for a patient document outside mail mode.
            if (m_fileHandler.m_nNumPat <= 0 || m_fileHandler.m_nMail == 1)
                return;

            string pathparam = string.Format("{0}fparams.ini", m_fileHandler.m_UserPath);

            string enableErrorMessage = iniFileHandler.IniReadValue("Signature", "EnableErrorMessage", pathparam);
            string sError = string.Empty;
            int nReportErrors = 0;

            // Error reporting is on only when EnableErrorMessage in the user's fparams.ini parses
            // as 1; any other number or unparseable text keeps it off.
            if (int.TryParse(enableErrorMessage, out nReportErrors))
                nReportErrors = Convert.ToInt32(enableErrorMessage);
            
            bool bReportErrors = nReportErrors == 1 ? true : false;

            // After a successful signature call, each image whose name contains IMAGE_PARAPATIENT
            // is pointed at c:\reports\signature_patient_para.png through the file handler and its
            // FileName. The document is then marked dirty and signed. When that file is absent,
            // nothing in the document changes.
            if (CallWacomSignAPI(bReportErrors, ref sError,2))
            {
                foreach (TXTextControl.Image im in m_textControl.Images)
                {
                    // Each image is looked up again by its ID before its name is checked, and
                    // images not found are skipped.
                    TXTextControl.Image img = m_textControl.Images.GetItem(im.ID);
                    if (img != null)
                    {
                        if (img.Name.Contains("IMAGE_PARAPATIENT"))
                        {
                            if (System.IO.File.Exists(System.IO.Path.GetFullPath(@"c:\reports\signature_patient_para.png")))
                            {
                                m_fileHandler.ChangeImageFileName(m_textControl, img,
                                    "c:\\reports\\signature_patient_para.png", false);

                                img.FileName = "c:\\reports\\signature_patient_para.png";

                                m_fileHandler.SetDocumentDirty(true);

                                _isDocumentSigned = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
