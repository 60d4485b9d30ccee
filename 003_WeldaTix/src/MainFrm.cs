/*
 * Provides the main editor window for the text control. The constructor reads the image-size JSON
 * and handles command-line arguments: with "emailto:" and a file it runs hidden in email mode,
 * otherwise it opens the named document. It then wires the file handler's events and, outside
 * email mode, builds the ribbon. Ribbon handlers insert merge fields, scaled image placeholders
 * and signature hyperlinks. The merge handler fills fields, images and X-ray attributes from an
 * XML data set. Window, font and recent-file settings are saved and restored through the
 * application settings, and saving into a patient folder can start an external program.
 */
using Florentis;
using RenrevoSplashScreen;
using WeldaTix.FileHandling;
using WeldaTix.Properties;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Font = System.Drawing.Font;
using Ribbon = TXTextControl.Windows.Forms.Ribbon;

namespace WeldaTix
{
    public partial class MainFrm : Ribbon.RibbonForm
    {
        /// <summary>
        /// Packs the colour with blue in the high byte and red in the low byte, so R=0x12, G=0x34,
        /// B=0x56 gives 0x563412.
        /// </summary>
        public int ColorToBGR(Color color)
        {
            return color.B << 16 | color.G << 8 | color.R;
        }
        /// <summary>
        /// The order matters: the dialog is created before InitializeComponent, and the file
        /// handler is created after it because it needs m_textControl. DeserializeJson comes after
        /// the handler because it writes into the handler's JSON object.
        /// </summary>
        public MainFrm(string[] Args)
		{
			m_dlgLimitPreviewData = new LimitPreviewDataDialog();
			InitializeComponent();

			// Create the FileHandler and set the text control that will handle the files.
			m_fileHandler = new WeldaTix.FileHandling.FileHandler(this, m_textControl);
			DeserializeJson();
            // Exactly two arguments starting with "emailto:" select email mode. Any other
            // non-empty argument list uses only the first argument as the document to load, and
            // the rest are ignored.
            if (Args.Length > 0)
            {
                //Shell extention, need to detect when txt file is opened from outlook to send it by email
                if (Args.Length == 2 && Args[0] == "emailto:")
                {
                    _attachedFile = Args[1];
                    m_bEmailCall = true;
                }
                else
                {
                    // The file name is set before the handlers below are attached, so this form's
                    // DocumentFileNameChanged handler does not see this assignment; the file is
                    // only flagged to load later.
                    m_fileHandler.DocumentFileName = Args[0];
                    m_LoadFileOnCreate = true;
                }
            }
			m_fileHandler.MaxRecentFiles = WeldaTix.Properties.Settings.Default.RecentFilesMaxItemCount;
			m_fileHandler.ShowMessageBox += new EventHandler<WeldaTix.FileHandling.ShowMessageBoxEventArgs>(FileHandler_ShowMessageBox);
			m_fileHandler.DocumentDirtyChanged += new EventHandler<WeldaTix.FileHandling.DocumentDirtyChangedEventArgs>(FileHandler_DocumentDirtyChanged);
			m_fileHandler.DocumentFileNameChanged += new EventHandler<WeldaTix.FileHandling.DocumentFileNameChangedEventArgs>(FileHandler_DocumentFileNameChanged);
			m_fileHandler.RecentFileListChanged += new EventHandler(FileHandler_RecentFileListChanged);
			m_fileHandler.UserInputRequested += new EventHandler<WeldaTix.FileHandling.UserInputRequestedEventArgs>(FileHandler_UserInputRequested);
			m_fileHandler.DocumentAccessPermissionsChanged += new EventHandler(FileHandler_DocumentAccessPermissionsChanged);

			// Create the DragDrop handler and attach the form to it.
			m_dragDropHandler = new FileDragDropHandler();
            // The ribbon, icon and quick access toolbar are built only outside email mode. In
            // email mode the form is hidden and the ribbon is never initialised.
            if (_attachedFile.Length <= 0)
            {
                InitializeRibbon();
                this.Icon = MainFrm.AppIcon;
                base.SetQuickAccessToolbarStandardItems(new Ribbon.RibbonButton[]
                {
                 this.m_btnAppMenu_Save, this.m_btnMemo, this.m_btnAppMenu_Open, this.m_btnAppMenu_New,
                 this.m_btnUndo, this.m_btnRedo, this.m_btnAppMenu_Print, this.m_btnEmail, this.m_btnGeneratePDF, 
                 this.m_btnSignPatient, this.m_btnSignParaPat,
                 this.m_btnCalendar1, this.m_btnCalendar2, this.m_btnCalendar3, this.m_btnPreferedTextClr, this.m_btnDefinePrefTextClr,
                 this.m_btnTablette
                });
            }
            else
            {
                this.Hide();
            }
		}
        /// <summary>
        /// Reads the image placeholder sizes and tag groups that UpdateJsonImageInfo writes, from
        /// the drive of the current directory.
        /// </summary>
        private void DeserializeJson()
        {
            // Only the drive letter of the current directory is kept, so the JSON file is looked
            // up in a fixed folder on that drive whatever the working folder is.
            string szJsonPath = Directory.GetCurrentDirectory().Substring(0, 1) + ":\\wingid\\datas\\imagetaginfo1.json";
            // When the file is missing, an empty RootObject is used, so no button gets a size from
            // GetScalingFactor's JSON loop.
            m_fileHandler.m_jsonObject = File.Exists(Path.GetFullPath(szJsonPath))
                ? JsonConvert.DeserializeObject<RootObject>(File.ReadAllText(szJsonPath))
                : new RootObject();
        }
		/// <summary>
		/// Each read builds a new Icon from the embedded resource, named relative to MainFrm's
		/// namespace.
		/// </summary>
		public static System.Drawing.Icon AppIcon
		{
			// Programmatically load the icon from the manifest resources.
			get { return new System.Drawing.Icon(typeof(MainFrm), "Icons.RenrevoTxt.ico"); }
		}

