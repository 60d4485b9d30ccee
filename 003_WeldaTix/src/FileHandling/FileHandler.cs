/*
 * Fills placeholder images in a TX Text Control document with patient files, and handles opening,
 * saving, recent files and PDF security for that document. GetLastFilenames scans the user and
 * patient folders for the highest-numbered image of each kind, plus tagged images. IsImagesToMerge
 * counts the empty placeholders by name, and MergePatientImages and MergeLastPatientImages give
 * files to placeholders through ChangeImageFileName, which resizes each file with ResizeJpg and
 * scales and centres it in the placeholder's frame. Open, Save, SaveAs and New load or save
 * through the control and report to the host through events for message boxes and password input.
 * The constructor must size the per-kind lists, and GetLastFilenames must run before
 * MergeLastPatientImages.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TXTextControl;
using TXTextControl.DocumentServer;
using TXDoc = TXTextControl.DocumentServer;

namespace WeldaTix.FileHandling
{

    public class FileHandler
    {

        #region Membervariablen

        /// <summary>
        /// Control used by Open, Save, New, MergeCliniqueImages and AdjustImageDimension; the other
        /// merge methods work on the control passed to them.
        /// </summary>
        private TXTextControl.TextControl m_textControl;
        /// <summary>
        /// Backing field of IsDocumentDirty. It is written only through SetDocumentDirty, so that
        /// every change raises DocumentDirtyChanged.
        /// </summary>
        private bool m_isDocumentDirty;
        /// <summary>
        /// Newest file first. TrimRecentFilesList keeps it to at most m_maxRecentFiles entries.
        /// </summary>
        private StringCollection m_recentFiles;
        /// <summary>
        /// "" means the document has no file yet, so Save shows a dialog or builds a signed-PDF
        /// name instead of saving in place.
        /// </summary>
        private string m_documentFileName = "";
        /// <summary>
        /// Limit for m_recentFiles; the MaxRecentFiles setter rejects values below 1.
        /// </summary>
        private int m_maxRecentFiles = 10;
        /// <summary>
        /// Format Save uses when saving in place. It is set from the results of a load or save, or
        /// from the extension when an empty file is opened.
        /// </summary>
        public StreamType m_streamType = StreamType.InternalUnicodeFormat;
        private string m_pdfUserPwd = "";
        private DocumentAccessPermissions m_docAccPerms;
        /// <summary>
        /// Folder first shown by the open and save dialogs when no patient is set (m_nNumPat is 0).
        /// </summary>
        public string m_ModelePath = "";
        /// <summary>
        /// Folder for dialogs and SaveAttachedDocument when a patient is set.
        /// </summary>
        public string m_PatientPath = "";
        /// <summary>
        /// Patient image root. Radiographs and clinical images sit directly in it; pano, doc,
        /// cephalo and autre are subfolders.
        /// </summary>
        public string m_RadioPatientPath = "";
        /// <summary>
        /// User folder that holds logo, signature and fparams.ini. CheckImageFileNames takes its
        /// first three characters as a drive root.
        /// </summary>
        public string m_UserPath = "";
        public int m_nRenrevoVersion = 1600;
        public Boolean m_isClinique = false;

        /// <summary>
        /// One path per ImageOrder slot, "" when no file was found. GetLastFilenames writes it and
        /// MergeLastPatientImages reads it.
        /// </summary>
        public List<string> m_lastFileNames = new List<string>();
        /// <summary>
        /// Filled by the host with chosen thumbnail paths. ChangeImageNames rewrites them before
        /// MergePatientImages uses them.
        /// </summary>
        public List<string> m_lstInsertImageNames = new List<string>();
        /// <summary>
        /// Count of empty placeholders per ImageOrder slot, computed by IsImagesToMerge.
        /// </summary>
        public List<int> m_NbImagesToMerge = new List<int>();
        /// <summary>
        /// Parallel to m_lstTagNames: the same index pairs a recorded tag value with its image
        /// path. GetTaggedImageFromList always removes both entries together.
        /// </summary>
        public List<string> m_lstTaggedFileNames = new List<string>();
        public List<string> m_lstTagNames = new List<string>();
        //0 radiographies dentaires
        //1 images/photos cliniques
        //2 panoramiques
        //3 documents
        //4 céphalos
        //5 dernière photo du patient
        //6 dernière image de signature praticien
        //7 dernier logo du praticien
        //8 dernières images vides
        public int m_nMaxImageOrder = 9;

        /// <summary>
        /// Patient number, with 0 meaning no patient. MergePatientImages matches its text inside
        /// image paths, and values above 0 choose patient folders and the signed-PDF save path.
        /// </summary>
        public int m_nNumPat = 0;
        public int m_nMail = 0;
        public int m_nNotepat = 0;
        public int m_isAdmin = 0;
        MainFrm m_mainForm;
        /// <summary>
        /// Parsed settings holding tag groups and image dimensions. When null, tag collection and
        /// dimension adjustment do nothing.
        /// </summary>
        public RootObject m_jsonObject;
        /// <summary>
        /// The values are used as indexes into m_lastFileNames and m_NbImagesToMerge.
        /// </summary>
        public enum ImageOrder { Radio = 0, Image = 1, Pano = 2,Document=3,Cephalo=4,Photo=5, Sign = 6, Logo = 7, Vide = 8 };
        /// <summary>
        /// Prompt built by IsImagesToMerge, e.g. "Veuillez sélectionner 2 Radio(s)."
        /// </summary>
        public string m_label;
        #endregion

        /// <summary>
        /// Fills m_lastFileNames with logo, signature, patient photo and the highest-numbered file
        /// of each image kind, and rebuilds the tagged-image lists from scratch.
        /// </summary>
        public void GetLastFilenames()
        {
            int i;
            // Assigns by index instead of adding, which relies on the constructor having created
            // m_nMaxImageOrder entries.
            for (i = 0; i < m_nMaxImageOrder; i++)
            {
                m_lastFileNames[i] = "";
                m_NbImagesToMerge[i] = 0;
            }
            m_lstTaggedFileNames.Clear();
            m_lstTagNames.Clear();
            // The INI file name is passed on each read in UpdateTaggedImageList, so no file is
            // bound here.
            IniFile ini = new IniFile();
            int nMax = 0;
            try
            {
                // A bitmap takes precedence over a JPEG of the same name, for both the logo and
                // the signature.
                if (File.Exists(m_UserPath + "\\logoPS.bmp"))
                {
                    m_lastFileNames[(int)ImageOrder.Logo] = m_UserPath + "logoPS.bmp";
                }
                else if (File.Exists(m_UserPath + "\\logoPS.jpg"))
                {
                    m_lastFileNames[(int)ImageOrder.Logo] = m_UserPath + "logoPS.jpg";
                }
                if (File.Exists(m_UserPath + "\\signaturePS.bmp"))
                {
                    m_lastFileNames[(int)ImageOrder.Sign] = m_UserPath + "signaturePS.bmp";
                }
                else if (File.Exists(m_UserPath + "\\signaturePS.jpg"))
                {
                    m_lastFileNames[(int)ImageOrder.Sign] = m_UserPath + "signaturePS.jpg";
                }
                // This flag ends the scan after logo and signature, so no patient images or tags
                // are collected.
                if (MainForm.m_nCorrespondant == 1) { return; }
                if (!System.IO.Directory.Exists(m_RadioPatientPath)) { return; }
                // The large thumbnail photo comes first, then a JPEG and then a bitmap in the
                // patient root.
                if (File.Exists(m_RadioPatientPath + "\\Vignette\\Big\\photo.jpg"))
                {
                    m_lastFileNames[(int)ImageOrder.Photo] = m_RadioPatientPath + "\\Vignette\\Big\\photo.jpg";
                }
                else if (File.Exists(m_RadioPatientPath + "\\photo.jpg"))
                {
                    m_lastFileNames[(int)ImageOrder.Photo] = m_RadioPatientPath + "\\photo.jpg";
                }
                else if (File.Exists(m_RadioPatientPath + "\\\\photo.bmp"))
                {
                    m_lastFileNames[(int)ImageOrder.Photo] = m_RadioPatientPath + "\\photo.bmp";
                }
                // The three arrays are parallel, and index i1 is also the ImageOrder slot: 0
                // Radio, 1 Image, 2 Pano, 3 Document, 4 Cephalo. Each .doc match names an image
                // with the same base name and the extension of that slot.
                string[] strPattern = { "dig*.doc", "img*.doc", "pan*.doc", "doc*.doc", "cep*.doc" };
                string[] strSubPath = { "", "", "\\pano", "\\doc", "\\cephalo" };
                string[] strExtension = { ".bmp", ".jpg", ".bmp", ".jpg", ".bmp" };
                int nbMax = strPattern.Length;
                for (int i1 = 0; i1 < nbMax; i1++)
                {
                    if (System.IO.Directory.Exists(m_RadioPatientPath + strSubPath[i1]))
                    {
                        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(m_RadioPatientPath + strSubPath[i1]);
                        System.IO.FileInfo[] rgFiles = di.GetFiles(strPattern[i1]);
                        // The highest number is tracked separately in each folder.
                        nMax = 0;
                        foreach (System.IO.FileInfo fi in rgFiles)
                        {
                            string fileName = Path.GetFileNameWithoutExtension(fi.Name);
                            // Every matching document is checked for tags, not only the
                            // highest-numbered one.
                            UpdateTaggedImageList(ini, fi.FullName, m_RadioPatientPath + strSubPath[i1]+ "\\" + fileName + strExtension[i1]);
                            // Drops the three-letter prefix, e.g. "pan12" gives "12". A suffix
                            // that is not a number parses as 0 and so never becomes the maximum.
                            string strShortName = fileName.Substring(3);
                            int num = 0;
                            int.TryParse(strShortName, out num);
                            // A strictly greater test makes the highest number win whatever order
                            // the files are listed in. For dig3, dig12 and dig7 the slot ends on
                            // dig12. nMax moves up even when the image file is missing, and then
                            // the slot keeps whatever was set before.
                            if (num > nMax)
                            {
                                nMax = num;
                                fileName = m_RadioPatientPath + strSubPath[i1] + "\\" + fileName + strExtension[i1];
                                if (File.Exists(fileName))
                                {
                                    m_lastFileNames[i1] = fileName;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception ends the scan after a message, and the slots filled so far are
                // kept.
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// For each tag group in the settings, reads key groupename of section TAG_GROUPS from the
        /// file named by docname. Each non-empty value records a tag and image pair, so one
        /// document in several groups adds several pairs.
        /// </summary>
        public void UpdateTaggedImageList(IniFile clsIni, string docname,string imagename)
        {
            if (m_jsonObject == null) { return; }
            foreach (ImageTagInfo imageTagInfo in m_jsonObject.imageTagInfo)
            {
                string strRecorded = clsIni.IniReadValue("TAG_GROUPS", imageTagInfo.groupename, docname);
                if (!String.IsNullOrEmpty(strRecorded))
                {
                    m_lstTagNames.Add(strRecorded);
                    m_lstTaggedFileNames.Add(imagename);
                }
            }
        }

        /// <summary>
        /// Counts empty placeholder images by name and builds m_label as a prompt. Returns true
        /// when at least one counted kind is present.
        /// </summary>
        public bool IsImagesToMerge(TXTextControl.TextControl textControl)
        {
            bool bIsimagesToBeMerged = false;
            for (int i=0;i<m_nMaxImageOrder;i++)
            {
                m_NbImagesToMerge[i] = 0;
            }
            //cliniques
            foreach (TXTextControl.Image img in textControl.Images)
            {
                // The first substring that matches decides the kind. Photo, Sign and Logo are
                // never counted here, so their labels are never used.
                if (img.Name.Contains("IMAGE_RADIO")) { m_NbImagesToMerge[(int)ImageOrder.Radio]++; }
                else if (img.Name.Contains("IMAGE_IMAGE")) { m_NbImagesToMerge[(int)ImageOrder.Image]++; }
                else if (img.Name.Contains("IMAGE_PANO")) { m_NbImagesToMerge[(int)ImageOrder.Pano]++; }
                else if (img.Name.Contains("IMAGE_DOC")) { m_NbImagesToMerge[(int)ImageOrder.Document]++; }
                else if (img.Name.Contains("IMAGE_CEPHALO")) { m_NbImagesToMerge[(int)ImageOrder.Cephalo]++; }
                else if (img.Name.Contains("IMAGE_VIDE")) { m_NbImagesToMerge[(int)ImageOrder.Vide]++; }
            }
            string strMsg = "Veuillez sélectionner ";
            // Indexed by ImageOrder, so the entries must stay in the order of the enum.
            string[] strTypes = { " Radio(s),"," Image(s),"," Pano(s),"," Document(s),"," Céphalo(s),", "Photo(s)," ,"","" , " Autres image(s),"};
            for (int i=0;i<m_nMaxImageOrder;i++)
            {
                if (m_NbImagesToMerge[i]>0)
                {
                    strMsg += m_NbImagesToMerge[i].ToString() + strTypes[i];
                    bIsimagesToBeMerged = true;
                }
            }
            int nLen = strMsg.Length;
            // Replaces the final character, the trailing comma, with a period. Example: "Veuillez
            // sélectionner 2 Radio(s), 1 Pano(s)," becomes "... 1 Pano(s)."
            m_label = strMsg.Substring(0, nLen - 1)+".";
            return bIsimagesToBeMerged;
        }
        /// <summary>
        /// Rewrites m_lstInsertImageNames in place, from thumbnail paths to full-size image paths,
        /// in the folders GetLastFilenames reads. Example: "...\123\Vignette\pan4.jpg" becomes
        /// "...\123\pano\pan4.jpg". MergePatientImages depends on the folder names produced here.
        /// </summary>
        public void ChangeImageNames()
        {
            int nbMax = m_lstInsertImageNames.Count;
            for (int i=0;i<nbMax;i++)
            {
                string strName = m_lstInsertImageNames[i];
                // Compares in upper case but replaces the mixed-case "\Vignette". The first prefix
                // found decides the folder, and a name with no known prefix is left unchanged.
                if (strName.ToUpper().Contains("\\DIG"))
                {
                    strName = strName.Replace("\\Vignette", "");
                }
                else if (strName.ToUpper().Contains("\\IMG"))
                {
                    strName = strName.Replace("\\Vignette", "");
                }
                else if (strName.ToUpper().Contains("\\PAN"))
                {
                    strName = strName.Replace("\\Vignette", "\\pano");
                }
                else if (strName.ToUpper().Contains("\\DOC"))
                {
                    strName = strName.Replace("\\Vignette", "\\doc");
                }
                else if (strName.ToUpper().Contains("\\CEP"))
                {
                    strName = strName.Replace("\\Vignette", "\\cephalo");
                }
                m_lstInsertImageNames[i] = strName;
            }
        }
        /// <summary>
        /// Gives each inserted file to at most one empty placeholder of its kind and stops at the
        /// first one it fills. A second radiograph therefore goes to the next empty IMAGE_RADIO.
        /// </summary>
        public void MergePatientImages(TXTextControl.TextControl textControl)
        {
            ChangeImageNames();
            // The patient number must come just before the kind folder or prefix, e.g. with
            // m_nNumPat 123 the path "...\123\PANO\PAN4.JPG" matches IMAGE_PANO.
            string strSubPath = m_nNumPat.ToString();
            foreach (string fileName in m_lstInsertImageNames)
            {
                string name = fileName.ToUpper();
                foreach (TXTextControl.Image img in textControl.Images)
                {
                    // Looked up again by ID. A null result stops the search for this file.
                    TXTextControl.Image image = textControl.Images.GetItem(img.ID);
                    if (image == null) { break; }
                    // Placeholders are tried in collection order. An empty IMAGE_VIDE takes any
                    // file, so one that comes before a matching typed placeholder receives the
                    // file. The return value is ignored, and the break happens even if resizing
                    // failed.
                    if (image.Name.Contains("IMAGE_RADIO") && name.Contains(strSubPath + "\\DIG") && image.FileName.Length <= 0)
                    {
                        ChangeImageFileName(textControl, image, fileName, false);
                        break;
                    }
                    else if (image.Name.Contains("IMAGE_PANO") && name.Contains(strSubPath + "\\PANO\\PAN") && image.FileName.Length <= 0)
                    {
                        ChangeImageFileName(textControl, image, fileName, false);
                        break;
                    }
                    else if (image.Name.Contains("IMAGE_IMAGE") && name.Contains(strSubPath + "\\IMG") && image.FileName.Length <= 0)
                    {
                        ChangeImageFileName(textControl, image, fileName, false);
                        break;
                    }
                    else if (image.Name.Contains("IMAGE_CEPHALO") && name.Contains(strSubPath + "\\CEPHALO"+"\\CEP") && image.FileName.Length <= 0)
                    {
                        ChangeImageFileName(textControl, image, fileName, false);
                        break;
                    }
                    else if (image.Name.Contains("IMAGE_DOC") && name.Contains(strSubPath + "\\DOC"+"\\DOC") && image.FileName.Length <= 0)
                    {
                        ChangeImageFileName(textControl, image, fileName, false);
                        break;
                    }
                    else if (image.Name.Contains("IMAGE_VIDE") && image.FileName.Length <= 0)
                    {
                        ChangeImageFileName(textControl, image, fileName, false);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills each empty placeholder whose name marks a logo, signature, photo, "last" image,
        /// diagram or tag with the path from m_lastFileNames, a fixed diagram file or the tag
        /// lists.
        /// </summary>
        public void MergeLastPatientImages(TXTextControl.TextControl textControl)
        {
            string strnLastFileName = "";
            //merge un logo
            foreach (TXTextControl.Image img in textControl.Images)
            {
                TXTextControl.Image image = textControl.Images.GetItem(img.ID);
                if (image == null) { continue; }
                // A placeholder is filled only when its slot has a path and it has no file yet, so
                // running the method again leaves filled images unchanged.
                if (image.Name.Contains("IMAGE_LOGOPS") && m_lastFileNames[(int)ImageOrder.Logo].Length > 0 && image.FileName.Length <= 0)
                {
                    // A false result comes only from a failed resize and stops the whole loop, so
                    // later placeholders stay empty.
                    if (!ChangeImageFileName(textControl, image, m_lastFileNames[(int)ImageOrder.Logo], false)) break;
                    // ChangeImageFileName also returns true after an exception it caught. In that
                    // case the image may still be empty, and the unresized path is assigned
                    // directly.
                    if (image.FileName.Length <= 0) { image.FileName = m_lastFileNames[(int)ImageOrder.Logo]; }
                }
                //merge une signature
                else if (image.Name.Contains("IMAGE_SIGNPS") && m_lastFileNames[(int)ImageOrder.Sign].Length > 0 && image.FileName.Length <= 0)
                {
                    if (!ChangeImageFileName(textControl, image, m_lastFileNames[(int)ImageOrder.Sign], false)) break;
                    if (image.FileName.Length <= 0) { image.FileName = m_lastFileNames[(int)ImageOrder.Sign]; }
                }
                //merge une photo
                else if (image.Name.Contains("IMAGE_PHOTO") && m_lastFileNames[(int)ImageOrder.Photo].Length > 0 && image.FileName.Length <= 0)
                {
                    if (!ChangeImageFileName(textControl, image, m_lastFileNames[(int)ImageOrder.Photo], false)) break;
                    if (image.FileName.Length <= 0) { image.FileName = m_lastFileNames[(int)ImageOrder.Photo]; }
                }
                else if (image.Name.Contains("LAST_RADIO") && m_lastFileNames[(int)ImageOrder.Radio].Length > 0 && image.FileName.Length <= 0)
                {
                    if (!ChangeImageFileName(textControl, image, m_lastFileNames[(int)ImageOrder.Radio], false)) break;
                    if (image.FileName.Length <= 0) { image.FileName = m_lastFileNames[(int)ImageOrder.Radio]; }
                }
                else if (image.Name.Contains("LAST_IMAGE") && m_lastFileNames[(int)ImageOrder.Image].Length > 0 && image.FileName.Length <= 0)
                {
                    if (!ChangeImageFileName(textControl, image, m_lastFileNames[(int)ImageOrder.Image], false)) break;
                    if (image.FileName.Length <= 0) { image.FileName = m_lastFileNames[(int)ImageOrder.Image]; }
                }
                else if (image.Name.Contains("LAST_PANO") && m_lastFileNames[(int)ImageOrder.Pano].Length > 0 && image.FileName.Length <= 0)
                {
                    if (!ChangeImageFileName(textControl, image, m_lastFileNames[(int)ImageOrder.Pano], false)) break;
                    if (image.FileName.Length <= 0) { image.FileName = m_lastFileNames[(int)ImageOrder.Pano]; }
                }
                else if (image.Name.Contains("LAST_DOCUMENT") && m_lastFileNames[(int)ImageOrder.Document].Length > 0 && image.FileName.Length <= 0)
                {
                    if (!ChangeImageFileName(textControl, image, m_lastFileNames[(int)ImageOrder.Document], false)) break;
                    if (image.FileName.Length <= 0) { image.FileName = m_lastFileNames[(int)ImageOrder.Document]; }
                }
                else if (image.Name.Contains("LAST_CEPHALO") && m_lastFileNames[(int)ImageOrder.Cephalo].Length > 0 && image.FileName.Length <= 0)
                {
                    if (!ChangeImageFileName(textControl, image, m_lastFileNames[(int)ImageOrder.Cephalo], false)) break;
                    if (image.FileName.Length <= 0) { image.FileName = m_lastFileNames[(int)ImageOrder.Cephalo]; }
                }
                else if (image.Name.Contains("SCHEMA_DIAG") && image.FileName.Length <= 0)
                {
                    // Diagram placeholders are filled only when the fixed PNG exists.
                    if (File.Exists(Path.GetFullPath("c:\\reports\\nouveau_schéma_edl.png"))) {
                        if (!ChangeImageFileName(textControl, image, "c:\\reports\\nouveau_schéma_edl.png", false)) break;
                        if (image.FileName.Length <= 0) { image.FileName = "c:\\reports\\nouveau_schéma_edl.png"; }
                    }
                }
                else if (image.Name.Contains("SCHEMA_ACTU") && image.FileName.Length <= 0)
                {
                    if (File.Exists(Path.GetFullPath("c:\\reports\\nouveau_schéma_actuel.png")))
                    {
                        if (!ChangeImageFileName(textControl, image, "c:\\reports\\nouveau_schéma_actuel.png", false)) break;
                        if (image.FileName.Length <= 0) { image.FileName = "c:\\reports\\nouveau_schéma_actuel.png"; }
                    }
                }
                else if (image.Name.Contains("SCHEMA_PREV") && image.FileName.Length <= 0)
                {
                    if (File.Exists(Path.GetFullPath("c:\\reports\\nouveau_schéma_prévisionnel.png")))
                    {
                        if (!ChangeImageFileName(textControl, image, "c:\\reports\\nouveau_schéma_prévisionnel.png", false)) break;
                        if (image.FileName.Length <= 0) { image.FileName = "c:\\reports\\nouveau_schéma_prévisionnel.png"; }
                    }
                }
                else if (image.Name.Contains("TAG_") && image.FileName.Length <= 0)
                {
                    // Takes the first matching tagged image and removes it, so each TAG_
                    // placeholder with the same base name gets a different image.
                    strnLastFileName = GetTaggedImageFromList(image.Name);
                    if (!String.IsNullOrEmpty(strnLastFileName))
                    {
                        if (!ChangeImageFileName(textControl, image, strnLastFileName, false)) break;
                        if (image.FileName.Length <= 0) { image.FileName = strnLastFileName; }
                    }
                }
            }
        }

        /// <summary>
        /// Rescales every image of m_textControl that already has a file, using the dimensions in
        /// the settings.
        /// </summary>
        public void MergeCliniqueImages()
        {
            //clinique only
            foreach (TXTextControl.Image img in m_textControl.Images)
            {
                if (img.FileName.Length > 0)
                {
                    AdjustImageDimension(img.Name, img);
                }
            }
        }
        /// <summary>
        /// Returns the image path of the first recorded tag that contains the placeholder name
        /// without its trailing digits, and removes that pair from both lists. Example: "TAG_PANO2"
        /// looks for "TAG_PANO". Returns "" when nothing matches.
        /// </summary>
        private string GetTaggedImageFromList(string tagname)
        {
            int nIndex = 0;
            Boolean bFound = false;
            string strFileName = "";
            //convert tag_image_x in tag_image
            string strPattern = "\\d+$";
            string replacement = "";
            Regex rgx = new Regex(strPattern);
            string strTag = rgx.Replace(tagname, replacement);
            foreach (string strZone in m_lstTagNames)
            {
                if (strZone.Contains(strTag))
                {
                    bFound = true;
                    break;
                }
                // Counts positions until a match, so nIndex points at the same entry in both
                // parallel lists.
                nIndex++;
            }
            if (bFound)
            {
                strFileName = m_lstTaggedFileNames[nIndex];
                m_lstTaggedFileNames.RemoveAt(nIndex);
                m_lstTagNames.RemoveAt(nIndex);
            }
            return strFileName;
        }
        /// <summary>
        /// Scales the image evenly so that it fits the box from the first settings entry whose name
        /// is contained in the image name.
        /// </summary>
        private void AdjustImageDimension(string name, TXTextControl.Image image)
        {
            if (m_jsonObject == null) { return; }
            foreach (ImageDimensionInfo imgDimInfo in m_jsonObject.imageDimensionInfo)
            {
                if (name.Contains(imgDimInfo.name))
                {
                    // Box size is the original size times the percent scale. Example: orgwidth
                    // 2000 at horzscale 50 gives 1000.
                    int horzDocLen = (int)(imgDimInfo.orgwidth * imgDimInfo.horzscale / 100);
                    int vertDocLen = (int)(imgDimInfo.orgheight * imgDimInfo.vertscale / 100);
                    image = m_textControl.Images.GetItem(image.ID);
                    int width = image.Size.Width;
                    int height = image.Size.Height;
                    double ratio = 0, ratiox = 0, ratioy = 0;
                    ratiox = (double)horzDocLen / (double)width;
                    ratioy = (double)vertDocLen / (double)height;
                    // The smaller ratio keeps the whole image inside the box. Example: a 2000x1500
                    // image in a 1000x1000 box gives 0.5 and 0.67, so both scalings become 50.
                    ratio = Math.Min(ratioy, ratiox);
                    image.HorizontalScaling = (int)(ratio * 100);
                    image.VerticalScaling = (int)(ratio * 100);
                    break;
                }
            }
        }

        /// <summary>
        /// Puts imagename into an existing placeholder, keeping the placeholder's displayed frame.
        /// needToFill false fits the image inside the frame; true makes it cover the frame. Returns
        /// false only when the resize fails.
        /// </summary>
        public bool ChangeImageFileName(TXTextControl.TextControl textControl, TXTextControl.Image image, string imagename, bool needToFill)
        {
            try
            {
                if (image != null)
                {
                    // The frame size displayed now, e.g. a 2000-wide image at 50 percent gives
                    // 1000. It is the box for the resize and for the new scaling.
                    int horzDocLen = (int)(image.Size.Width * image.HorizontalScaling / 100);
                    int vertDocLen = (int)(image.Size.Height * image.VerticalScaling / 100);
                    image.SaveMode = ImageSaveMode.SaveAsFileReference;
                    // Patient signature and paraph images skip resizing and the export settings,
                    // and take the path as given.
                    if (!image.Name.Contains("IMAGE_SIGNPATIENT") && !image.Name.Contains("IMAGE_PARAPATIENT"))
                    {
                        imagename = ResizeJpg(imagename, horzDocLen, vertDocLen);
                        // On a failed resize the placeholder keeps its file and scaling, and only
                        // SaveMode has changed.
                        if (imagename == "") { return false; }
                        image.FileName = imagename;
                        image.ExportMaxResolution = 72;
                        image.ExportCompressionQuality = 50;
                        image.ExportFilterIndex = 4;
                    }
                    else
                    {
                        image.FileName = imagename;
                    }
                    //get image info
                    image = textControl.Images.GetItem(image.ID);
                    int width = image.Size.Width;
                    int height = image.Size.Height;
                    double ratio = 0, ratiox = 0, ratioy = 0;
                    ratiox = (double)horzDocLen / (double)width;
                    ratioy = (double)vertDocLen / (double)height;
                    // Example with a 1000x800 frame and a 2000x1000 image: ratiox 0.5 and ratioy
                    // 0.8. Fit uses 0.5 and shows 1000x500; fill uses 0.8 and shows 1600x800.
                    if (!needToFill)
                    {
                        ratio = Math.Min(ratioy, ratiox);
                    }
                    else
                    {
                        ratio = Math.Max(ratioy, ratiox);
                    }
                    ratio *= 100;
                    // Rounds a half away from zero, e.g. 49.5 percent becomes 50.
                    ratio = Math.Round(ratio, 0, MidpointRounding.AwayFromZero);
                    image.HorizontalScaling = (int)ratio;
                    image.VerticalScaling = (int)ratio;
                    //ajust image position to centralize image
                    int horzNewDocLen = width * image.HorizontalScaling / 100;
                    int vertNewDocLen = height * image.VerticalScaling / 100;
                    // Centres the fitted image in the old frame. In the fit example the vertical
                    // shift is (800-500)/2 = 150 and the horizontal shift is 0.
                    int deltaHorzLen = (horzDocLen - horzNewDocLen) / 2;
                    int deltaVertLen = (vertDocLen - vertNewDocLen) / 2;
                    // Negative shifts, which occur when filling, become 0. The image is never
                    // moved up or left and grows from the old top-left corner.
                    if (deltaHorzLen < 0) { deltaHorzLen = 0; }
                    if (deltaVertLen < 0) { deltaVertLen = 0; }
                    Point pt = new Point(image.Location.X + deltaHorzLen, image.Location.Y + deltaVertLen);
                    image.Location = pt;
                }
            }
            catch (Exception exc)
            {
                // Errors are only shown, and the method still returns true.
                MessageBox.Show(exc.Message);
            }
            return true;
        }

        /// <summary>
        /// Returns the path of a JPEG copy scaled down to fit nWidth x nHeight. Returns "" when the
        /// source does not exist or when reading or writing fails. Images that
        /// already fit are copied at full size and are never enlarged.
        /// </summary>
        public static string ResizeJpg(string path, int nWidth, int nHeight)
        {
            double nMaxWidth = nWidth;
            double nMaxHeight = nHeight;
            double scale = 1;
            //resize images
            string truePath = "";
            try
            {
                if (File.Exists(Path.GetFullPath(path)) == false)
                {
                    return truePath;
                }

                // Read and written through file streams, which map the backslashes of the path.
                using (FileStream stream = File.OpenRead(path))
                using (System.Drawing.Image img = System.Drawing.Image.FromStream(stream))
                {
                    // scale starts at 1, so an image that already fits keeps its size.
                    double imageWidth = img.Width * scale;
                    double imageHeight = img.Height * scale;
                    // Lowers the scale by 0.01 until both sides fit. Example: 3000x2000 into
                    // 1000x1000 stops at about 0.33, giving about 990x660. A target of 0 ends at a
                    // size of zero or less, the Bitmap constructor throws, and the catch returns
                    // "".
                    while (imageWidth > nMaxWidth || imageHeight > nMaxHeight)
                    {
                        scale -= 0.01;
                        imageWidth = img.Width * scale;
                        imageHeight = img.Height * scale;
                    }
                    using (Bitmap resImage = new Bitmap((int)imageWidth, (int)imageHeight))
                    {
                        using (Graphics gfx = Graphics.FromImage(resImage))
                        {
                            gfx.DrawImage(img, 0, 0, (int)imageWidth, (int)imageHeight);
                        }
                        // First throws if no JPEG encoder is installed; the catch below then
                        // returns "".
                        var jpgEncoder = ImageCodecInfo.GetImageEncoders().First(v => v.FormatID == ImageFormat.Jpeg.Guid);
                        var encParams = new EncoderParameters(1);
                        encParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 80L);
                        // The copy keeps only the source file name, so two sources with the same
                        // name overwrite the same output. Its content is JPEG whatever the
                        // extension is.
                        truePath = @"c:\tmp\" + Path.GetFileName(path);
                        using (FileStream output = File.Create(truePath))
                            resImage.Save(output, jpgEncoder, encParams);
                    }
                }


            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                truePath = "";
            }
            return truePath;
        }
        #region Konstruktor

        /// <summary>
        /// Sizes m_lastFileNames and m_NbImagesToMerge to m_nMaxImageOrder entries; the other
        /// methods index them by ImageOrder without adding.
        /// </summary>
        public FileHandler(MainFrm mainForm, TXTextControl.TextControl textControl)
        {
            // m_textControl must be set before any method that uses it runs.
            m_textControl = textControl;
            m_mainForm = mainForm;
            CssFileName = "";
            CssSaveMode = CssSaveMode.None;
            // Goes through the property setters, but no handler can be attached yet, so any change
            // events raised here reach no one.
            DocumentFileName = "";
            PDFCertFilePath = PDFCertPasswd = PDFMasterPassword = PDFUserPassword = "";

            m_recentFiles = new StringCollection();

            DocumentAccessPermissions = DocumentAccessPermissions.AllowAll;

            PDFImportSettings = PDFImportSettings.GenerateTextFrames;
            // Creates one entry per ImageOrder slot. Later code assigns by index and never adds to
            // these lists.
            for (int i = 0; i < m_nMaxImageOrder; i++)
            {
                m_lastFileNames.Add("");
                m_NbImagesToMerge.Add(0);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The host must show the message and write the result to DialogResult. With no handler
        /// nothing is shown, because OnShowMessageBox uses a null-conditional call.
        /// </summary>
        public event EventHandler<ShowMessageBoxEventArgs> ShowMessageBox;

        public event EventHandler<DocumentDirtyChangedEventArgs> DocumentDirtyChanged;

        public event EventHandler<DocumentFileNameChangedEventArgs> DocumentFileNameChanged;

        public event EventHandler RecentFileListChanged;

        /// <summary>
        /// Raised for PDF passwords. The handler sets Value and DialogResult.
        /// </summary>
        public event EventHandler<UserInputRequestedEventArgs> UserInputRequested;

        public event EventHandler DocumentAccessPermissionsChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens a listed file if it still exists. Otherwise it asks whether to remove the file
        /// from the list and removes it on Yes.
        /// </summary>
        public void OpenRecentFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                Open(fileName);
            }
            else
            {
                var e = new ShowMessageBoxEventArgs(
                    Properties.Resources.MSG_REMOVE_FILE_FROM_LIST,
                    MessageBoxButton.YesNo,
                    MessageBoxIcon.Question);

                OnShowMessageBox(e);

                if (e.DialogResult == DialogResult.Yes)
                {
                    RemoveRecentFile(fileName);
                }
            }
        }
        /// <summary>
        /// Loads a file into m_textControl, showing a dialog when fileName is empty.
        /// bKeepPdfSecSettings true is used for a reopen after a password was entered: it skips the
        /// unsaved-changes check and keeps the passwords already set.
        /// </summary>
        public bool Open(string fileName = "", bool bKeepPdfSecSettings = false)
        {
            if (!bKeepPdfSecSettings && !HandleUnsavedChanges())
            {
                return false;
            }

            // Snapshot that is restored at the end when nothing was loaded, so a cancelled or
            // empty open leaves the previous PDF settings in place.
            var currentPdfSecSettings = new
            {
                PDFCertFilePath,
                PDFCertPasswd,
                PDFMasterPassword,
                PDFUserPassword,
                PDFSignature,
                DocumentAccessPermissions
            };

            // A fresh open clears all PDF security, so passwords from the previous document never
            // apply to the next one.
            if (!bKeepPdfSecSettings)
            {
                PDFCertFilePath
                    = PDFCertPasswd
                    = PDFMasterPassword
                    = PDFUserPassword
                    = "";

                DocumentAccessPermissions = DocumentAccessPermissions.AllowAll;

                PDFSignature = null;
            }

            // Passwords set by an earlier attempt are passed to the loader here, so a reopen after
            // a password prompt can read the document.
            var loadSettings = new LoadSettings
            {

                ApplicationFieldFormat = ApplicationFieldFormat.MSWordTXFormFields,
                LoadSubTextParts = true,
                PDFImportSettings = PDFImportSettings,
                UserPassword = PDFUserPassword,
                MasterPassword = PDFMasterPassword,
                ReportingMergeBlockFormat = ReportingMergeBlockFormat.ExpandedMergeBlocks
            };

            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    var oFileDialog = new OpenFileDialog();
                    oFileDialog.Filter = "TX-Modèle|*.tx|RichText Format|*.rtf|Document Word|*.doc|Document Wordx|*.docx|Fichier HTM|*.htm|Fichier HTML|*.html|Fichier PDF|*.pdf|Fichier texte|*.txt";
                    oFileDialog.FilterIndex = 1;
                    // Patient documents start in the patient folder and templates in the template
                    // folder.
                    oFileDialog.InitialDirectory = (m_nNumPat > 0) ? m_PatientPath : m_ModelePath;

                    if (oFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        fileName = oFileDialog.FileName;
                    }
                }

                // Cancelling the dialog leaves fileName empty, so this check reports it and
                // returns false.
                if (!File.Exists(fileName))
                {
                    var e = new ShowMessageBoxEventArgs(
                        string.Format(Properties.Resources.MSG_FILE_DOES_NOT_EXIST, fileName),
                        MessageBoxButton.OK,
                        MessageBoxIcon.Error);

                    OnShowMessageBox(e);
                    return false;
                }

                var fileExtension = Path.GetExtension(fileName);
                // An extension with no matching format gives Unknown, which is reported as
                // unsupported.
                var streamType = Extensions.ToTXStreamType(fileExtension);

                if (streamType == StreamType.Unknown)
                {
                    OnShowMessageBox(new ShowMessageBoxEventArgs(
                        string.Format(Properties.Resources.MSG_UNKNOWN_FILE_TYPE, fileExtension),
                        MessageBoxButton.OK,
                        MessageBoxIcon.Information));

                    return false;
                }
                long fileSize = new System.IO.FileInfo(fileName).Length;
                // A zero-length file is not loaded. Only its format is kept, so a later Save
                // writes in that format.
                if (fileSize > 0)
                {
                    m_textControl.Load(fileName, streamType, loadSettings);
                    // Image paths are corrected right after loading, before the document is shown
                    // or merged.
                    CheckImageFileNames(m_textControl);
                }
                else
                {
                    m_streamType = streamType;
                }

                // falls ein PDF mit Benutzerpasswort ohne korrektes Passwort geöffnet werden sollte,
                // den Benutzer nach dem Masterpasswort fragen. Ist dies falsch, wird automatisch
                // ein Eingabeaufruf mit falschem Passwort gezeigt
                if (loadSettings.DocumentAccessPermissions != DocumentAccessPermissions.AllowAll
                    && RetrieveMasterPasswort())
                {
                    // falls Eingabeabbruch
                    if (string.IsNullOrEmpty(fileName))
                    {
                        fileName = loadSettings.LoadedFile;
                    }

                    Open(fileName, bKeepPdfSecSettings: true);
                    MainForm._isDocumentSigned = false;

                    return true;
                }
            }

            catch (FilterException fie)
            {
                // bei unvollständigen oder beschädigten Dateien
                // eine Nachricht ausgeben

                // falls Eingabeabbruch
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = loadSettings.LoadedFile;
                }

                // A wrong password leads to a password prompt and possibly a reopen; other filter
                // errors are shown.
                HandleFilterException(fie, fileName);

                return false;
            }

            catch (LicenseLevelException llexc)
            {
                OnShowMessageBox(new ShowMessageBoxEventArgs(
                    llexc.Message,
                    MessageBoxButton.OK,
                    MessageBoxIcon.Error));

                return false;
            }

            catch (MergeBlockConversionException blexc)
            {
                HandleMergeBlockConversionException(blexc);
                return false;
            }

            catch (Exception exc)
            {
                OnShowMessageBox(new ShowMessageBoxEventArgs(
                    exc.Message,
                    MessageBoxButton.OK,
                    MessageBoxIcon.Error));

                return false;
            }

            // LoadedFile is filled only when the control loaded something, so only a successful
            // load updates the file name, format, clean state and recent list.
            if (!string.IsNullOrEmpty(loadSettings.LoadedFile))
            {
                DocumentFileName = loadSettings.LoadedFile;
                // Converted merge blocks mark the document as target-based.
                // TryDetermineMergeBlockSaveFormat then asks how to save those blocks.
                IsDocTargetBased = (loadSettings.ConvertedMergeBlocks > 0);
                m_streamType = loadSettings.LoadedStreamType;
                IsDocumentDirty = false;
                DocumentAccessPermissions = loadSettings.DocumentAccessPermissions;
                CssFileName = loadSettings.CssFileName;
                CssSaveMode = CssSaveMode.None;

                AddRecentFile(loadSettings.LoadedFile);
            }
            else if (!bKeepPdfSecSettings)
            {
                PDFCertFilePath = currentPdfSecSettings.PDFCertFilePath;
                PDFCertPasswd = currentPdfSecSettings.PDFCertPasswd;
                PDFMasterPassword = currentPdfSecSettings.PDFMasterPassword;
                PDFUserPassword = currentPdfSecSettings.PDFUserPassword;
                PDFSignature = currentPdfSecSettings.PDFSignature;
                DocumentAccessPermissions = currentPdfSecSettings.DocumentAccessPermissions;
            }
            MainForm._isDocumentSigned = false;
            return true;
        }
        /// <summary>
        /// Repairs image paths in the header, footer and main text that no longer exist. Candidates
        /// in order: "wingid\images" at the drive root of m_UserPath, the Images folder from
        /// fparams.ini, then the same path with the drive letter of m_UserPath. A path stays
        /// unchanged when none of them exists.
        /// </summary>
        public void CheckImageFileNames(TXTextControl.TextControl txtCtrl)
        {
            string filename;
            string strIniFileName = String.Format("{0}fparams.ini", m_UserPath);
            // Reads key Images of section ACCESS_PATH from fparams.ini in the user folder.
            string strPath = m_mainForm.iniFileHandler.IniReadValue("ACCESS_PATH", "Images", strIniFileName);

            // Get the main section of the document
            TXTextControl.Section section = txtCtrl.Sections.GetItem();
            // Get page header
            TXTextControl.HeaderFooter header = section.HeadersAndFooters.GetItem(
                    TXTextControl.HeaderFooterType.Header);
            // If page header is available...
            if (header != null)
            {
                if (header.Images != null)
                {
                    // The header is activated while its images are changed and deactivated
                    // afterwards.
                    header.Activate();
                    // Iterate through all images inside the header...
                    foreach (TXTextControl.Image img in header.Images)
                    {
                        if (img.FileName.Length > 0)
                        {
                            if (!File.Exists(img.FileName))
                            {
                                filename = img.FileName;
                                // Only a drive-letter path such as "D:\x\logo.bmp" is remapped.
                                // With m_UserPath on E: it tries "E:\wingid\images\logo.bmp", then
                                // "<Images>\logo.bmp", then "E:\x\logo.bmp".
                                if (filename.Substring(1, 2) == ":\\")
                                {
                                    string shortfilename = Path.GetFileName(filename);
                                    if (File.Exists(m_UserPath.Substring(0, 3) + "wingid\\images\\" + shortfilename))
                                    {
                                        img.FileName = m_UserPath.Substring(0, 3) + "wingid\\images\\" + shortfilename;
                                    }
                                    else if (File.Exists(strPath + "\\" + shortfilename))
                                    {
                                        img.FileName = strPath + "\\" + shortfilename;
                                    }
                                    else if (File.Exists(m_UserPath.Substring(0, 1) + filename.Substring(1)))
                                    {
                                        img.FileName = m_UserPath.Substring(0, 1) + filename.Substring(1);
                                    }
                                }
                            }

                        }
                    }
                    header.Deactivate();
                }
            }
            TXTextControl.HeaderFooter footer = section.HeadersAndFooters.GetItem(
                    TXTextControl.HeaderFooterType.Footer);
            if (footer != null)
            {
                if (footer.Images != null)
                {
                    footer.Activate();
                    // Iterate through all images inside the footer...
                    foreach (TXTextControl.Image img in footer.Images)
                    {
                        if (img.FileName.Length > 0)
                        {
                            if (!File.Exists(img.FileName))
                            {
                                filename = img.FileName;
                                // Footer images are remapped without the drive-letter test that
                                // the header and main-text loops use.
                                string shortfilename = Path.GetFileName(filename);
                                if (File.Exists(m_UserPath.Substring(0, 3) + "wingid\\images\\" + shortfilename))
                                {
                                    img.FileName = m_UserPath.Substring(0, 3) + "wingid\\images\\" + shortfilename;
                                }
                                else if (File.Exists(strPath + "\\" + shortfilename))
                                {
                                    img.FileName = strPath + "\\" + shortfilename;
                                }
                                else if (File.Exists(m_UserPath.Substring(0, 1) + filename.Substring(1)))
                                {
                                    img.FileName = m_UserPath.Substring(0, 1) + filename.Substring(1);
                                }
                            }
                        }
                    }
                    footer.Deactivate();
                }
            }
            // Iterate through all images inside the main document...
            foreach (TXTextControl.Image img in txtCtrl.Images)
            {
                if (img.FileName.Length > 0)
                {
                    if (!File.Exists(img.FileName))
                    {
                        filename = img.FileName;
                        if (filename.Substring(1, 2) == ":\\")
                        {
                            string shortfilename = Path.GetFileName(filename);
                            if (File.Exists(m_UserPath.Substring(0, 3) + "wingid\\images\\" + shortfilename))
                            {
                                img.FileName = m_UserPath.Substring(0, 3) + "wingid\\images\\" + shortfilename;
                            }
                            else if (File.Exists(strPath + "\\" + shortfilename))
                            {
                                img.FileName = strPath + "\\" + shortfilename;
                            }
                            else if (File.Exists(m_UserPath.Substring(0, 1) + filename.Substring(1)))
                            {
                                img.FileName = m_UserPath.Substring(0, 1) + filename.Substring(1);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Saves the document as a PDF in the patient folder under the original name, adding " 1",
        /// " 2" and so on until the name is free. Example: "bilan.tx" gives "bilan.pdf", then
        /// "bilan 1.pdf". The file is not added to the recent list.
        /// </summary>
        public bool SaveAttachedDocument()
        {
            // open save format for merge block surroundings
            if (!TryDetermineMergeBlockSaveFormat(out var mergeBlockFormat))
            {
                return false;
            }

            var saveSettings = new SaveSettings
            {
                CssFileName = CssFileName,
                CssSaveMode = CssSaveMode,
                UserPassword = PDFUserPassword,
                MasterPassword = PDFMasterPassword,
                DocumentAccessPermissions = DocumentAccessPermissions,
                ReportingMergeBlockFormat = mergeBlockFormat
            };

            if (PDFSignature != null)
            {
                saveSettings.DigitalSignature = PDFSignature;
            }

            try
            {
                // speicherort
                var fileName = "";
                var initialDirectory = m_PatientPath;
                var fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(MainForm.m_originalFileName);
                fileName = initialDirectory + "\\" + fileNameWithoutExtension + ".pdf";
                var nIndex = 0;

                // Every candidate name ends in .pdf, so the format taken from the extension below
                // is always PDF.
                while (System.IO.File.Exists(fileName))
                {
                    nIndex++;
                    fileName = initialDirectory + "\\" + fileNameWithoutExtension + " " + nIndex.ToString() + ".pdf";
                }
                
                var fileExtension = System.IO.Path.GetExtension(fileName);
                var streamType = fileExtension.ToTXStreamType();
                m_textControl.Save(fileName, streamType, saveSettings);
            }
            catch (Exception exc)
            {
                OnShowMessageBox(new ShowMessageBoxEventArgs(exc.Message, MessageBoxButton.OK, MessageBoxIcon.Error));
                return false;
            }

            if (!string.IsNullOrEmpty(saveSettings.SavedFile))
            {
                DocumentFileName = saveSettings.SavedFile;
                m_streamType = saveSettings.SavedStreamType;
                IsDocumentDirty = false;
            }

            return true;
        }
        /// <summary>
        /// Saves in place when the document has a file name. Otherwise a signed patient document
        /// goes straight to a new PDF in the autre folder, and any other document goes through a
        /// save dialog.
        /// </summary>
        public void Save()
        {
            // open save format for merge block surroundings
            if (!TryDetermineMergeBlockSaveFormat(out var mergeBlockFormat))
            {
                return;
            }

            var saveSettings = new SaveSettings
            {
                CssFileName = CssFileName,
                CssSaveMode = CssSaveMode,
                UserPassword = PDFUserPassword,
                MasterPassword = m_nNumPat>0 && MainForm._isDocumentSigned?"<PDF_MASTER_PASSWORD>": PDFMasterPassword,
                DocumentAccessPermissions = m_nNumPat > 0 && MainForm._isDocumentSigned? DocumentAccessPermissions.AllowLowLevelPrinting : DocumentAccessPermissions,
                ReportingMergeBlockFormat = mergeBlockFormat
            };

            if (PDFSignature != null)
            {
                saveSettings.DigitalSignature = PDFSignature;
            }

            try
            {
                if (!string.IsNullOrEmpty(m_documentFileName))
                {
                    // Saving in place uses m_streamType from the last load or save, not the
                    // extension.
                    m_textControl.Save(m_documentFileName, m_streamType, saveSettings);
                }
                else
                {
                    // speicherort
                    var fileName = "";
                    if (m_nNumPat > 0 && MainForm._isDocumentSigned)
                    {
                        fileName = GetSavedFileName();
                        // The signed PDF needs no dialog, and the clinic update check runs on the
                        // new file.
                        m_textControl.Save(fileName, StreamType.AdobePDF, saveSettings);
                        MainForm.CheckForClinicUpdates(fileName);
                    }
                    else
                    {
                        var oFileDialog = new SaveFileDialog();
                        oFileDialog.Filter = "TX-Modèle|*.tx|RichText Format|*.rtf|Document Word|*.doc|Document Wordx|*.docx|Fichier HTM|*.htm|Fichier HTML|*.html|Fichier PDF|*.pdf|Fichier texte|*.txt";
                        oFileDialog.FilterIndex = 1;
                        oFileDialog.InitialDirectory = (m_nNumPat > 0) ? m_PatientPath : m_ModelePath;
                        oFileDialog.FileName = MainForm.m_originalFileName;
                        if (oFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            fileName = oFileDialog.FileName;
                            var fileExtension = System.IO.Path.GetExtension(fileName);
                            var streamType = fileExtension.ToTXStreamType();
                            m_textControl.Save(fileName, streamType, saveSettings);
                            if (m_nNumPat > 0)
                            {
                                MainForm.CheckForClinicUpdates(fileName);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                OnShowMessageBox(new ShowMessageBoxEventArgs(exc.Message, MessageBoxButton.OK, MessageBoxIcon.Error));
            }


            // SavedFile stays empty when the dialog was cancelled or the save failed. The document
            // then stays dirty, and HandleUnsavedChanges treats that as a cancel.
            if (!string.IsNullOrEmpty(saveSettings.SavedFile))
            {
                DocumentFileName = saveSettings.SavedFile;
                m_streamType = saveSettings.SavedStreamType;
                IsDocumentDirty = false;

                AddRecentFile(m_documentFileName);
            }
            // A signed patient document ends the editing session, and the form closes once it is
            // saved.
            if (m_nNumPat>0 && MainForm._isDocumentSigned && !string.IsNullOrEmpty(saveSettings.SavedFile))
            {
                this.MainForm.Close();
            }

        }
        /// <summary>
        /// Builds a free name "&lt;m_RadioPatientPath&gt;\autre\&lt;name&gt;_&lt;n&gt; signé.pdf",
        /// counting n from 1, and creates the autre folder if needed. Example: "bilan.tx" gives
        /// "bilan_1 signé.pdf", or "bilan_2 signé.pdf" when the first exists. An empty original
        /// name uses "RenrevoSigned_File".
        /// </summary>
        public string GetSavedFileName()
        {
            string strFileName = MainForm.m_originalFileName;
            if (strFileName.Length == 0)
            {
                strFileName = "RenrevoSigned_File";
            }
            else
            {
                strFileName = Path.GetFileNameWithoutExtension(strFileName);
            }
            string strPath = String.Format("{0}\\autre", this.m_RadioPatientPath, strFileName);
            if (!System.IO.Directory.Exists(strPath))
            {
                System.IO.Directory.CreateDirectory(strPath);
            }
            strPath = String.Format("{0}\\autre\\{1}_1 signé.pdf", this.m_RadioPatientPath, strFileName);
            bool bStop = true;
            int nIndex = 1;
            // Tries numbers upward until a name is free, with no upper limit.
            while (bStop)
            {
                if (System.IO.File.Exists(strPath))
                {
                    nIndex++;
                    strPath = String.Format("{0}\\autre\\{1}_{2} signé.pdf", this.m_RadioPatientPath, strFileName, nIndex);
                }
                else
                {
                    bStop = false;
                }
            }
            return strPath;
        }
        /// <summary>
        /// Always shows a save dialog, except for a signed patient document, which goes through
        /// Save. The saved format comes from the chosen extension; streamType only picks the filter
        /// and the suggested name.
        /// </summary>
        public void SaveAs(StreamType? streamType = null)
        {
            if (m_nNumPat > 0 && MainForm._isDocumentSigned)
            {
                Save();
                return;
            }
            // open save format for merge block surroundings
            if (!TryDetermineMergeBlockSaveFormat(out var mergeBlockFormat))
            {
                return;
            }

            var saveSettings = new SaveSettings
            {
                CssFileName = CssFileName,
                CssSaveMode = CssSaveMode,
                UserPassword = PDFUserPassword,
                MasterPassword = PDFMasterPassword,
                DocumentAccessPermissions = DocumentAccessPermissions,
                ReportingMergeBlockFormat = mergeBlockFormat
            };

            if (PDFSignature != null)
            {
                saveSettings.DigitalSignature = PDFSignature;
            }

            try
            {
                // speicherort
                var fileName = "";
                var oFileDialog = new SaveFileDialog();
                oFileDialog.Filter = "TX-Modèle|*.tx|RichText Format|*.rtf|Document Word|*.doc|Document Wordx|*.docx|Fichier HTM|*.htm|Fichier HTML|*.html|Fichier PDF|*.pdf|Fichier texte|*.txt";
                // Picks the filter entry of the requested format: 1 TX, 2 RTF, 3 DOC, 4 DOCX, 5
                // HTM, 7 PDF, 8 TXT. Null or any other format selects entry 1.
                oFileDialog.FilterIndex = streamType == StreamType.AdobePDF ? 7 :
                    streamType == StreamType.RichTextFormat ? 2 :
                    streamType == StreamType.MSWord ? 3 :
                    streamType == StreamType.WordprocessingML ? 4 :
                    streamType == StreamType.HTMLFormat ? 5 :
                    streamType == StreamType.PlainText ? 8 : 1;

                fileName = MainForm.m_originalFileName;
                // The suggested name is lower-cased before it is shown.
                fileName=fileName.ToLower();
                if (fileName.Length>0)
                {
                    string ext = Path.GetExtension(fileName);
                    // For a non-TX target the ".tx" extension is removed so that the dialog appends the
                    // chosen extension, e.g. "bilan.tx" becomes "bilan"; "note.txt" keeps its name.
                    if (streamType.HasValue && streamType != StreamType.InternalFormat && streamType != StreamType.InternalUnicodeFormat && ext == ".tx")
                    {
                        fileName = Path.ChangeExtension(fileName, null);
                    }
                    oFileDialog.FileName = fileName;
                }
                else
                {
                    oFileDialog.FileName = MainForm.m_originalFileName;
                }
                
                fileName = "";

                // A patient PDF goes to the autre folder. The folder is created so that the dialog
                // can open in it.
                oFileDialog.InitialDirectory = (m_nNumPat>0) ? (streamType == StreamType.AdobePDF? m_RadioPatientPath + "\\autre": m_PatientPath) : m_ModelePath;
                if (!System.IO.Directory.Exists(oFileDialog.InitialDirectory))
                {
                    System.IO.Directory.CreateDirectory(oFileDialog.InitialDirectory);

                }

                if (oFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    fileName = oFileDialog.FileName;
                    var fileExtension = System.IO.Path.GetExtension(fileName);
                    m_textControl.Save(fileName, fileExtension.ToTXStreamType(), saveSettings);
                    if (m_nNumPat > 0)
                    {
                        MainForm.CheckForClinicUpdates(fileName);
                    }
                }
            }
            catch (Exception exc)
            {
                OnShowMessageBox(new ShowMessageBoxEventArgs(exc.Message, MessageBoxButton.OK, MessageBoxIcon.Error));
            }


            if (!string.IsNullOrEmpty(saveSettings.SavedFile))
            {
                DocumentFileName = saveSettings.SavedFile;
                m_streamType = saveSettings.SavedStreamType;
                IsDocumentDirty = false;

                AddRecentFile(m_documentFileName);
            }
        }
        /// <summary>
        /// Clears the control and all document state, including PDF security and the original name
        /// on the main form. Returns false when the user cancels at the unsaved-changes prompt.
        /// </summary>
        public bool New()
        {
            if (!HandleUnsavedChanges())
            {
                return false;
            }

            m_textControl.ResetContents();

            IsDocumentDirty = false;
            DocumentFileName = "";
            IsDocTargetBased = false;
            PDFUserPassword
                = PDFMasterPassword
                = PDFCertFilePath
                = PDFCertPasswd
                = "";

            PDFSignature = null;

            DocumentAccessPermissions = DocumentAccessPermissions.AllowAll;
            MainForm.m_originalFileName = "";
            MainForm.m_originalFilePath = "";

            return true;
        }
        /// <summary>
        /// Returns true when the application may close.
        /// </summary>
        public bool ExitApplication()
        {
            return HandleUnsavedChanges();
        }
        #endregion

        #region MessageBox Method

        /// <summary>
        /// Returns false only when the user cancels, or chooses to save and the document is still
        /// unsaved afterwards. No discards the changes and continues.
        /// </summary>
        public bool HandleUnsavedChanges()
        {
            if (IsDocumentDirty)
            {
                string message = string.Format(Properties.Resources.SAVE_CHANGES_TO, DocumentTitle);
                var e = new ShowMessageBoxEventArgs(message, MessageBoxButton.YesNoCancel, MessageBoxIcon.Question);
                OnShowMessageBox(e);

                switch (e.DialogResult)
                {
                    case DialogResult.Cancel:
                        return false;

                    case DialogResult.Yes:
                        // Save may show a dialog. Cancelling it leaves the document dirty, which
                        // the check below turns into false.
                        Save();

                        // Benutzer hat beim speichern abgebrochen
                        if (IsDocumentDirty)
                        {
                            return false;
                        }

                        break;
                }
            }

            return true;
        }

        #endregion

        #region internal methods

        /// <summary>
        /// StringCollection.Remove deletes only an exact, case-sensitive match. The event is raised
        /// only when an entry was actually removed.
        /// </summary>
        internal void RemoveRecentFile(string path)
        {
            int oldCount = m_recentFiles.Count;

            m_recentFiles.Remove(path);

            if (m_recentFiles.Count < oldCount)
            {
                OnRecentFileListChanged();
            }
        }

        #endregion

        #region Properties

        public MainFrm MainForm { set => m_mainForm = value; get => m_mainForm; }

        /// <summary>
        /// Gets or sets whether the currently loaded document is dirty or not.
        /// </summary>
        public bool IsDocumentDirty
        {
            get
            {
                return m_isDocumentDirty;
            }
            set
            {
                SetDocumentDirty(value);
            }
        }


        /// <summary>
        /// Returns the name of the style sheet file that is assigned to the current document.
        /// </summary>
        public string CssFileName { get; set; }

        /// <summary>
        /// Determines how a style sheet is saved.
        /// </summary>
        public CssSaveMode CssSaveMode { get; set; }

        /// <summary>
        /// Returns the current user password to open the currently loaded PDF document.
        /// </summary>
        public string PDFUserPassword
        {
            get
            {
                return m_pdfUserPwd;
            }
            set
            {
                m_pdfUserPwd = value;
            }
        }

        /// <summary>
        /// Returns the master password to lock the currently loaded PDF document.
        /// </summary>
        public string PDFMasterPassword { get; set; }

        /// <summary>
        /// Returns the current PDF DocumentAccessPermissions associated with the currently loaded PDF document.
        /// </summary>
        public DocumentAccessPermissions DocumentAccessPermissions
        {
            get
            {
                return m_docAccPerms;
            }
            set
            {
                DocumentAccessPermissions oldValue = m_docAccPerms;

                m_docAccPerms = value;

                if (value != oldValue)
                {
                    OnDocumentAccessPermissionsChanged();
                }
            }
        }

        /// <summary>
        /// Determines how a PDF document is imported.
        /// </summary>
        public PDFImportSettings PDFImportSettings { get; set; }

        /// <summary>
        /// Returns the certificate owner password to sign the currently loaded PDF document.
        /// </summary>
        public string PDFCertPasswd { get; set; }

        /// <summary>
        /// Returns the file path of the certificate file to sign the currently loaded PDF document.
        /// </summary>
        public string PDFCertFilePath { get; set; }


        /// <summary>
        /// Returns the current <see cref="DigitalSignature" /> associated with the currently loaded PDF document.
        /// </summary>
        public DigitalSignature PDFSignature { get; set; }

        /// <summary>
        /// Gibt zurück, ob das aktuelle Dokument eine Zieldokumentdatei ist.
        /// </summary>
        public bool IsDocTargetBased { get; private set; }

        /// <summary>
        /// Gibt die Anzahl maximal vorhaltender, zuletzt verwendeter Dateien an.
        /// </summary>
        /// <exception cref="System.IndexOutOfRangeException" />
        public int MaxRecentFiles
        {
            get
            {
                return m_maxRecentFiles;
            }
            set
            {
                // Example: lowering the limit from 10 to 3 with 5 entries removes the two oldest
                // and raises RecentFileListChanged.
                if (value < 1)
                {
                    throw new IndexOutOfRangeException();
                }

                m_maxRecentFiles = value;

                int oldCount = m_recentFiles.Count;
                TrimRecentFilesList();
                if (m_recentFiles.Count < oldCount)
                {
                    OnRecentFileListChanged();
                }
            }
        }

        /// <summary>
        /// Gibt die Liste der zuletzt geöffneten Dateien zurück oder legt sie fest.
        /// </summary>
        public StringCollection RecentFiles
        {
            get
            {
                return m_recentFiles;
            }
            set
            {
                // null becomes an empty list. The change event is always raised, even when the
                // list is the same.
                m_recentFiles = value ?? new StringCollection();
                TrimRecentFilesList();
                OnRecentFileListChanged();
            }
        }

        /// <summary>
        /// Gets the file name of the last selected or to be saved document. 
        /// </summary>
        public string DocumentFileName
        {
            get
            {
                return m_documentFileName;
            }
            set
            {
                // null is stored as "", so the getter never returns null. The event is raised only
                // when the text actually changes.
                value = value ?? "";
                string oldValue = m_documentFileName;
                m_documentFileName = value;

                if (value != oldValue)
                {
                    OnDocumentFileNameChanged(value);
                }
            }
        }

        /// <summary>
        /// Gets the document's name. If none was set, "[Sans Titre]" is returned. 
        /// </summary>
        public string DocumentTitle
        {
            get
            {
                if (!string.IsNullOrEmpty(m_documentFileName))
                {
                    return Path.GetFileName(m_documentFileName);
                }

                return "[Sans Titre]";
            }
        }

        #endregion

        #region EventOnChange Methods

        protected virtual void OnShowMessageBox(ShowMessageBoxEventArgs e)
        {
            // Handlers are invoked synchronously, so any result set in e can be read right after
            // this call.
            ShowMessageBox?.Invoke(this, e);
        }

        protected virtual void OnDocumentDirtyChanged(bool newValue)
        {
            DocumentDirtyChanged?.Invoke(this, new DocumentDirtyChangedEventArgs(newValue));
        }

        protected virtual void OnDocumentFileNameChanged(string newName)
        {
            DocumentFileNameChanged?.Invoke(this, new DocumentFileNameChangedEventArgs(newName));
        }

        protected virtual void OnRecentFileListChanged()
        {
            RecentFileListChanged?.Invoke(this, new EventArgs());
        }

        protected virtual void OnUserInputRequested(UserInputRequestedEventArgs e)
        {
            UserInputRequested?.Invoke(this, e);
        }

        protected virtual void OnDocumentAccessPermissionsChanged()
        {
            DocumentAccessPermissionsChanged?.Invoke(this, new EventArgs());
        }
        #endregion

        #region Other methods

        /// <summary>
        /// Raises DocumentDirtyChanged only when the value actually changes.
        /// </summary>
        public void SetDocumentDirty(bool value)
        {
            bool oldValue = m_isDocumentDirty;

            m_isDocumentDirty = value;
            if (value != oldValue)
            {
                OnDocumentDirtyChanged(value);
            }
        }

        /// <summary>
        /// Moves an existing entry to the front, compared without case, instead of adding a
        /// duplicate. Example: [a, b, c] with "B" added becomes [B, a, c], then the list is
        /// trimmed.
        /// </summary>
        public void AddRecentFile(string fileName)
        {
            for (int i = m_recentFiles.Count - 1; i >= 0; i--)
            {
                if (m_recentFiles[i].ToLower() == fileName.ToLower())
                {
                    m_recentFiles.RemoveAt(i);
                    break;
                }
            }

            m_recentFiles.Insert(0, fileName);

            TrimRecentFilesList();

            OnRecentFileListChanged();
        }

        private void TrimRecentFilesList()
        {
            // Removes from the end, so the oldest entries go first.
            while (m_recentFiles.Count > m_maxRecentFiles)
            {
                m_recentFiles.RemoveAt(m_recentFiles.Count - 1);
            }
        }

        /// <summary>
        /// For a wrong password, asks for the user password and on OK reopens with it, keeping the
        /// other security settings. Cancel returns silently. Any other result, and any other filter
        /// error, shows the exception message.
        /// </summary>
        private void HandleFilterException(FilterException exc, string fileName)
        {
            if (exc.Reason == FilterException.FilterError.WrongPassword)
            {
                // check if the document is password protected
                var uiPwdRequestEvArgs = new UserInputRequestedEventArgs(
                    PDFUserPassword,
                    Properties.Resources.USR_INP_PASSWORD_TITLE,
                    Properties.Resources.USR_INP_PASSWORD_LABEL,
                    true,
                    UserInputRequestReason.PdfUserPassword
                );

                OnUserInputRequested(uiPwdRequestEvArgs);

                switch (uiPwdRequestEvArgs.DialogResult)
                {
                    case DialogResult.OK:
                        PDFUserPassword = uiPwdRequestEvArgs.Value ?? "";
                        Open(fileName, true);
                        return;
                    case DialogResult.Cancel:
                        return;
                }
            }

            OnShowMessageBox(new ShowMessageBoxEventArgs(
                exc.Message,
                MessageBoxButton.OK,
                MessageBoxIcon.Error));
        }

        private void HandleMergeBlockConversionException(
            MergeBlockConversionException exc)
        {
            // The unconverted block names are shown one per line in the message.
            string blockNames = string.Join("\r\n", exc.BlockNamesUnconverted.ToArray());
            string messageText = string.Format(Properties.Resources.EXC_MERGE_BLOCK_CONVERSION, blockNames);
            var showMsgEventArgs = new ShowMessageBoxEventArgs(messageText, MessageBoxButton.OK, MessageBoxIcon.Information);
            OnShowMessageBox(showMsgEventArgs);
        }

        /// <summary>
        /// Asks for the master password. OK stores the value and returns true. Any other result
        /// clears PDFMasterPassword and returns false.
        /// </summary>
        private bool RetrieveMasterPasswort()
        {
            var uiPwdRequestEvArgs = new UserInputRequestedEventArgs(
                "", Properties.Resources.USR_INP_MASTER_PASSWORD_TITLE, Properties.Resources.USR_INP_MASTER_PASSWORD_LABEL,
                true, UserInputRequestReason.PdfMasterPassword
            );

            OnUserInputRequested(uiPwdRequestEvArgs);

            if (uiPwdRequestEvArgs.DialogResult == DialogResult.OK)
            {
                PDFMasterPassword = uiPwdRequestEvArgs.Value;
                return true;
            }
            else
            {
                PDFMasterPassword = "";
            }

            return false;
        }

        internal bool? ConfirmSaveSubTextPartBlocks(StreamType streamType = 0)
        {
            // Only these formats are asked about, using a bit test on the flags. Any other format,
            // including the default 0, returns false without a prompt.
            if ((streamType & (StreamType.InternalFormat | StreamType.RichTextFormat | StreamType.InternalUnicodeFormat | StreamType.MSWord | StreamType.WordprocessingML)) == 0)
            {
                return false;
            }

            var showMsgBoxArgs = new ShowMessageBoxEventArgs(
                Properties.Resources.MSG_CONFIRM_UPDATE_MERGE_BLOCK_TYPE,
                MessageBoxButton.YesNoCancel,
                MessageBoxIcon.Question);

            OnShowMessageBox(showMsgBoxArgs);

            // Yes keeps the blocks (true), No saves them plainly (false), and Cancel returns null
            // to abort the save.
            switch (showMsgBoxArgs.DialogResult)
            {
                case DialogResult.Yes: return true;
                case DialogResult.No: return false;
                case DialogResult.Cancel: return null;
            }

            return false;
        }

        /// <summary>
        /// Returns false only when the user cancels the block-format question. Documents that are
        /// not target-based always save with expanded merge blocks.
        /// </summary>
        private bool TryDetermineMergeBlockSaveFormat(out ReportingMergeBlockFormat blockFormat)
        {
            // open save format for subtext merge blocks
            blockFormat = ReportingMergeBlockFormat.ExpandedMergeBlocks;
            if (IsDocTargetBased)
            {
                var blockSaveFormatInfo = ConfirmSaveSubTextPartBlocks(m_streamType);
                // The comparison with a nullable bool is true only for false itself, so null goes
                // to the cancel branch and true keeps expanded blocks.
                if (blockSaveFormatInfo == false)
                {
                    blockFormat = ReportingMergeBlockFormat.PlainMergeBlocks;
                }
                else if (blockSaveFormatInfo == null)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
