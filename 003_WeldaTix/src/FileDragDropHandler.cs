using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WeldaTix
{
    /// <summary>
    /// Decides what a file dragged over the text can be: one document to open, or one image to
    /// insert. Anything else cannot be dropped.
    /// </summary>
    public class FileDragDropHandler
    {
        public enum DraggedFileType
        {
            Document,
            Image
        }

        private static readonly string[] DocumentExtensions = { ".tx", ".rtf", ".doc", ".docx", ".htm", ".html", ".pdf", ".txt" };
        private static readonly string[] ImageExtensions = { ".bmp", ".jpg", ".jpeg", ".png", ".gif", ".tif", ".tiff" };

        public bool CanDrop { get; private set; }
        public DraggedFileType FileType { get; private set; }
        public string FileName { get; private set; } = "";

        public void Reset()
        {
            CanDrop = false;
            FileName = "";
        }

        public void CheckDraggedFiles(string[] files)
        {
            if (files == null || files.Length != 1)
                return;

            string extension = Path.GetExtension(files[0]).ToLower();
            if (DocumentExtensions.Contains(extension))
                FileType = DraggedFileType.Document;
            else if (ImageExtensions.Contains(extension))
                FileType = DraggedFileType.Image;
            else
                return;

            FileName = files[0];
            CanDrop = true;
        }

        public DragDropEffects GetDragDropEffect(DragDropEffects allowedEffects)
        {
            return (allowedEffects & DragDropEffects.Copy) != 0 ? DragDropEffects.Copy : DragDropEffects.None;
        }
    }
}