        /// <summary>
        /// The button's text, wrapped in « », becomes the visible text and the button's name
        /// becomes the field name. The merge handler matches that name against data set columns.
        /// The field is not editable and takes no spell checking.
        /// </summary>
        private void AddMergerField_Click(object sender, EventArgs e)
        {
            int index, index2, length;

            if (m_textControl.TextFields.CanAdd)
            {

                TXTextControl.TextField field = new TXTextControl.TextField();
                field.Text = "«" + ((Ribbon.RibbonButton)sender).Text + "»";
                field.Name = ((Ribbon.RibbonButton)sender).Name;
                field.ShowActivated = true;
                field.DoubledInputPosition = true;
                field.Editable = false; 
                field.IsSpellCheckingEnabled = false;
                m_textControl.TextFields.Add(field);
            }
            else
            {
                // CanAdd is false when the input position is inside an existing field, so after
                // the message the caret is moved out of that field.
                MessageBox.Show("Vous ne pouvez pas insérer un champ de fusion dans un champ déjà existant !");
                //Try to position next to the field, not inside it....
                if (m_textControl.TextFields.GetItem() != null)
                {
                    index = m_textControl.TextFields.GetItem().Start;
                    length = m_textControl.TextFields.GetItem().Length;

                    // With a field at Start 10 and Length 5, index2 is 15 and the caret goes to
                    // 14, placed outside the field.
                    index2 = index + length;
                    m_textControl.InputPosition = new TXTextControl.InputPosition(index2 - 1, TXTextControl.TextFieldPosition.OutsideTextField);
                }
            }
        }

