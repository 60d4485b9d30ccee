/*
 * Sets up and runs the main editor window of a TX Text Control document program, covering
 * start-up, closing and the ribbon command handlers. MainFrm_Load reads INI settings under
 * C:\gprofile into m_fileHandler and form fields. Those values then decide which ribbon tabs and
 * groups remain, whether a document is opened and merged at start, and whether the email flow
 * runs. IsLicenceOK checks a per-user entry in licence.dat and gates the proofing tools, email and
 * patient signatures. Printing goes straight to the text control or, in mail mode, through
 * PrintMailing and pd_PrintPage, which share documentRow, pageIndex, maxRows and the mailPatients
 * writer to print every client row of an XML data set in one job.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using TXTextControl;
using TXTextControl.Windows.Forms.Ribbon;

using Microsoft.Win32;
using TXSpell;
using System.Reflection;
using System.Net.Sockets;
using WeldaTix.FileHandling;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;



namespace WeldaTix
{
    // Because this application has ContentTemplate objects and uses advanced
    // context menus, a RibbonForm is used as main form, not a Form object.
    public partial class MainFrm : RibbonForm
    {

        /// <summary>
        /// Runs once when the form loads. The INI values are read into m_fileHandler first because
        /// the later branches test m_nNumPat, m_nNotepat, m_nMail, m_isClinique and m_isAdmin. If
        /// opening the start-up document fails, the method returns early, so the sign reason, the
        /// admin ribbon groups and the email-button licence check are all skipped.
        /// </summary>
        private void MainFrm_Load(object sender, EventArgs e)
        {
            string szValue;
            int nValue;

            SetWindowTitle(m_fileHandler.DocumentTitle, false);

            LoadAppSettings();

            try
            {
                // Signature images from an earlier session are removed from c:\tmp and c:\reports
                // before any document loads. Any failure is swallowed and start-up continues. The
                // full paths let Mono map the drive-relative paths.
                if (File.Exists(Path.GetFullPath("c:\\tmp\\signature_patient.png")))
                {

                    File.Delete(Path.GetFullPath("c:\\tmp\\signature_patient.png"));
                }
                if (File.Exists(Path.GetFullPath("c:\\reports\\signature_patient.png")))
                {

                    File.Delete(Path.GetFullPath("c:\\reports\\signature_patient.png"));
                }
                if (File.Exists(Path.GetFullPath("c:\\reports\\signature_patient_para.png")))
                {

                    File.Delete(Path.GetFullPath("c:\\reports\\signature_patient_para.png"));
                }
                if (File.Exists(Path.GetFullPath("c:\\tmp\\signature_patient_para.png")))
                {

                    File.Delete(Path.GetFullPath("c:\\tmp\\signature_patient_para.png"));
                }

            }
            catch (Exception)
            {
            }

            //
            //  Module sucessif d'email
            //

            szValue = iniFileHandler.IniReadValue("RECHERCHE", "MailModele", "C:\\gprofile\\Gidrech.ini");
            // An empty MailModele in Gidrech.ini falls back to MAIL_MODELE in the COURRIER section
            // of Gidttx.ini.
            if (szValue.Length > 0)
            {
                m_fileHandler.m_ModelePath = szValue;
            }
            else    // Look from RenrevoText.ini
            {
                m_fileHandler.m_ModelePath = iniFileHandler.IniReadValue("COURRIER", "MAIL_MODELE", "C:\\gprofile\\Gidttx.ini");
            }

            szValue = iniFileHandler.IniReadValue("COURRIER", "ADMIN_RENREVO", "C:\\gprofile\\Gidttx.ini");
            // A value that does not parse as an integer makes the user non-admin (0). Only the
            // value 1 later adds the reporting groups.
            if (int.TryParse(szValue, out nValue))
            {
                m_fileHandler.m_isAdmin = Convert.ToInt32(szValue);
            }
            else
            {
                m_fileHandler.m_isAdmin = 0;
            }

            szValue = iniFileHandler.IniReadValue("RECHERCHE", "CliniqueOpening", "C:\\gprofile\\Gidrech.ini");
            // Only a numeric value changes m_isClinique: 1 sets it true and any other number sets
            // it false. Non-numeric text leaves the field as it was.
            if (int.TryParse(szValue, out nValue))
            {
                m_fileHandler.m_isClinique = ((Convert.ToInt32(szValue) == 1) ? true : false);
            }

            //
            //  Renrevo Version
            //
            szValue = iniFileHandler.IniReadValue("RECHERCHE", "RenrevoVersion", "C:\\gprofile\\Gidrech.ini");
            // Non-numeric text keeps the existing version. Version 1400 later bypasses the licence
            // checks for proofing and email.
            if (int.TryParse(szValue, out nValue))
            {
                m_fileHandler.m_nRenrevoVersion = Convert.ToInt32(szValue);
            }

            //
            //  Patient number
            //
            szValue = iniFileHandler.IniReadValue("RECHERCHE", "NUMPAT", "C:\\gprofile\\Gidrech.ini");
            // From here on szValue keeps the patient number text, because the following reads
            // store into other variables. That text is appended to the patient and radio paths
            // below.
            m_fileHandler.m_nNumPat = Convert.ToInt32(szValue);
            _DataBaseName = iniFileHandler.IniReadValue("COURRIER", "BASE_NAME", "C:\\gprofile\\Gidttx.ini");
            // An empty BASE_NAME switches the mailing data source to c:\tmp\clients.xml after
            // warning the user. PrintMailing reads the XML from this path.
            if (_DataBaseName.Length <= 0)
            {
                MessageBox.Show("Le nom de source de données est absent dans la configuration.\nLe systme utilise c:\\tmp\\clients.xml par défaut !", "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error);
                _DataBaseName = "c:\\tmp\\clients.xml";
            }

            //
            //  Get main parameter for our program
            //
            m_fileHandler.m_PatientPath = iniFileHandler.IniReadValue("RECHERCHE", "PATIENTPATH", "C:\\gprofile\\Gidrech.ini");
            m_fileHandler.m_RadioPatientPath = iniFileHandler.IniReadValue("RECHERCHE", "RADIOPATH", "C:\\gprofile\\Gidrech.ini");
            m_RadioPath = m_fileHandler.m_RadioPatientPath;

            // For a patient, both paths get the number appended. For example, PATIENTPATH D:\pat,
            // RADIOPATH D:\rx and NUMPAT 42 give D:\pat\ttx\42 and D:\rx\42. The patient folder is
            // created if it does not exist.
            if (m_fileHandler.m_nNumPat > 0)
            {
                m_fileHandler.m_PatientPath += ("\\ttx\\" + szValue);
                m_fileHandler.m_RadioPatientPath += ("\\" + szValue);

                if (!Directory.Exists(m_fileHandler.m_PatientPath))
                {
                    Directory.CreateDirectory(m_fileHandler.m_PatientPath);
                }
            }


            szValue = iniFileHandler.IniReadValue("RECHERCHE", "USER", "C:\\gprofile\\Gidrech.ini");
            // Non-numeric USER text falls back to user 1.
            if (int.TryParse(szValue, out nValue))
            {
                nValue = Convert.ToInt32(szValue);
            }
            else
                nValue = 1;

            m_fileHandler.m_UserPath = string.Format("{0}:\\renrevo\\user{1}\\", m_fileHandler.m_PatientPath.Substring(0, 1), nValue);


            // CORRESPONDANT 0 makes mailing print write c:\tmp\patientdocs.txt and a PDF per
            // client. Any other value skips both.
            szValue = iniFileHandler.IniReadValue("RECHERCHE", "CORRESPONDANT", "C:\\gprofile\\Gidrech.ini");
            if (int.TryParse(szValue, out nValue))
            {
                m_nCorrespondant = Convert.ToInt32(szValue);
            }
            else
            {
                m_nCorrespondant = 0;
            }

            //
            // Renrevo Mail + print with data access
            //
            szValue = iniFileHandler.IniReadValue("RECHERCHE", "MAIL", "C:\\gprofile\\Gidrech.ini");
            m_fileHandler.m_nMail = Convert.ToInt32(szValue);

            // Renrevo Notepat
            szValue = iniFileHandler.IniReadValue("RECHERCHE", "NOTEPAT", "C:\\gprofile\\Gidrech.ini");
            // Any non-empty NOTEPAT text is converted. Only an empty value defaults to 0.
            if (szValue.Length > 0)
            {
                m_fileHandler.m_nNotepat = Convert.ToInt32(szValue);
            }
            else
            {
                m_fileHandler.m_nNotepat = 0;
            }

            //
            // emailPerso
            //
            szValue = iniFileHandler.IniReadValue("MAIL_PERSONNEL", "DoNotSendMail", "C:\\gprofile\\Gestionemail.ini");
            // Non-numeric or missing DoNotSendMail text counts as 0.
            if (int.TryParse(szValue, out nValue))
            {
                _DoNotSendMail = Convert.ToInt32(szValue);
            }
            else
            {
                _DoNotSendMail = 0;
            }
            // Upper-cased so that later uses of the USB drive letter do not depend on how it was
            // typed in the INI file.
            _LecteurUsb = iniFileHandler.IniReadValue("MAIL_PERSONNEL", "LettreLecteurUSB", "C:\\gprofile\\Gestionemail.ini");
            _LecteurUsb = _LecteurUsb.ToUpper();


            m_fileHandler.MainForm.Text = ProductName.ToString();

            //
            // Stupid, but this seems to work
            //
            bool bValue = (m_fileHandler.m_nMail == 1 || m_fileHandler.m_nNotepat == 1) ? false : (m_fileHandler.m_nMail == 0 && m_fileHandler.m_nNotepat == 0 && m_fileHandler.m_nNumPat == 0) ? true : true;
            // Both arms of the inner conditional above yield true. The value is therefore false
            // only when m_nMail or m_nNotepat is 1, and then every group of the merge tab is
            // disabled.
            foreach (RibbonGroup rg in m_mergeTab.RibbonGroups)
                rg.Enabled = bValue;


            ActiveControl = m_textControl;

            // Select 'View' tab
            m_ribbon.SelectedIndex = 1;

            // Enable proofing tools only if the licence allows it
            if ((m_fileHandler.m_nRenrevoVersion == 1400) || IsLicenceOK(76))
            {
                // With version 1400 or licence 76, language detection, spell checking and
                // hyphenation are switched on and the TX spell checker is attached. The dirty flag
                // is then reset so these settings do not count as an edit.
                m_textControl.IsLanguageDetectionEnabled = true;
                m_textControl.IsSpellCheckingEnabled = true;
                m_textControl.IsHyphenationEnabled = true;
                m_fileHandler.IsDocumentDirty = false;
                m_textControl.SpellChecker = txSpellChecker1;
            }
            else
            {
                // Without the licence, the proofing tab is taken off the ribbon entirely.
                this.m_ribbon.Controls.Remove(m_proofingTab);
            }


            // A clinic session with no patient and no notepat merges clinic images into the opened
            // document. A patient session without notepat runs the merge instead, unless clinic
            // mode is set.
            if (m_LoadFileOnCreate)
            {
                if (!m_fileHandler.Open(m_fileHandler.DocumentFileName, false))
                    return;

                if (m_fileHandler.m_nNumPat == 0 && m_fileHandler.m_nNotepat == 0 && m_fileHandler.m_isClinique == true)
                    m_fileHandler.MergeCliniqueImages();
                else if(m_fileHandler.m_nNumPat > 0 && m_fileHandler.m_nNotepat == 0)
                {
                    // AutoSave is read from fparams.ini in the plain PATIENTPATH folder, not in
                    // the per-patient ttx subfolder built earlier.
                    szValue = iniFileHandler.IniReadValue("RECHERCHE", "PATIENTPATH", "C:\\gprofile\\Gidrech.ini");
                    szValue = iniFileHandler.IniReadValue("WELDATIX", "AutoSave", szValue + "\\fparams.ini");
                    nValue = 1;

                    bValue = int.TryParse(szValue, out nValue);

                    // m_bNeedNewName is false only when AutoSave parses as 0; a missing or other
                    // value keeps it true. It is set back to true right after the merge, so false
                    // holds only during fusionerLeDocMenuItem_Click.
                    m_bNeedNewName = (bValue == true && nValue == 0) ? false : true;
                    if (m_fileHandler.m_isClinique == false)
                        fusionerLeDocMenuItem_Click(null, null);
                    m_bNeedNewName = true;
                }
                // Cleared so the start-up open and merge run only once.
                m_LoadFileOnCreate = false; 
            }
            else
            {
                // With no attached file, the last used font and colour from settings are restored.
                // The dirty flag is cleared so these defaults do not count as an edit.
                if (_attachedFile.Length <= 0)
                {
                    m_textControl.Font = Properties.Settings.Default.LastUsedFont;
                    m_textControl.ForeColor = Properties.Settings.Default.LastUsedTextColor;
                }
                m_fileHandler.IsDocumentDirty = false;
            }

            m_bNeedNewName = true;

            // With an attached file the email flow runs, and the sign-reason and reporting-tab
            // setup are skipped.
            if (_attachedFile.Length > 0)
            {
                RunEmail();
            }
            else
            {
                if (m_fileHandler.m_nNotepat == 0)
                {
                    SetSignReason();
                }

                // Only admin value 1 gets the field navigation, finish, preview and navigate
                // groups with localised headers. Every other user loses the reporting tab.
                if (m_fileHandler.m_isAdmin == 1)
                {
                    AddFieldNavigationButton();
                    AddFinishGroup();
                    m_ctgReportingPreview.Header = Properties.Resources.CONTEXTUAL_TAB_GROUP_REPORTING;
                    m_previewTab.Text = Properties.Resources.RIBBON_TAB_PREVIEW_HEADER;
                    AddPreviewGroup();
                    AddNavigateGroup();
                }
                else
                {
                    m_ribbon.Controls.Remove(m_reportingTab);
                }
            }
            // The email button stays enabled only with version 1400 or licence 77.
            if ((m_fileHandler.m_nRenrevoVersion != 1400) && IsLicenceOK(77) == false)
            {
                m_btnEmail.Enabled = false;
            }
        }

        /// <summary>
        /// The exit question and cleanup run only when not in mail mode and when the email flow did
        /// not start the close. In mail mode or during an email call the form closes without them.
        /// </summary>
        private void MainFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_fileHandler.m_nMail == 0 && m_bEmailCall == false)
            {
                // The file handler decides whether exit may go on; a refusal cancels the close.
                // Once accepted, settings are saved and the same four signature images as at load
                // are removed. Exceptions are caught and ignored so closing still proceeds.
                e.Cancel = !m_fileHandler.ExitApplication();
                try
                {
                    if (e.Cancel == false)
                    {
                        SaveAppSettings();
                        if (File.Exists(Path.GetFullPath("c:\\tmp\\signature_patient.png")))
                        {

                            File.Delete(Path.GetFullPath("c:\\tmp\\signature_patient.png"));
                        }
                        if (File.Exists(Path.GetFullPath("c:\\reports\\signature_patient.png")))
                        {

                            File.Delete(Path.GetFullPath("c:\\reports\\signature_patient.png"));
                        }
                        if (File.Exists(Path.GetFullPath("c:\\reports\\signature_patient_para.png")))
                        {

                            File.Delete(Path.GetFullPath("c:\\reports\\signature_patient_para.png"));
                        }
                        if (File.Exists(Path.GetFullPath("c:\\tmp\\signature_patient_para.png")))
                        {

                            File.Delete(Path.GetFullPath("c:\\tmp\\signature_patient_para.png"));
                        }

                    }
                }
                catch (Exception ex)
                {
                    string szMessage = ex.Message;
                }
            }
        }

        private void BtnRedo_Click(object sender, EventArgs e)
        {
            m_textControl.Redo();
        }

        private void BtnUndo_Click(object sender, EventArgs e)
        {
            m_textControl.Undo();
        }

        #region " RIGHT BUTTON CLICK: TABSDIALOG"
        /// <summary>
        /// A right click on the horizontal ruler opens the tab stops dialog. Other mouse buttons do
        /// nothing.
        /// </summary>
        private void RulerBarHor_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                m_textControl.TabDialog();
            }
        }
        #endregion

        #region " Toolbar - calendar"
        /// <summary>
        /// Each calendar button replaces the current selection with today's date, in one of the
        /// three GetToDaysDate formats.
        /// </summary>
        private void BtnCalendar1_Click(object sender, EventArgs e)
        {
            m_textControl.Selection.Text = GetToDaysDate(1);
        }
        private void BtnCalendar2_Click(object sender, EventArgs e)
        {
            m_textControl.Selection.Text = GetToDaysDate(2);
        }
        private void BtnCalendar3_Click(object sender, EventArgs e)
        {
            m_textControl.Selection.Text = GetToDaysDate(3);
        }
        #endregion

        /// <summary>
        /// Toggles tablet mode. Tablet mode hides the ribbon, moves and sizes the window to the
        /// stored tablet bounds and makes the document read-only. Toggling back restores the
        /// ribbon, the stored normal bounds and editing. The button label always describes the move
        /// the next click will make. The stored bounds are only read here, never written.
        /// </summary>
        private void BtnTablette_Click(object sender, EventArgs e)
        {
            m_isTablette = !m_isTablette;
            if (m_isTablette == true)
                m_ribbon.Hide();
            else
                m_ribbon.Show();
            m_btnTablette.Text = ((m_isTablette == true) ? "Déplacer la fenêtre vers l'écran principal" : "Déplacer la fenêtre vers la tablette");
            m_btnTablette.ToolTip.Description = ((m_isTablette == true) ? "Déplacer la fenêtre vers l'écran principal" : "Déplacer la fenêtre vers la tablette");
            m_btnTablette.Description = ((m_isTablette == true) ? "Déplacer la fenêtre vers l'écran principal" : "Déplacer la fenêtre vers la tablette");

            this.Location = (m_isTablette == true) ? WeldaTix.Properties.Settings.Default.LastTablettePos : WeldaTix.Properties.Settings.Default.LastWindowPos;
            this.Size = (m_isTablette == true) ? WeldaTix.Properties.Settings.Default.LastTabletteSize : WeldaTix.Properties.Settings.Default.LastWindowSize;

            m_textControl.EditMode = (m_isTablette == true) ? TXTextControl.EditMode.ReadOnly : TXTextControl.EditMode.Edit;
        }

        #region " Preferred text color"
        /// <summary>
        /// Applies the stored preferred colour to the current selection without asking.
        /// </summary>
        private void m_btnPreferedTextClr_Click(object sender, EventArgs e)
        {
            m_textControl.Selection.ForeColor = Properties.Settings.Default.PreferredTextColor;
        }

        private void m_btnDefinePrefTextClr_Click(object sender, EventArgs e)
        {
            //
            // Save before more change are made.
            //
            UpdateJsonImageInfo();

            // Image info is written even if the dialog is then cancelled. A chosen colour is
            // stored in the application settings and applied to the selection at once; cancelling
            // changes nothing else.
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                WeldaTix.Properties.Settings.Default.PreferredTextColor = colorDialog1.Color;
                m_textControl.Selection.ForeColor = WeldaTix.Properties.Settings.Default.PreferredTextColor;
            }
        }
        #endregion

        // 
        //  Save all informations about images.
        // 
        private void UpdateJsonImageInfo()
        {
            // Each image whose name contains _PHOTO, _RADIO, _IMAGE, _PANO, _DOCUMENT, _CEPHALO,
            // _SIGNPS, _LOGOPS or TAG_ gets its current size and scaling copied into the matching
            // JSON entries. All of these markers are handled the same way, and other images are
            // ignored.
            string szCurrentDir;
            string szJsonPath;

            foreach (TXTextControl.Image img1 in m_textControl.Images)
            {
                if (img1.Name.Contains("_PHOTO"))
                {
                    SetOriginalImageDimension(img1.Name, img1);
                    continue;
                }

                if (img1.Name.Contains("_RADIO"))
                {
                    SetOriginalImageDimension(img1.Name, img1);
                    continue;
                }

                if (img1.Name.Contains("_IMAGE"))
                {
                    SetOriginalImageDimension(img1.Name, img1);
                    continue;
                }

                if (img1.Name.Contains("_PANO"))
                {
                    SetOriginalImageDimension(img1.Name, img1);
                    continue;
                }

                if (img1.Name.Contains("_DOCUMENT"))
                {
                    SetOriginalImageDimension(img1.Name, img1);
                    continue;
                }

                if (img1.Name.Contains("_CEPHALO"))
                {
                    SetOriginalImageDimension(img1.Name, img1);
                    continue;
                }

                if (img1.Name.Contains("_SIGNPS"))
                {
                    SetOriginalImageDimension(img1.Name, img1);
                    continue;
                }

                if (img1.Name.Contains("_LOGOPS"))
                {
                    SetOriginalImageDimension(img1.Name, img1);
                    continue;
                }

                if (img1.Name.Contains("TAG_"))
                {
                    SetOriginalImageDimension(img1.Name, img1);
                    continue;
                }
            }

            //
            //  Write data.
            //

            szCurrentDir = System.IO.Directory.GetCurrentDirectory();
            // The whole object is serialised as indented JSON even if no image matched. It
            // replaces any existing content of \wingid\datas\imagetaginfo1.json on the current
            // directory's drive; for example, current directory E:\app gives
            // E:\wingid\datas\imagetaginfo1.json. That folder must already exist.
            string output = Newtonsoft.Json.JsonConvert.SerializeObject(m_fileHandler.m_jsonObject, Newtonsoft.Json.Formatting.Indented);

            szJsonPath = szCurrentDir.Substring(0, 1);
            szJsonPath += ":\\wingid\\datas\\imagetaginfo1.json";
            System.IO.File.WriteAllText(szJsonPath, output);
        }

        // 
        //  Save all informations about images.
        // 
        private void SetOriginalImageDimension(string name, TXTextControl.Image img)
        {
            // Matching is by substring: every entry whose name occurs anywhere inside the image
            // name is updated. Several entries can therefore match one image, and entries that
            // match nothing keep their old values.
            foreach (ImageDimensionInfo imgInfo in m_fileHandler.m_jsonObject.imageDimensionInfo)
            {
                if (name.Contains(imgInfo.name))
                {
                    imgInfo.orgheight = img.Size.Height;
                    imgInfo.orgwidth = img.Size.Width;
                    imgInfo.horzscale = img.HorizontalScaling;
                    imgInfo.vertscale = img.VerticalScaling;
                }
            }
        }

        private string GetToDaysDate(int nType)
        {
            // Type 1 gives day/month/year, type 2 day-month-year, and any other value the day,
            // full month name and year. Formatting uses the current culture, so the month name is
            // localised and '/' becomes the culture's date separator.
            DateTime today = DateTime.Now;

            if (nType == 1)
                return today.ToString("dd/MM/yyyy");
            if (nType == 2)
                return today.ToString("dd-MM-yyyy");
            return today.ToString("dd MMMM yyyy");
        }

        /// <summary>
        /// The memo goes to memo.rtf in the patient folder when a patient is set, otherwise in the
        /// current directory.
        /// </summary>
        private void BtnMemo_Click(object sender, EventArgs e)
        {
            TXTextControl.SaveSettings saveSettings = new TXTextControl.SaveSettings();
            string szTitle = m_fileHandler.DocumentTitle.ToUpper();
            string szMemoPath = (m_fileHandler.m_nNumPat > 0) ? m_fileHandler.m_PatientPath : Directory.GetCurrentDirectory();
            szMemoPath += "\\memo.rtf";

            // If the open document is already memo.rtf (in any case), it is overwritten silently
            // in its current format. Otherwise the user must confirm replacing an existing memo,
            // and the save is always RTF.
            if (szTitle.EndsWith("MEMO.RTF"))
            {
                m_textControl.Save(szMemoPath, m_fileHandler.m_streamType, saveSettings);
            }
            else
            {
                if (File.Exists(szMemoPath))
                {
                    if (MessageBox.Show("Le fichier de Memo exists déjà.\nVoulez vous le remplacer ?", "Confirmation", MessageBoxButtons.YesNo) == DialogResult.No)
                        return;
                }
                m_textControl.Save(szMemoPath, TXTextControl.StreamType.RichTextFormat, saveSettings);
            }

            // After a save, the handler switches to the memo: its name, its format, a clean state
            // and a recent-files entry.
            if (saveSettings.SavedFile != "")
            {
                m_fileHandler.DocumentFileName = saveSettings.SavedFile;
                m_fileHandler.m_streamType = saveSettings.SavedStreamType;
                m_fileHandler.IsDocumentDirty = false;
                this.Text = ProductName.ToString();
                m_fileHandler.AddRecentFile(m_fileHandler.DocumentFileName);
            }
        }

        /// <summary>
        /// Same action as the PDF entry of the Save As menu.
        /// </summary>
        private void BtnGeneratePDF_Click(object sender, EventArgs e)
        {
            m_fileHandler.SaveAs(TXTextControl.StreamType.AdobePDF);
        }

        /// <summary>
        /// Signing needs licence 83, which version 1400 does not bypass and which shows a message
        /// when missing.
        /// </summary>
        private void BtnSignPatient_Click(object sender, EventArgs e)
        {
            if (IsLicenceOK(83))
                DoPatientSignature();
        }

        private void BtnSignPatientPara_Click(object sender, EventArgs e)
        {
            if (IsLicenceOK(83))
                DoPatientParagraphe();
        }

        /// <summary>
        /// Starts by hand the same email flow that start-up runs when a file is attached.
        /// </summary>
        private void BtnEmail_Click(object sender, EventArgs e)
        {
            RunEmail();
        }

        /// <summary>
        /// Returns true when licence.dat holds the expected code for nType. The version refresh and
        /// the 1400 shortcut come first, then the per-user lookup.
        /// </summary>
        public bool IsLicenceOK(int nType)
        {
            string szValue;
            string szName;
            string szSection;
            string szKey;
            string szLicencePath;
            int nValue;
            IniFile licenceIni = new IniFile();

            szValue = iniFileHandler.IniReadValue("RECHERCHE", "RenrevoVersion", "C:\\gprofile\\Gidrech.ini");
            if (int.TryParse(szValue, out nValue))
            {
                m_fileHandler.m_nRenrevoVersion = Convert.ToInt32(szValue);
            }

            // Version 1400 passes every licence except 83. The version is re-read on each call,
            // which also refreshes m_nRenrevoVersion.
            if (m_fileHandler.m_nRenrevoVersion == 1400 && nType != 83)
                return true;

            // The section is LICENCE_USER followed by the USER value, or 0 when it is empty. It is
            // read from \wingid\licence.dat on the current directory's drive.
            szValue = licenceIni.IniReadValue("RECHERCHE", "USER", "c:\\gprofile\\Gidrech.ini");
            if (szValue.Length <= 0)
                szValue = "0";

            string szCurrentDir = Directory.GetCurrentDirectory();
            szSection = "LICENCE_USER" + szValue;
            szLicencePath = szCurrentDir.Substring(0, 1) + ":\\wingid\\licence.dat";

            // Only types 57 to 100 can pass; a missing Name also fails.
            if (nType < 57 || nType > 100)
                return false;

            szName = licenceIni.IniReadValue(szSection, "Name", szLicencePath);
            if (szName.Length <= 0)
                return false;

            // Each character's low byte is multiplied by 1007 and summed in a uint, which wraps on
            // overflow. The sum is divided by nType and formatted with five decimals, with the
            // decimal separator replaced by '_' so the text does not depend on culture. For
            // example, name AB gives (65+66)*1007 = 131917; for type 76 that is 1735.75000,
            // expected as 1735_75000 under key 76.
            uint nSum = 0;
            foreach (char ch in szName)
            {
                nSum += Convert.ToUInt32((byte)ch) * 1007u;
            }

            double dValue = (double)nSum / (double)nType;
            string szExpected = string.Format("{0:F5}", dValue);
            szExpected = szExpected.Replace('.', '_');
            szExpected = szExpected.Replace(',', '_');

            szKey = string.Format("{0:D}", nType);
            szValue = licenceIni.IniReadValue(szSection, szKey, szLicencePath);
            if (szExpected != szValue)
            {
                // Only a failed signature licence is explained to the user; other types fail
                // silently.
                if (nType == 83)
                {
                    MessageBox.Show("Vous n'avez pas encore la licence pour utiliser le module de signature.\nVous pouvez contacter notre équipe support ou équipe commerciale.");
                }
                return false;
            }
            return true;
        }

        private void BtnAppMenu_New_Click(object sender, EventArgs e)
        {
            m_fileHandler.New();
        }

        private void BtnAppMenu_Exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The options dialog is modal, owned by this form and mirrors its right-to-left setting.
        /// </summary>
        private void BtnAppMenu_Options_Click(object sender, EventArgs e)
        {
            OptionsDialog optionsDialog = new OptionsDialog(m_textControl, m_fileHandler);
            optionsDialog.RightToLeft = this.RightToLeft;
            optionsDialog.ShowDialog(this);
        }

        private void BtnAppMenu_SaveAs_ButtonClick(object sender, EventArgs e)
        {
            // Passing null leaves the format choice to the file handler, as the Other entry does.
            m_fileHandler.SaveAs(null);
        }

        private void BtnSaveAs_DOCX_Click(object sender, EventArgs e)
        {
            m_fileHandler.SaveAs(TXTextControl.StreamType.WordprocessingML);
        }

        private void BtnSaveAs_DOC_Click(object sender, EventArgs e)
        {
            m_fileHandler.SaveAs(TXTextControl.StreamType.MSWord);
        }

        private void BtnSaveAs_Other_Click(object sender, EventArgs e)
        {
            m_fileHandler.SaveAs(null);
        }

        private void BtnSaveAs_HTML_Click(object sender, EventArgs e)
        {
            m_fileHandler.SaveAs(TXTextControl.StreamType.HTMLFormat);
        }

        private void BtnSaveAs_PDF_Click(object sender, EventArgs e)
        {
            m_fileHandler.SaveAs(TXTextControl.StreamType.AdobePDF);
        }

        private void BtnSaveAs_RTF_Click(object sender, EventArgs e)
        {
            m_fileHandler.SaveAs(TXTextControl.StreamType.RichTextFormat);
        }

        private void BtnAppMenu_Save_Click(object sender, EventArgs e)
        {
            m_fileHandler.Save();
        }

        /// <summary>
        /// After a successful open in patient mode without mailing, the document is merged at once,
        /// as at start-up.
        /// </summary>
        private void BtnAppMenu_Open_Click(object sender, EventArgs e)
        {
            if (m_fileHandler.Open("", false) && m_fileHandler.m_nNumPat > 0 && m_fileHandler.m_nMail == 0)
            {
                fusionerLeDocMenuItem_Click(null, null);
            }
        }

        private void BtnAppMenu_Print_ButtonClick(object sender, EventArgs e)
        {
            Print();
        }

        private void BtnPrintPreview_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }

        private void BtnPrintQuick_Click(object sender, EventArgs e)
        {
            PrintQuick();
        }

        /// <summary>
        /// Recent items carry their path in Tag. A sender that is not a RibbonButton is ignored.
        /// </summary>
        private void BtnRecentItem_Click(object sender, EventArgs e)
        {
            RibbonButton recentButton = sender as RibbonButton;
            if (recentButton == null)
                return;

            string szFileName = (string)recentButton.Tag;
            m_fileHandler.OpenRecentFile(szFileName);
        }

        /// <summary>
        /// m_bIsInPrintHandler blocks re-entry while printing. It is cleared after the try/catch,
        /// so printing works again even after an error. The job name falls back to
        /// m_originalFileName, which PrintMailing sets when it clears the handler's name.
        /// </summary>
        private void Print()
        {
            if (m_bIsInPrintHandler)
                return;

            m_bIsInPrintHandler = true;
            try
            {
                string szDocName;
                if (m_fileHandler.DocumentFileName != null && m_fileHandler.DocumentFileName != "")
                    szDocName = m_fileHandler.DocumentFileName;
                else
                    szDocName = m_originalFileName;

                // Mail mode prints one copy per client through PrintMailing instead of a single
                // print.
                if (m_fileHandler.m_nMail == 1)
                {
                    PrintMailing();
                }
                else
                {
                    m_textControl.Print("RenrevoText - " + szDocName);
                    // For a patient outside notepat, patientdocs.txt is rewritten with the
                    // [PatientDocs] header, Text=0 and the signed state. The printed document is
                    // saved as PDF while that writer is still open, and RunTheProgram is then
                    // called with "1".
                    if (m_fileHandler.m_nNumPat > 0 && m_fileHandler.m_nNotepat == 0)
                    {
                        mailPatients = new StreamWriter("c:\\tmp\\patientdocs.txt", false, Encoding.Default);
                        mailPatients.WriteLine("[PatientDocs]");
                        mailPatients.WriteLine("Text=0");
                        mailPatients.WriteLine(_isDocumentSigned ? "Signed=1" : "Signed=0");
                        SaveThePrintedDocument(null, DocType.PDF);
                        mailPatients.Close();
                        RunTheProgram("1", "", "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error during printing or the patient follow-up is shown in a message box
                // rather than thrown.
                MessageBox.Show(ex.Message);
            }
            m_bIsInPrintHandler = false;
        }

        private void PrintPreview()
        {
            string szDocName;
            if (m_fileHandler.DocumentFileName != null && m_fileHandler.DocumentFileName != "")
                szDocName = m_fileHandler.DocumentFileName;
            else
                szDocName = m_originalFileName;

            m_textControl.PrintPreview("RenrevoText - " + szDocName);
        }

        private void PrintQuick()
        {
            // Prints every page, one collated copy, to the default printer with no dialog.
            // PrintFileName matters only when printing to a file.
            PrintDocument printDocument = new PrintDocument();
            printDocument.PrinterSettings = new PrinterSettings
            {
                FromPage = 1,
                ToPage = m_textControl.Pages,
                Copies = 1,
                Collate = true,
                PrintFileName = m_fileHandler.DocumentTitle + " - " + ProductName
            };
            m_textControl.Print(printDocument);
        }

        /// <summary>
        /// Prints the document once per row of the data set's second table, all in one print job.
        /// The data set is reloaded from _DataBaseName on each call, and the previous one is
        /// released first.
        /// </summary>
        private void PrintMailing()
        {
            if (m_dsClients != null)
            {
                m_dsClients.Clear();
                m_dsClients.Dispose();
                m_dsClients = null;
            }

            m_dsClients = new DataSet("clients");
            m_dsClients.ReadXml(_DataBaseName);

            // With no correspondent, patientdocs.txt is started here. It is finished below with
            // MaxNb, or simply closed if the dialog is cancelled.
            if (m_nCorrespondant == 0)
            {
                mailPatients = new StreamWriter("c:\\tmp\\patientdocs.txt", false, Encoding.Default);
                mailPatients.WriteLine("[PatientDocs]");
                mailPatients.WriteLine("Text=0");
                mailPatients.WriteLine("Signed=0");
            }

            // Shared state for pd_PrintPage: documentRow is the client row being printed,
            // pageIndex the pages left for that client, and maxRows the row count.
            documentRow = 0;
            pageIndex = 0;
            maxRows = m_dsClients.Tables[1].Rows.Count;

            PrintDocument printDocument = new PrintDocument();
            printDocument.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            printDocument.DocumentName = "RenrevoText";

            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = printDocument;
            // The dialog offers no page range and no print to file; the range is preset to all
            // pages.
            printDialog.AllowSomePages = false;
            printDialog.AllowPrintToFile = false;
            printDialog.PrinterSettings.FromPage = 1;
            printDialog.PrinterSettings.ToPage = m_textControl.Pages;

            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                // The document's name and folder are kept in m_originalFileName and
                // m_originalFilePath, and the handler's name is cleared before printing.
                if (m_fileHandler.DocumentFileName != null && m_fileHandler.DocumentFileName != "")
                {
                    m_originalFileName = Path.GetFileName(m_fileHandler.DocumentFileName);
                    m_originalFilePath = Path.GetDirectoryName(m_fileHandler.DocumentFileName);
                    m_fileHandler.DocumentFileName = "";
                }

                // GetNextClient must run before Print so the first client is loaded and pageIndex
                // is non-zero; pd_PrintPage counts pageIndex down to zero per client.
                GetNextClient();
                printDocument.Print();

                if (m_nCorrespondant == 0)
                {
                    // MaxNb records the number of client rows in the data set.
                    mailPatients.WriteLine("MaxNb=" + maxRows);
                    mailPatients.Close();
                    RunTheProgram("1", "", "");
                }
            }
            else if (m_nCorrespondant == 0)
            {
                mailPatients.Close();
            }
        }

        /// <summary>
        /// Called once per printed page. The page printed is Pages - pageIndex + 1, so with 3 pages
        /// and pageIndex starting at 3 it prints pages 1, 2 and 3 while pageIndex falls to 0.
        /// </summary>
        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            m_textControl.Print(m_textControl.Pages - pageIndex + 1, e);
            // The row is fetched before documentRow advances, so the PDF saved after the last page
            // carries the number of the client just printed.
            DataRow clientRow = m_dsClients.Tables[1].Rows[documentRow];
            pageIndex--;

            if (pageIndex == 0 && m_nCorrespondant == 0)
            {
                string szNumPatient = clientRow["Num_Patient"].ToString();
                SaveThePrintedDocument(szNumPatient, DocType.PDF);
            }

            // After a client's last page, the next row is loaded and the job continues. After the
            // last row, HasMorePages false ends the job. Between pages of one client, HasMorePages
            // stays true.
            if (pageIndex == 0)
            {
                documentRow++;
                if (documentRow != maxRows)
                {
                    GetNextClient();
                    e.HasMorePages = true;
                }
                else
                {
                    e.HasMorePages = false;
                }
            }
            else
            {
                e.HasMorePages = true;
            }
        }

    }
}
