using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeldaTix.FileHandling;

namespace WeldaTix
{
    /// <summary>
    /// Lets the user pick, among the thumbnails of the patient's images, those that go into the
    /// image placeholders of the document, then places them.
    /// </summary>
    public class ChooseImages : Form
    {
        private static readonly string[] Prefixes = { "dig", "img", "pan", "doc", "cep" };
        private readonly FileHandler m_fileHandler;
        private readonly TXTextControl.TextControl m_textControl;
        private readonly ListView m_listImages = new ListView { Name = "m_listImages", Dock = DockStyle.Fill, CheckBoxes = true, View = View.LargeIcon };

        public ChooseImages(FileHandler fileHandler, TXTextControl.TextControl textControl, string pathFormulaire)
        {
            m_fileHandler = fileHandler;
            m_textControl = textControl;
            Text = "Choix des images";
            ClientSize = new Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;

            Button btnOk = new Button { Name = "btnOk", Text = "Valider", DialogResult = System.Windows.Forms.DialogResult.OK, Dock = DockStyle.Right };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Annuler", DialogResult = System.Windows.Forms.DialogResult.Cancel, Dock = DockStyle.Right };
            btnOk.Click += BtnOk_Click;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);
            Controls.Add(m_listImages);
            Controls.Add(new Label { Text = fileHandler.m_label, Dock = DockStyle.Top, Height = 24 });
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            FillImages();
        }

        // The thumbnails are in the patient's Vignette folder.
        private void FillImages()
        {
            string folder = m_fileHandler.m_RadioPatientPath + "\\Vignette";
            if (!Directory.Exists(Path.GetFullPath(folder)))
                return;
            ImageList thumbnails = new ImageList { ImageSize = new Size(96, 96), ColorDepth = ColorDepth.Depth24Bit };
            m_listImages.LargeImageList = thumbnails;
            foreach (string file in Directory.GetFiles(Path.GetFullPath(folder)).OrderBy(f => f))
            {
                string name = Path.GetFileName(file);
                if (!Prefixes.Any(p => name.StartsWith(p, StringComparison.OrdinalIgnoreCase)))
                    continue;
                using (Image image = Image.FromFile(file))
                    thumbnails.Images.Add(name, new Bitmap(image, thumbnails.ImageSize));
                m_listImages.Items.Add(new ListViewItem(name, name) { Tag = folder + "\\" + name });
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            m_fileHandler.m_lstInsertImageNames.Clear();
            foreach (ListViewItem item in m_listImages.CheckedItems)
                m_fileHandler.m_lstInsertImageNames.Add((string)item.Tag);
            m_fileHandler.MergePatientImages(m_textControl);
        }
    }
}
