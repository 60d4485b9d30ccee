/*
 * Fills the open template's text fields from client data and saves the document as a numbered file
 * under m_fileHandler.m_RadioPatientPath, then records that file's path in mailPatients.
 * GetNextClient reads row 0 of table 0 and row documentRow of table 1 from m_dsClients. If
 * m_nCorrespondant is 0 it first reloads the template. It then fills fields in the header, the
 * first-page header, text frames and body text, and merges images. SaveThePrintedDocument picks a
 * free numbered name and writes through ExportToDecidedFormat, which maps DocType via
 * GetStreamType. Extensions convert FileHandling dialog enums to and from Windows Forms ones, and
 * convert between extensions, stream types and save-dialog filters.
 */
using System;
using System.Data;
using System.Text;

using System.IO;
using System.Windows.Forms;
using System.Security.Principal;
using System.Resources;

using WeldaTix.FileHandling;
using TXTextControl;
using TXTextControl.Windows.Forms;
using TXTextControl.Windows.Forms.Ribbon;
using TXTextControl.DocumentServer;

using Newtonsoft.Json;
using Florentis;
using System.Data.Common;

namespace WeldaTix
{
    public partial class MainFrm : RibbonForm
    {
        /// <summary>
        /// Fills fields for the record at documentRow: a field whose name is a column of table 1
        /// takes rowP's value, otherwise a column of table 0 takes row's value. Table 1 wins when
        /// both tables have the column. Table 0 needs at least one row and table 1 more than
        /// documentRow rows, or the row indexers throw.
        /// </summary>
        void GetNextClient()
        {
            DataRow row = m_dsClients.Tables[0].Rows[0];
            DataRow rowP = m_dsClients.Tables[1].Rows[documentRow];

            // With m_nCorrespondant at 0, the patient path is rebuilt from m_RadioPath and this
            // record's Num_Patient before GetLastFilenames runs, and the template is reopened.
            // Otherwise the current document and path are kept and only GetLastFilenames is
            // called.
            if (m_nCorrespondant == 0)
            {
                m_fileHandler.m_RadioPatientPath = m_RadioPath + "\\" + rowP["Num_Patient"].ToString();
                m_fileHandler.GetLastFilenames();
                m_fileHandler.IsDocumentDirty = false;

                m_fileHandler.Open(m_originalFilePath + "\\" + m_originalFileName, false);
                // The file name is emptied after Open, so the document loaded from the template
                // carries no file name of its own.
                m_fileHandler.DocumentFileName = "";
            }
            else
                m_fileHandler.GetLastFilenames();

            // Only this one section's headers are searched; headers belonging to other sections
            // are not filled.
            Section section = m_textControl.Sections.GetItem();

            HeaderFooter header = section.HeadersAndFooters.GetItem(HeaderFooterType.Header);
            // Header
            if (header != null && header.TextFrames != null)
            {
                // The header is activated before its frames' fields are edited and deactivated
                // afterwards.
                header.Activate();
                foreach (TextFrame textframe in header.TextFrames)
                {
                    foreach (TextField textField in textframe.TextFields)
                    {
                        if (rowP.Table.Columns.Contains(textField.Name))
                            textField.Text = rowP[textField.Name].ToString();
                        else if (row.Table.Columns.Contains(textField.Name))
                            textField.Text = row[textField.Name].ToString();
                    }
                }
                header.Deactivate();
            }
            // The first-page header is a separate object from the regular header, so it gets the
            // same two-table lookup on its own.
            HeaderFooter headerA = section.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageHeader);
            // First page header
            if (headerA != null && headerA.TextFrames != null)
            {
                headerA.Activate();
                foreach (TextFrame textframe in headerA.TextFrames)
                {
                    foreach (TextField textField in textframe.TextFields)
                    {
                        if (rowP.Table.Columns.Contains(textField.Name))
                            textField.Text = rowP[textField.Name].ToString();
                        else if (row.Table.Columns.Contains(textField.Name))
                            textField.Text = row[textField.Name].ToString();
                    }
                }
                headerA.Deactivate();
            }
            // Main text
            foreach (TextFrame textframe in m_textControl.TextFrames)
            {
                foreach (TextField textField in textframe.TextFields)
                {
                    if (rowP.Table.Columns.Contains(textField.Name))
                        textField.Text = rowP[textField.Name].ToString();
                    else if (row.Table.Columns.Contains(textField.Name))
                        textField.Text = row[textField.Name].ToString();
                }
            }

            // not in a text frame
            foreach (TextField textField in m_textControl.TextFields)
            {
                if (rowP.Table.Columns.Contains(textField.Name))
                    textField.Text = rowP[textField.Name].ToString();
                else if (row.Table.Columns.Contains(textField.Name))
                    textField.Text = row[textField.Name].ToString();
                else
                {
                    string sValue = SetOtherFields(textField);
                    if (sValue.Length > 0)
                        textField.Text = sValue;
                }
            }