        /// <summary>
        /// The ribbon merge button runs the same code as the menu item.
        /// </summary>
        private void BtnMergeDocument_Click(object sender, EventArgs e)
        {
            fusionerLeDocMenuItem_Click(sender, e);
        }
        /// <summary>
        /// Opens a picker and inserts one image, scaled so its width becomes 200 units,
        /// right-aligned and moving with the text.
        /// </summary>
        private void GetOtherImages()
        {
            TXTextControl.Image img = new TXTextControl.Image();
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Fichiers d'images (*.bmp, *.jpg, *.png, *.gif, *.tiff)|*.bmp;*.jpg;*.png;*.gif;*.tiff";
            openFileDialog.FilterIndex = 1;
            string startPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            // In clinic mode with a named document, the last folder of the document's directory is
            // appended to the radio patient path. For example, a document in "…\P123" starts the
            // picker in the radio path plus "\P123". Otherwise the radio path is used when a
            // patient number is set, and My Pictures when it is not.
            if (m_fileHandler.m_isClinique && m_fileHandler.DocumentFileName.Length > 0)
            {
                startPath = Path.GetDirectoryName(m_fileHandler.DocumentFileName);
                int index = startPath.LastIndexOf('\\');
                startPath = m_fileHandler.m_RadioPatientPath + startPath.Substring(index);
            }
            else if(m_fileHandler.m_nNumPat > 0)
                startPath = m_fileHandler.m_RadioPatientPath;
            
            openFileDialog.InitialDirectory = startPath;
            openFileDialog.Multiselect = false;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The bitmap is opened only to read its pixel size and is disposed at once. The
                // text control loads the file itself through FileName.
                var bmp = new System.Drawing.Bitmap(openFileDialog.FileName);
                int nWidth = bmp.Width;
                int nHeight = bmp.Height;
                bmp.Dispose();
                int scaling;
                double coef = 0;
                int newWidth = 200;
              

                img.FileName = openFileDialog.FileName;

                img.ID = 0;
                
                // Both axes get the same percentage, so the aspect ratio is kept. A width of 800
                // gives coef 0.25 and 25 percent, and a width of 150 gives 133 percent.
                coef = (double)newWidth / nWidth;
                scaling = (int)(coef * 100);

                img.HorizontalScaling = scaling;
                img.VerticalScaling = scaling;
                m_textControl.Images.Add(img, TXTextControl.HorizontalAlignment.Right, -1,
                    TXTextControl.ImageInsertionMode.MoveWithText);
            }
           
        }
        /// <summary>
        /// The path is upper-cased, so the match ignores case. The first folder marker found wins,
        /// so a path containing both "\DOC" and "\PHOTO" gives "_DOCUMENT", and "\DOC" also matches
        /// a folder like "\DOCUMENTS". With no marker, "_IMAGE" is returned.
        /// </summary>
        private string GetFileTypeFromImage(string filename)
        {
            filename = filename.ToUpper();
            if (filename.Contains("\\DIG"))
                return "_RADIO";
            else if (filename.Contains("\\IMG"))
                return "_IMAGE";
            else if (filename.Contains("\\PAN"))
                return "_PANO";
            else if (filename.Contains("\\DOC"))
                return "_DOCUMENT";
            else if (filename.Contains("\\PHOTO"))
                return "_PHOTO";
            else if (filename.Contains("\\CEP"))
                return "_CEPHALO";
            return "_IMAGE";
        }
        private void btnInsertImage_Click(object sender, EventArgs e)
        {
            TXTextControl.Windows.Forms.Ribbon.RibbonButton button = (sender as
                   TXTextControl.Windows.Forms.Ribbon.RibbonButton);
            // The "IMGOTHER" button inserts a chosen file instead of the embedded placeholder.
            if (button.Name == "IMGOTHER")
            {
                GetOtherImages();
                return;
            }

            // get resource stream (for embedded images)
            // If the resource is missing the cast gives null and no placeholder is inserted.
            System.IO.UnmanagedMemoryStream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                "WeldaTix.Resources.ImageBigplaceholder.emf") as UnmanagedMemoryStream;