            // Images from the last patient files are merged in both branches. The pick-up dialog
            // opens only when m_nCorrespondant is 0, m_nNumPat is positive and IsImagesToMerge
            // reports images.
            if (m_nCorrespondant == 0)
            {
                m_fileHandler.MergeLastPatientImages(m_textControl);

                if ((m_fileHandler.m_nNumPat > 0) && m_fileHandler.IsImagesToMerge(m_textControl))
                    ShowImagePickUpDialog(m_textControl, "");
            }
            else
                m_fileHandler.MergeLastPatientImages(m_textControl);

            // Read after all fields and images are in place, because filling can change the page
            // count.
            pageIndex = m_textControl.Pages;
        }

        #region Enumeration
        /// <summary>
        /// Export formats offered by this form; GetFileExtension and GetStreamType each map every
        /// member.
        /// </summary>
        public enum DocType
        {
            TX,
            PDF,
            DOCX,
            DOC,
            HTML,
            RTF,
            TXT
        };
        #endregion

        #region Extensions Function

        /// <summary>
        /// The ".pdf" default is reached only by values outside the enum, such as a cast integer.
        /// </summary>
        public string GetFileExtension(DocType docFormat)
        {
            string ret = ".pdf";
            switch (docFormat)
            {
                case DocType.PDF:
                    ret = ".pdf";
                    break;
                case DocType.HTML:
                    ret = ".html";
                    break;
                case DocType.DOCX:
                    ret = ".docx";
                    break;
                case DocType.DOC:
                    ret = ".doc";
                    break;
                case DocType.RTF:
                    ret = ".rtf";
                    break;
                case DocType.TXT:
                    ret = ".txt";
                    break;
                case DocType.TX:
                    ret = ".tx";
                    break;
            }
            return ret;
        }

        #endregion