            // load the resource stream into the image
            if (stream != null)
            {
                // The new ID is one above the highest image ID in the document, whatever the
                // image's name. With images of ID 1 and 3, the new image gets ID 4 and the name is
                // the button name followed by 4.
                int index = GetIDForButton(button.Name);
                index++;
                int scalingH;
                int scalingV;
                Image newImage;
                newImage = Image.FromStream(stream);
                TXTextControl.Image image = new TXTextControl.Image(newImage);

                image.Name = button.Name + index;
                image.ID = index;
                image.FilterIndex = 7;
                // Without a matching name, the placeholder keeps the scaling the control gives it.
                if (GetScalingFactor(button.Name, out scalingH, out scalingV))
                {
                    image.HorizontalScaling = scalingH;
                    image.VerticalScaling = scalingV;
                }
                // Unlike images picked from disk, the placeholder displaces text instead of moving
                // with it.
                m_textControl.Images.Add(image, TXTextControl.HorizontalAlignment.Right, -1,
                    TXTextControl.ImageInsertionMode.DisplaceText);
            }
        }

        /// <summary>
        /// The two signature placeholders always get 55 percent on both axes. Otherwise the first
        /// JSON entry whose name is contained in the button name decides, so the order of entries
        /// matters: an entry "IMAGE" would also match "IMAGE_PANO". Returns false, with both
        /// outputs 0, when nothing matches.
        /// </summary>
        private bool GetScalingFactor(string name, out int horzRes, out int vertRes)
        {
            horzRes = 0;
            vertRes = 0;
            if (name.Contains("IMAGE_SIGNPATIENT") || name.Contains("IMAGE_PARAPATIENT"))
            {
                horzRes = 55;
                vertRes = 55;
                return true;
            }
            foreach (var item in m_fileHandler.m_jsonObject.imageDimensionInfo)
            {

                if (name.Contains(item.name))
                {
                    // Width 110 gives 110*56.7 = 6237, divided by 6240 and times 100 is 99.95,
                    // which rounds to 100. Height 78 gives 4422.6/4440*100 = 99.6, which also
                    // rounds to 100.
                    double horzPercent =
                        item.width * 56.7 / 6240 * 100;
                    double vertPercent =
                        item.height * 56.7 / 4440 * 100;
                    // A value exactly halfway, such as 50.5, rounds up to 51 rather than to the
                    // even number.
                    horzRes = Convert.ToInt32(Math.Round(horzPercent, 0, MidpointRounding.AwayFromZero));
                    vertRes = Convert.ToInt32(Math.Round(vertPercent, 0, MidpointRounding.AwayFromZero));
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Returns the highest image ID in the whole document, or 0 when there are no images or
        /// none has a positive ID. The name argument does not affect the result.
        /// </summary>
        private int GetIDForButton(string name)
        {
            int index = 0;
            TXTextControl.Image image;
            foreach (var item in m_textControl.Images)
            {
                image = item as TXTextControl.Image;
                if (image.ID > index)
                {
                    index = image.ID;
                }
            }
            return index;
        }

        /// <summary>
        /// Only the two signature buttons do anything; any other name returns at once. The link's
        /// target text is the button name itself, so it can be recognised later by that value.
        /// </summary>
        private void btnLinkSignPatient_Click(object sender, EventArgs e)
        {
            TXTextControl.Windows.Forms.Ribbon.RibbonButton button = (sender as
                   TXTextControl.Windows.Forms.Ribbon.RibbonButton);
            int index = 0;
            if (button.Name == "LINK_SIGNPATIENT")
                index = 1;
            else if (button.Name == "LINK_PARAPATIENT")
                index = 2;
            else
                return;
            try
            {
                string displayv = (index == 1) ? "Signature du patient ou du responsable légal" : "Paraphe";
                string urlv = (index == 1) ? "LINK_SIGNPATIENT" : "LINK_PARAPATIENT";

                TXTextControl.HypertextLink link = new TXTextControl.HypertextLink(displayv, urlv);
                link.DoubledInputPosition = true;
                m_textControl.HypertextLinks.Add(link);
                // Save initial selection
                int start = m_textControl.Selection.Start;
                int length = m_textControl.Selection.Length;

                // Set the color of the hyperlink
                foreach (TXTextControl.HypertextLink hyperlink in m_textControl.HypertextLinks)
                {
                    m_textControl.Selection.Start = hyperlink.Start - 1;
                    m_textControl.Selection.Length = hyperlink.Length;
                    m_textControl.Selection.ForeColor = Color.Blue;
                 
                    m_textControl.Selection.Underline = TXTextControl.FontUnderlineStyle.Double;
                }

                // Restore initial selection
                m_textControl.Selection.Start = start;
                m_textControl.Selection.Length = length;
            }
            catch (Exception ex)
            {
                // Any failure while inserting or formatting is only reported in a message box; the
                // method does not rethrow.
                MessageBox.Show(ex.Message,"RenrevoText");
            }
        }

        /// <summary>
        /// Takes the status bar labels, contextual tab headers and context menu captions from the
        /// resource strings.
        /// </summary>
        private void LocalizeWindow()
        {
            m_statusBar.LineText = WeldaTix.Properties.Resources.STATUSBAR_LINE;
            m_statusBar.PageText = WeldaTix.Properties.Resources.STATUSBAR_PAGE;
            m_statusBar.ColumnText = WeldaTix.Properties.Resources.STATUSBAR_COLUMN;
            m_statusBar.SectionText = WeldaTix.Properties.Resources.STATUSBAR_SECTION;

            m_ctgTableTools.Header = WeldaTix.Properties.Resources.CONT_TAB_GRP_TBL_TOOLS;
            m_ctgFrameTools.Header = WeldaTix.Properties.Resources.CONT_TAB_GRP_FRAME_TOOLS;
            
            m_frameLayoutTab.Text = WeldaTix.Properties.Resources.RIBBON_TAB_FRAME_FORMAT_HEADER;
            m_tableLayoutTab.Text = WeldaTix.Properties.Resources.RIBBON_TAB_TABLE_FORMAT_HEADER;

            m_mnuItm_delete.Text = WeldaTix.Properties.Resources.FIELD_NAV_BTN_REMOVE;
            m_mnuItm_properties.Text = WeldaTix.Properties.Resources.FIELD_NAV_BTN_PROPERTIES;
            
        }
        /// <summary>
        /// In email mode the form is hidden and no window geometry is restored. StartPosition is
        /// set to Manual so the saved Location is used rather than a computed one. Recent files are
        /// restored in both modes.
        /// </summary>
        private void LoadAppSettings()
        {
            if (_attachedFile.Length > 0)
            {
                this.Hide();
            }
            else
            {
                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                this.Size = WeldaTix.Properties.Settings.Default.LastWindowSize;
                this.Location = WeldaTix.Properties.Settings.Default.LastWindowPos;
                this.WindowState = WeldaTix.Properties.Settings.Default.LastWindowState;
            }
            m_fileHandler.RecentFiles = WeldaTix.Properties.Settings.Default.RecentFiles;
        }

        /// <summary>
        /// Stores window geometry, text colour, font and recent files, then persists them all with
        /// one Save call.
        /// </summary>
        private void SaveAppSettings()
        {
            // In Normal state the live bounds are stored. When maximised or minimised,
            // RestoreBounds is stored instead, so the next start gets the normal-size window.
            // Tablet mode never touches these values.
            if (this.WindowState == FormWindowState.Normal && !m_isTablette)
            {
                //Save last position and size if we are running in window mode
                WeldaTix.Properties.Settings.Default.LastWindowPos = new System.Drawing.Point(this.Left, this.Top);
                WeldaTix.Properties.Settings.Default.LastWindowSize = new System.Drawing.Size(this.Width, this.Height);
            }
            else if (!m_isTablette)
            {
                //If the window state is maximized, save the normal sizes/position           
                WeldaTix.Properties.Settings.Default.LastWindowPos = new System.Drawing.Point(this.RestoreBounds.Left, this.RestoreBounds.Top);
                WeldaTix.Properties.Settings.Default.LastWindowSize = new System.Drawing.Size(this.RestoreBounds.Width, this.RestoreBounds.Height);
            }
            if (!m_isTablette)
                WeldaTix.Properties.Settings.Default.LastWindowState = this.WindowState;
            // Tablet mode keeps its own position and size settings, separate from the normal
            // window's.
            if (m_isTablette)
            {
                WeldaTix.Properties.Settings.Default.LastTablettePos = new System.Drawing.Point(this.Left, this.Top);
                WeldaTix.Properties.Settings.Default.LastTabletteSize = new System.Drawing.Size(this.Width, this.Height);
            }
            WeldaTix.Properties.Settings.Default.LastUsedTextColor = this.m_textControl.Selection.ForeColor;
            string fontName = this.m_textControl.Selection.FontName;
            int fontSize = this.m_textControl.Selection.FontSize;
            bool isBold = m_textControl.Selection.Bold;
            bool isItalic = m_textControl.Selection.Italic;
            // Only the double underline style counts as underlined, the same style the signature
            // links use. A single underline is saved as no underline.
            bool isUnderline = m_textControl.Selection.Underline == TXTextControl.FontUnderlineStyle.Double ? true : false;
            FontStyle fs = FontStyle.Regular;
            if (isBold)
                fs = fs | FontStyle.Bold;
            if (isItalic)
                fs = fs | FontStyle.Italic;
            if (isUnderline)
                fs = fs | FontStyle.Underline;


            // The control's size is in twips, 20 per point. 240 gives 12, and integer division
            // turns 230 into 11. A selection of mixed fonts gives size 0 or no name, and the last
            // font kept stays.
            if (fontSize / 20 > 0 && !string.IsNullOrEmpty(fontName))
            {
                Font font = new Font(fontName, fontSize/20, fs);
                WeldaTix.Properties.Settings.Default.LastUsedFont = font;
            }
            //Save recently used files list
            WeldaTix.Properties.Settings.Default.RecentFiles = m_fileHandler.RecentFiles;
            WeldaTix.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The title is always the fixed program name, followed by "*" when the document is dirty.
        /// The documentTitle argument does not change it.
        /// </summary>
        private void SetWindowTitle(string documentTitle, bool isDocumentDirty = false)
        {
            string dirtyMarker = isDocumentDirty ? "*" : "";
            string newTitle = string.Format("RenrevoText{0}", dirtyMarker);
            this.Text = newTitle;
        }
        public void CheckForClinicUpdates(string saveFileName)
        {
            // All compared paths are upper-cased, so the match ignores case, and written with '/',
            // so a path from the file dialog matches one built with '\\'. Only the patient folder
            // itself or its "\AUTRE" X-ray folder qualify, not subfolders.
            string folder = Path.GetDirectoryName(saveFileName.Replace('\\', '/')).Replace('\\', '/').ToUpper();
            string ext = Path.GetExtension(saveFileName).ToUpper();
            string pat = m_fileHandler.m_PatientPath.Replace('\\', '/').ToUpper();
            string patext = (m_fileHandler.m_RadioPatientPath + "\\AUTRE").Replace('\\', '/').ToUpper();
            // Only .TX, .DOC, .DOCX and .PDF files count, and only while m_nNotepat is 0. A save
            // into the patient folder of any other file does nothing.
            bool textdoc = false;
            if (ext == ".TX" || ext == ".DOC" || ext == ".DOCX" || ext == ".PDF")
                if (m_fileHandler.m_nNotepat == 0)
                    textdoc = true;
            // Clinic - Detect save in correct folder
            if (folder == pat  || folder == patext)
            {
                //We need to update fichiers.mdb (ps_patient_docs) by running another program
                if (textdoc)
                {
                    // The list file is overwritten each time, in the system default encoding, with
                    // one entry marked unsigned. It is closed before the external program starts,
                    // so that program reads the finished file.
                    mailPatients = new StreamWriter("c:\\tmp\\patientdocs.txt", false, Encoding.Default);
                    mailPatients.WriteLine("[PatientDocs]");
                    mailPatients.WriteLine("Text=1");
                    mailPatients.WriteLine("MaxNb=1");
                    mailPatients.WriteLine("1=" + saveFileName);
                    mailPatients.WriteLine("Signed=0");
                    mailPatients.Close();
                    RunTheProgram("1", "", "");
                }
                
            }
 
        }
        /// <summary>
        /// The "10" argument also sets the Execution/Allow key to False. The To and CopyTo keys are
        /// always written, empty strings included. The executable is located from the first three
        /// characters of the patient path, which is the drive root, so a patient path on D: runs it
        /// from D:. The process starts through the shell and is not waited for.
        /// </summary>
        public void RunTheProgram(string argProg, string toadr, string copyadr)
        {
            if (argProg == "10")
            {
                //Reinitialise gidrech.ini to prevent running again..
                iniFileHandler.IniWriteValue("Execution", "Allow", "False", "C:\\\\gprofile\\\\Gidrech.ini");
            }
            iniFileHandler.IniWriteValue("EMail", "To", toadr, "C:\\\\gprofile\\\\Gidrech.ini");
            iniFileHandler.IniWriteValue("EMail", "CopyTo", copyadr, "C:\\\\gprofile\\\\Gidrech.ini");
            string programPath = m_fileHandler.m_PatientPath.Substring(0, 3) + @"wingid\UpdateClinic.exe";
            Process process = new Process();
            process.StartInfo.FileName = programPath;
            process.StartInfo.Arguments = argProg;
            process.StartInfo.UseShellExecute = true;
            process.Start();
        }
        /// <summary>
        /// Takes X-ray attributes from the first image whose lower-cased file name contains "\con"
        /// or "\pan". It writes them into fields named kvp, ma, dap, date_pano and libelle_pano,
        /// both inside text frames and in the main text. Without such an image, every field gets a
        /// single space; libelle_pano always does.
        /// </summary>
        public void MergePanoInfo()
        {
            string filename, itemname;
            string kvpval = " ";
            string maval = " ";
            string dapval = " ";
            string dateval = " ";
            string labelval = " ";

            foreach (var item in m_textControl.Images)
            {
                TXTextControl.Image image = item as TXTextControl.Image;
                itemname = image.FileName;
                itemname = itemname.ToLower();
                // The name is lower-cased, so the folder tests and the extension replacements
                // below ignore case. The attribute path built here is lower case too.
                if (itemname.Contains("\\con") || itemname.Contains("\\pan"))
                {
                    filename = Path.GetFileName(itemname);
                    // A "\pan" image reads its ".doc" file from the "pano" subfolder with ".bmp"
                    // replaced. Otherwise the "pano3d" subfolder is used with ".jpg" replaced.
                    if (itemname.Contains("\\pan"))
                    {
                        itemname = m_fileHandler.m_RadioPatientPath + "\\pano\\" + filename;
                        itemname = itemname.Replace(".bmp", ".doc");
                    }
                    else
                    {
                        itemname = m_fileHandler.m_RadioPatientPath + "\\pano3d\\" + filename;
                        itemname = itemname.Replace(".jpg", ".doc");
                    }
                    kvpval = iniFileHandler.IniReadValue("ATTRIBUTS", "KVp", itemname);
                    maval = iniFileHandler.IniReadValue("ATTRIBUTS", "mA", itemname);
                    dapval = iniFileHandler.IniReadValue("ATTRIBUTS", "DAP_GyCm2", itemname);
                    dateval = iniFileHandler.IniReadValue("ATTRIBUTS", "Date", itemname);
                    // An 8-character date gets "20" inserted before its two-digit year, so
                    // "12-05-21" becomes "12-05-2021" and then "12/05/2021". Longer dates only
                    // have dashes turned into slashes.
                    if (dateval.Length == 8)
                        dateval = dateval.Substring(0, 6) + "20" + dateval.Substring(6, 2);
                    dateval = dateval.Replace("-", "/");
                    // Only the first matching image is used.
                    break;
                }
            }

            foreach (var item in m_textControl.TextFrames)
            {
                TXTextControl.TextFrame f = item as TXTextControl.TextFrame;
                foreach (var field in f.TextFields)
                {
                    TXTextControl.TextField tfield = field as TXTextControl.TextField;
                    if (tfield.Name == "kvp")
                    {
                        tfield.Text = kvpval;
                    }
                    else if (tfield.Name == "ma")
                    {
                        tfield.Text = maval;
                    }
                    else if (tfield.Name == "dap")
                    {
                        tfield.Text = dapval;
                    }
                    else if (tfield.Name == "date_pano")
                    {
                        tfield.Text = dateval;
                    }
                    else if (tfield.Name == "libelle_pano")
                    {
                        tfield.Text = labelval;
                    }
                }
            }
            foreach (var field in m_textControl.TextFields)
            {
                TXTextControl.TextField tfield = field as TXTextControl.TextField;
                if (tfield.Name == "kvp")
                {
                    tfield.Text = kvpval;
                }
                else if (tfield.Name == "ma")
                {
                    tfield.Text = maval;
                }
                else if (tfield.Name == "dap")
                {
                    tfield.Text = dapval;
                }
                else if (tfield.Name == "date_pano")
                {
                    tfield.Text = dateval;
                }
                else if (tfield.Name == "libelle_pano")
                {
                    tfield.Text = labelval;
                }
            }
        }
        /// <summary>
        /// Returns the age in whole years as text, or "0" when the input is empty, is not 10
        /// characters after trimming, or fails to parse.
        /// </summary>
        public string GetPatientAge(string dob)
        {
            int age = 0;
            try
            {
                DateTime today = DateTime.Today;
                DateTime birthdate = today;
                if(!String.IsNullOrEmpty(dob))
                {
                    dob = dob.Trim();
                    if (dob.Length != 10)
                    {
                        return "0";
                    }
                    // The characters at positions 2 and 5 are replaced by "/", so "05.03.1980" and
                    // "05-03-1980" both parse as day, month, year.
                    dob = dob.Substring(0, 2) + "/" + dob.Substring(3, 2) + "/" + dob.Substring(6, 4);
                    birthdate = DateTime.ParseExact(dob, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    return "0";
                }
                DateTime a = DateTime.Today;
                age = a.Year - birthdate.Year;

                // The year difference is cut by one if this year's birthday is still ahead. With
                // today on 4 March and a birthday on 5 March, one year is taken off.
                if (birthdate.Date > a.AddYears(-age))
                {
                    age--;
                }
            }
            catch(Exception)
            {
                return "0";
            }
            return age.ToString();
        }
        /// <summary>
        /// Reads the data set from the XML file and fills the fields of the header, first-page
        /// header, text frames and main text by name. A field first takes the current patient row's
        /// column of that name, then the practice row's. Every patient row is written into the same
        /// fields, so the last row's values stay. Any exception shows its message and stops the
        /// merge.
        /// </summary>
        public void fusionerLeDocMenuItem_Click(object sender, System.EventArgs e)
        {
            DataSet dataSet = new DataSet("clients");

            DataRow drPractice;
            string age = "";
            try
            {
                dataSet.ReadXml(_DataBaseName);
                // The practice row is always the first row of the first table. When that table is
                // itself ps_patient_record, tableIndex is 0 and the practice row is the first
                // patient row.
                drPractice = dataSet.Tables[0].Rows[0];
                int tableIndex = (dataSet.Tables[0].TableName == "ps_patient_record" ? 0 : 1);
                if (m_fileHandler.m_nNumPat > 0)
                {
                    //Default signature footer
                    m_sPatientName = " ";
                    DataRow drSP;
                    drSP = dataSet.Tables[tableIndex].Rows[0];
                    m_sPatientName = drSP["Monsieur_etc"].ToString() + " " +  drSP["Nom"].ToString();
                }
                // With m_nCorrespondant 1, the last file names are read once from the current
                // radio path. With 0, the radio path is rebuilt from each row's Num_Patient before
                // reading them.
                if (m_nCorrespondant == 1)
                {
                    m_fileHandler.GetLastFilenames();
                }
                foreach (DataRow dr in dataSet.Tables[tableIndex].Rows)
                {
                    // age is reset for each row and set only when a "Ne_le" field is merged. An
                    // "Age" field gets the computed value only if a "Ne_le" field came before it:
                    // in an earlier frame, earlier in the same frame, or in a frame when the Age
                    // field is in the main text. Otherwise it stays "0".
                    age = "0";
                    if (m_nCorrespondant == 0)
                    {
                        m_fileHandler.m_RadioPatientPath = m_RadioPath + "\\" + dr["Num_Patient"].ToString();
                        m_fileHandler.GetLastFilenames();
                    }
                    TXTextControl.Section section = m_textControl.Sections.GetItem();
                    TXTextControl.HeaderFooter hf = section.HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.Header);

                    if (hf != null && hf.TextFrames != null)
                    {
                        hf.Activate();

                        foreach (TXTextControl.TextFrame f in hf.TextFrames)
                        {
                            foreach (TXTextControl.TextField field in f.TextFields)
                            {
                                if (dr.Table.Columns.Contains(field.Name))
                                {
                                    field.Text = dr[field.Name].ToString();
                                }
                                else if (drPractice.Table.Columns.Contains(field.Name))
                                {
                                    field.Text = drPractice[field.Name].ToString();
                                }
                            }
                        }
                        hf.Deactivate();
                    }

                    // The first-page header is filled the same way as the normal header. Neither
                    // header's fields get the age or the extra values from SetOtherFields.
                    hf = section.HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.FirstPageHeader);

                    if (hf != null && hf.TextFrames != null)
                    {
                        hf.Activate();

                        foreach (TXTextControl.TextFrame f in hf.TextFrames)
                        {
                            foreach (TXTextControl.TextField field in f.TextFields)
                            {
                                if (dr.Table.Columns.Contains(field.Name))
                                {
                                    field.Text = dr[field.Name].ToString();
                                }
                                else if (drPractice.Table.Columns.Contains(field.Name))
                                {
                                    field.Text = drPractice[field.Name].ToString();
                                }
                            }
                        }
                        hf.Deactivate();
                    }

                    foreach (var item in m_textControl.TextFrames)
                    {
                        TXTextControl.TextFrame f = item as TXTextControl.TextFrame;
                        foreach (TXTextControl.TextField field in f.TextFields)
                        {
                            if (dr.Table.Columns.Contains(field.Name))
                            {
                                field.Text = dr[field.Name].ToString();
                                if (field.Name == "Ne_le")
                                    age = GetPatientAge(dr[field.Name].ToString());
                            }
                            else if (drPractice.Table.Columns.Contains(field.Name))
                            {
                                field.Text = drPractice[field.Name].ToString();
                            }
                            else if (field.Name == "Age")
                            {
                                field.Text = age;
                            }
                        }
                        
                    }
                    foreach (TXTextControl.TextField field in m_textControl.TextFields)
                    {
                        if (dr.Table.Columns.Contains(field.Name))
                        {
                            field.Text = dr[field.Name].ToString();
                            if (field.Name == "Ne_le")
                                age = GetPatientAge(dr[field.Name].ToString());
                        }
                        else if (drPractice.Table.Columns.Contains(field.Name))
                        {
                            field.Text = drPractice[field.Name].ToString();
                        }
                        else if (field.Name == "Age")
                        {
                            field.Text = age;
                        }
                        else
                        {
                            // Main text fields matching no column get SetOtherFields' value, and
                            // only a non-empty result replaces their text.
                            string data = SetOtherFields(field);
                            if (data.Length > 0)
                                field.Text = data;
                        }
                    }
                    // Patient mode also opens the image picker when the handler reports images to
                    // merge, then fills the X-ray attribute fields. Correspondent mode only merges
                    // the last images.
                    if (m_nCorrespondant == 0)
                    {
                        m_fileHandler.MergeLastPatientImages(m_textControl);
                        if (m_fileHandler.m_nNumPat > 0 && m_fileHandler.IsImagesToMerge(m_textControl))
                        {
                            ShowImagePickUpDialog(m_textControl, "");

                        } 
                        MergePanoInfo();
                    } 
                    else
                        m_fileHandler.MergeLastPatientImages(m_textControl);
                }
                this.Text = base.ProductName.ToString();
                // now get rid of the DataSets and make sure that they are removed
                dataSet.Clear();
                dataSet.Dispose();
                //re-set filename to new temporary file to avoid it to be saved in the wrong place...
                if (m_fileHandler.DocumentFileName != null && m_fileHandler.DocumentFileName != "")
                {
                    m_originalFileName = Path.GetFileName(m_fileHandler.DocumentFileName);
                    m_originalFilePath = Path.GetDirectoryName(m_fileHandler.DocumentFileName);
                    m_fileHandler.DocumentFileName = "";
                }
                // Marking the document dirty makes the merged result count as unsaved when a new
                // name is needed.
                if (m_bNeedNewName)
                    m_fileHandler.SetDocumentDirty(true);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            
        }
    }
}