        #region Write Print Settings
        /// <summary>
        /// Saves the current document as the next free numbered file in the patient's "autre"
        /// folder. It then writes the path to mailPatients. Errors are shown in a message box and
        /// not rethrown.
        /// </summary>
        public void SaveThePrintedDocument(string patientNumber, DocType docFormat)
        {
            try
            {
                string createDirPath, fileName;
                string patientFile = m_fileHandler.m_RadioPatientPath;
                bool isMedecinClient = false;
                string newFileNameWOE = "";
                string fileExt = GetFileExtension(docFormat);

                // Creates the patient folder and its "autre" subfolder if missing. Failures here
                // are reported through the IOException handler.
                if (!Directory.Exists(patientFile))
                {
                    Directory.CreateDirectory(patientFile);
                }

                patientFile += @"\autre";
                if (!Directory.Exists(patientFile))
                {
                    Directory.CreateDirectory(patientFile);
                }

                // The trailing separator lets base names be appended directly to patientFile.
                patientFile += @"\";

                createDirPath = patientFile;

                // A set template name becomes the base name, without its extension. Otherwise the
                // base is "Renrevo_Document".
                if (m_originalFileName != null && m_originalFileName != "")
                {
                    isMedecinClient = true;
                    createDirPath += m_originalFileName;
                }
                else
                {

                    // Example with no template and PDF format: if "Renrevo_Document 1.pdf" exists,
                    // the loop below tries "Renrevo_Document 2.pdf" next.
                    createDirPath = createDirPath + @"Renrevo_Document 1" + fileExt;
                    newFileNameWOE = "Renrevo_Document";
                }

                if (isMedecinClient == true)
                {
                    // The extension always comes from docFormat, not from the template. For a
                    // template "Lettre.tx" exported as DOCX, the first candidate is "Lettre
                    // 1.docx".
                    newFileNameWOE = Path.GetFileNameWithoutExtension(createDirPath);
                    createDirPath = patientFile + newFileNameWOE + " 1" + fileExt;
                }
                // Numbers are probed upward from 1 and the first missing one wins. If " 1" and "
                // 3" exist but " 2" does not, " 2" is chosen.
                bool exist = true;
                int i = 1;
                while (exist)
                {
                    if (File.Exists(createDirPath))
                    {
                        ++i;
                        createDirPath = String.Format("{0}{1} {2}{3}", patientFile, newFileNameWOE, i, fileExt);
                    }
                    else
                    {
                        exist = false;
                    }
                }

                // ExportToDecidedFormat shows its own errors and does not rethrow; a file that
                // was not written is not listed.
                if (!ExportToDecidedFormat(createDirPath, docFormat))
                    return;

                byte[] arrDc = System.Text.Encoding.UTF7.GetBytes(createDirPath);
                createDirPath = System.Text.Encoding.UTF7.GetString(arrDc);

                // With a patient number, the key is documentRow + 1, so the first record writes
                // "1=path". Without one, a single-entry list "MaxNb=1" followed by "1=path" is
                // written.
                if (patientNumber != null)
                {
                    fileName = String.Format("{0}", documentRow + 1);
                    mailPatients.WriteLine(fileName + "=" + createDirPath);
                }
                else
                {
                    mailPatients.WriteLine("MaxNb=1");
                    mailPatients.WriteLine("1=" + createDirPath);
                }
            }
            catch (IOException e)
            {
                MessageBox.Show(e.Message);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Holds a stream type and a target directory; the private setters fix both values at
        /// construction.
        /// </summary>
        private sealed class MergeIntoSeparateFilesInfo
        {
            public MergeIntoSeparateFilesInfo(StreamType streamType, string dirName)
            {
                StreamType = streamType;
                DirectoryName = dirName;
            }

            public StreamType StreamType { get; private set; }
            public string DirectoryName { get; private set; }
        }

        /// <summary>
        /// Holds a stream type and a single target file name, both fixed at construction.
        /// </summary>
        private sealed class MergeIntoSingleFileInfo
        {
            public MergeIntoSingleFileInfo(StreamType streamType, string fileName)
            {
                StreamType = streamType;
                FileName = fileName;
            }

            public StreamType StreamType { get; private set; }
            public string FileName { get; private set; }
        }

        /// <summary>
        /// TX maps to InternalFormat here, whereas ToTXStreamType maps "tx" to
        /// InternalUnicodeFormat. AdobePDF is returned for values outside the enum.
        /// </summary>
        public StreamType GetStreamType(DocType docFormat)
        {
            StreamType type = StreamType.AdobePDF;

            switch (docFormat)
            {
                case DocType.PDF:
                    type = StreamType.AdobePDF;
                    break;
                case DocType.HTML:
                    type = StreamType.HTMLFormat;
                    break;
                case DocType.DOCX:
                    type = StreamType.WordprocessingML;
                    break;
                case DocType.DOC:
                    type = StreamType.MSWord;
                    break;
                case DocType.RTF:
                    type = StreamType.RichTextFormat;
                    break;
                case DocType.TXT:
                    type = StreamType.PlainText;
                    break;
                case DocType.TX:
                    type = StreamType.InternalFormat;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Saves the whole text control to fileName in the mapped format. Any exception is shown in
        /// a message box and turned into false, so callers test the result instead of catching.
        /// </summary>
        public bool ExportToDecidedFormat(string fileName, DocType docFormat)
        {
            try
            {
                StreamType saveFormat = GetStreamType(docFormat);

                SaveSettings saveSettings = new SaveSettings();
                // Images are written into the output file as data rather than kept as references
                // to image files.
                saveSettings.ImageSaveMode = ImageSaveMode.SaveAsData;

                m_textControl.Save(fileName, saveFormat, saveSettings);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            return true;
        }

        #endregion

    }

    public static class Extensions
    {
        /// <summary>
        /// OK, and any value not listed, becomes MessageBoxButtons.OK.
        /// </summary>
        public static MessageBoxButtons ToWinFormsButton(this FileHandling.MessageBoxButton button)
        {
            switch (button)
            {
                case FileHandling.MessageBoxButton.OKCancel:
                    return MessageBoxButtons.OKCancel;
                case FileHandling.MessageBoxButton.AbortRetryIgnore:
                    return MessageBoxButtons.AbortRetryIgnore;
                case FileHandling.MessageBoxButton.YesNoCancel:
                    return MessageBoxButtons.YesNoCancel;
                case FileHandling.MessageBoxButton.YesNo:
                    return MessageBoxButtons.YesNo;
                case FileHandling.MessageBoxButton.RetryCancel:
                    return MessageBoxButtons.RetryCancel;
                default:
                    return MessageBoxButtons.OK;
            }
        }
        /// <summary>
        /// Windows Forms gives Hand the same value as Error and Asterisk the same as Information,
        /// so these map to the expected icons. Unknown values get no icon.
        /// </summary>
        public static System.Windows.Forms.MessageBoxIcon ToWinFormsIcon(this FileHandling.MessageBoxIcon icon)
        {
            switch (icon)
            {
                case FileHandling.MessageBoxIcon.Error:
                    return System.Windows.Forms.MessageBoxIcon.Hand;
                case FileHandling.MessageBoxIcon.Question:
                    return System.Windows.Forms.MessageBoxIcon.Question;
                case FileHandling.MessageBoxIcon.Exclamation:
                    return System.Windows.Forms.MessageBoxIcon.Exclamation;
                case FileHandling.MessageBoxIcon.Information:
                    return System.Windows.Forms.MessageBoxIcon.Asterisk;
                default:
                    return System.Windows.Forms.MessageBoxIcon.None;
            }
        }
        /// <summary>
        /// Cancel, Abort, Ignore and None all collapse to Cancel. Any result not listed, such as
        /// Retry, falls through to OK.
        /// </summary>
        public static FileHandling.DialogResult ToFileHandlerDialogResult(this System.Windows.Forms.DialogResult res)
        {
            switch (res)
            {
                case System.Windows.Forms.DialogResult.OK:
                    return FileHandling.DialogResult.OK;
                case System.Windows.Forms.DialogResult.Cancel:
                case System.Windows.Forms.DialogResult.Abort:
                case System.Windows.Forms.DialogResult.Ignore:
                case System.Windows.Forms.DialogResult.None:
                    return FileHandling.DialogResult.Cancel;
                case System.Windows.Forms.DialogResult.No:
                    return FileHandling.DialogResult.No;
                case System.Windows.Forms.DialogResult.Yes:
                    return FileHandling.DialogResult.Yes;
                default:
                    return FileHandling.DialogResult.OK;
            }
        }
        /// <summary>
        /// Builds a resource name under the small-image prefix, for example "Save.png" becomes
        /// "Images.Small_32bit.Save.png".
        /// </summary>
        public static string ToSmallImageRes(this string imageFileName)
        {
            return "Images.Small_32bit." + imageFileName;
        }
        /// <summary>
        /// Same as ToSmallImageRes but under the large-image prefix.
        /// </summary>
        public static string ToLargeImageRes(this string imageFileName)
        {
            return "Images.Large_32bit." + imageFileName;
        }
        /// <summary>
        /// One leading dot is stripped and case is ignored, so ".PDF" gives AdobePDF. Unknown
        /// extensions such as "odt" give WordprocessingML, and a null argument throws at
        /// StartsWith.
        /// </summary>
        public static StreamType ToTXStreamType(this string fileExt)
        {
            if (fileExt.StartsWith("."))
                fileExt = fileExt.Substring(1);
            switch (fileExt.ToLower())
            {
                case "pdf":
                    return StreamType.AdobePDF;
                case "docx":
                    return StreamType.WordprocessingML;
                case "html":
                case "htm":
                    return StreamType.HTMLFormat;
                case "tx":
                    return StreamType.InternalUnicodeFormat;
                case "doc":
                    return StreamType.MSWord;
                case "rtf":
                    return StreamType.RichTextFormat;
                case "text":
                case "txt":
                    return StreamType.PlainText;
                default:
                    return StreamType.WordprocessingML;
            }
        }
        /// <summary>
        /// Returns a "label|pattern" pair in the form a file dialog filter takes, with the label
        /// read from resources. Types not listed, XMLFormat among them, get the DOCX filter.
        /// </summary>
        public static string ToFilterString(this StreamType streamType)
        {
            switch (streamType)
            {
                case StreamType.AdobePDF:
                case StreamType.AdobePDFA:
                    return Properties.Resources.APP_MENU_SAVE_AS_PDF + "|*.pdf";
                case StreamType.HTMLFormat:
                    return Properties.Resources.APP_MENU_SAVE_AS_HTML + "|*.htm;*.html";
                case StreamType.InternalFormat:
                case StreamType.InternalUnicodeFormat:
                    return Properties.Resources.APP_MENU_SAVE_AS_TX + "|*.tx";
                case StreamType.MSWord:
                    return Properties.Resources.APP_MENU_SAVE_AS_DOC + "|*.doc";
                case StreamType.RichTextFormat:
                    return Properties.Resources.APP_MENU_SAVE_AS_RTF + "|*.rtf";
                case StreamType.PlainAnsiText:
                case StreamType.PlainText:
                    return Properties.Resources.APP_MENU_SAVE_AS_TXT + "|*.txt";
                case StreamType.WordprocessingML:
                    return Properties.Resources.APP_MENU_SAVE_AS_DOCX + "|*.docx";
                default:
                    return Properties.Resources.APP_MENU_SAVE_AS_DOCX + "|*.docx";
            }
        }
        /// <summary>
        /// Unlike ToFilterString, XMLFormat has its own ".xml" here, and types not listed return an
        /// empty string rather than ".docx".
        /// </summary>
        public static string ToFileExt(this StreamType streamType)
        {
            switch (streamType)
            {
                case StreamType.AdobePDF:
                case StreamType.AdobePDFA:
                    return ".pdf";
                case StreamType.HTMLFormat:
                    return ".html";
                case StreamType.InternalFormat:
                case StreamType.InternalUnicodeFormat:
                    return ".tx";
                case StreamType.MSWord:
                    return ".doc";
                case StreamType.RichTextFormat:
                    return ".rtf";
                case StreamType.XMLFormat:
                    return ".xml";
                case StreamType.PlainAnsiText:
                case StreamType.PlainText:
                    return ".txt";
                case StreamType.WordprocessingML:
                    return ".docx";
                default:
                    return "";
            }
        }
    }
}
