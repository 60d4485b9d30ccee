// Stand-in for TX Text Control (not served): the text control. It shows the body text in an
// editable text box (typing moves the fields and links like any other edit), the text frames and
// images in a list beside it (selecting one selects the frame), keeps undo and redo, loads and saves its own
// XML format for every stream type (plain text as text), and prints its text lines on a print
// document.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace TXTextControl
{
    public enum EditMode { Edit, ReadAndSelect, ReadOnly }
    public enum InsertionMode { Insert, Overtype }

    public class TextControl : Panel
    {
        private const int LinesPerPage = 50;
        private readonly TextBox editor = new TextBox { Multiline = true, AutoSize = false, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, AcceptsTab = true, AllowDrop = true };
        private readonly ListBox frameList = new ListBox { Dock = DockStyle.Right, Width = 160, Visible = false };
        private readonly Stack<byte[]> undo = new Stack<byte[]>(), redo = new Stack<byte[]>();
        private bool syncing;
        private EditMode editMode;
        internal readonly TextPart Body = new TextPart();
        internal FrameBase SelectedFrame;

        public TextControl()
        {
            TextFields = new TextFieldCollection(Body, this);
            HypertextLinks = new HypertextLinkCollection(Body, this);
            ApplicationFields = new ApplicationFieldCollection(Body, this);
            SubTextParts = new SubTextPartCollection(Body, this);
            Selection = new Selection(this);
            Lines = new LineCollection(Body);
            Frames = new FrameCollection(this);
            Images = new ImageCollection(ShowFrames);
            Controls.Add(editor);
            Controls.Add(frameList);
            Body.Changed += () => { ShowText(); OnChanged(EventArgs.Empty); };
            editor.TextChanged += Editor_TextChanged;
            editor.KeyDown += (s, e) => OnKeyDown(e);
            editor.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) OpenContextMenu(); else OnInputPositionChanged(EventArgs.Empty); };
            editor.KeyUp += (s, e) => OnInputPositionChanged(EventArgs.Empty);
            editor.MouseDoubleClick += Editor_MouseDoubleClick;
            editor.DragEnter += (s, e) => OnDragEnter(e);
            editor.DragOver += (s, e) => OnDragOver(e);
            editor.DragDrop += (s, e) => OnDragDrop(e);
            frameList.SelectedIndexChanged += FrameList_SelectedIndexChanged;
        }

        public event EventHandler InputPositionChanged;
        public event EventHandler Changed;
        public event EventHandler<TextContextMenuEventArgs> TextContextMenuOpening;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<FrameEventArgs> FrameSelected;
        public event EventHandler<FrameEventArgs> FrameDeselected;
        public event EventHandler<DataVisualization.DrawingEventArgs> DrawingActivated;
        public event EventHandler<DataVisualization.DrawingEventArgs> DrawingDeselected;
        public event EventHandler<DocumentLinkEventArgs> DocumentLinkClicked;
        public event EventHandler<HypertextLinkEventArgs> HypertextLinkClicked;

        public TextFieldCollection TextFields { get; }
        public HypertextLinkCollection HypertextLinks { get; }
        public ApplicationFieldCollection ApplicationFields { get; }
        public SubTextPartCollection SubTextParts { get; }
        public ImageCollection Images { get; private set; }
        public TextFrameCollection TextFrames { get; private set; } = new TextFrameCollection();
        public FrameCollection Frames { get; }
        public SectionCollection Sections { get; private set; } = new SectionCollection();
        public TableCollection Tables { get; } = new TableCollection();
        public DataVisualization.DrawingCollection Drawings { get; } = new DataVisualization.DrawingCollection();
        public Selection Selection { get; }
        public LineCollection Lines { get; }
        public StatusBar StatusBar { get; set; }
        public RulerBar RulerBar { get; set; }
        public InsertionMode InsertionMode { get; set; }
        public bool IsSpellCheckingEnabled { get; set; }
        public bool IsHyphenationEnabled { get; set; }
        public bool IsLanguageDetectionEnabled { get; set; }
        public object SpellChecker { get; set; }
        public bool CanUndo => undo.Count > 0;
        public bool CanRedo => redo.Count > 0;
        public int Pages => (Lines.Count - 1) / LinesPerPage + 1;

        public bool HideSelection
        {
            get => editor.HideSelection;
            set => editor.HideSelection = value;
        }

        public EditMode EditMode
        {
            get => editMode;
            set
            {
                editMode = value;
                editor.ReadOnly = value != EditMode.Edit;
            }
        }

        public InputPosition InputPosition
        {
            get => new InputPosition(SelectionStart) { Page = Body.Text.ToString(0, SelectionStart).Count(c => c == '\n') / LinesPerPage + 1 };
            set => Select(value.TextPosition, 0);
        }

        internal int SelectionStart => Math.Min(editor.SelectionStart, Body.Text.Length);
        internal int SelectionLength => Math.Min(editor.SelectionLength, Body.Text.Length - SelectionStart);

        internal void Select(int start, int length)
        {
            editor.SelectionStart = Math.Max(0, Math.Min(start, Body.Text.Length));
            editor.SelectionLength = Math.Max(0, Math.Min(length, Body.Text.Length - editor.SelectionStart));
            OnInputPositionChanged(EventArgs.Empty);
        }

        public void SelectAll() => Select(0, Body.Text.Length);

        /// <summary>
        /// Runs an edit of the document so that it can be undone.
        /// </summary>
        internal void Edit(Action edit)
        {
            PushUndo();
            redo.Clear();
            edit();
            OnPropertyChanged("CanRedo");
        }

        private void PushUndo()
        {
            Save(out byte[] data, BinaryStreamType.InternalUnicodeFormat);
            undo.Push(data);
            OnPropertyChanged("CanUndo");
        }

        public void Undo()
        {
            if (!CanUndo) return;
            Save(out byte[] data, BinaryStreamType.InternalUnicodeFormat);
            redo.Push(data);
            Read(undo.Pop());
            OnPropertyChanged("CanUndo");
            OnPropertyChanged("CanRedo");
        }

        public void Redo()
        {
            if (!CanRedo) return;
            PushUndo();
            Read(redo.Pop());
            OnPropertyChanged("CanRedo");
        }

        public void ResetContents()
        {
            Read(new XElement("Document"));
            ClearHistory();
        }

        // A document loaded or reset starts with no undo and no redo.
        private void ClearHistory()
        {
            undo.Clear();
            redo.Clear();
            OnPropertyChanged("CanUndo");
            OnPropertyChanged("CanRedo");
        }

        private void ShowText()
        {
            if (editor.Text == Body.Text.ToString()) return;
            syncing = true;
            int start = editor.SelectionStart;
            editor.Text = Body.Text.ToString();
            editor.SelectionStart = Math.Min(start, editor.Text.Length);
            syncing = false;
        }

        // A typed change is applied to the document as the replacement of what differs.
        private void Editor_TextChanged(object sender, EventArgs e)
        {
            if (syncing) return;
            string before = Body.Text.ToString(), after = editor.Text;
            int prefix = 0;
            while (prefix < before.Length && prefix < after.Length && before[prefix] == after[prefix]) prefix++;
            int suffix = 0;
            while (suffix < before.Length - prefix && suffix < after.Length - prefix && before[before.Length - 1 - suffix] == after[after.Length - 1 - suffix]) suffix++;
            int caret = editor.SelectionStart;
            Edit(() => Body.Replace(prefix, before.Length - prefix - suffix, after.Substring(prefix, after.Length - prefix - suffix)));
            editor.SelectionStart = caret;
        }

        private void Editor_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            HypertextLink link = Body.At<HypertextLink>(SelectionStart);
            if (link != null) HypertextLinkClicked?.Invoke(this, new HypertextLinkEventArgs(link));
        }

        private void OpenContextMenu()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add("Copier", null, (s, e) => editor.Copy());
            menu.Items.Add("Coller", null, (s, e) => editor.Paste());
            var args = new TextContextMenuEventArgs(menu,
                (SelectedFrame != null ? ContextMenuLocation.Frames : 0) | (ApplicationFields.GetItem() != null ? ContextMenuLocation.Fields : 0));
            TextContextMenuOpening?.Invoke(this, args);
            if (!args.Cancel) menu.Show(editor, editor.PointToClient(Cursor.Position));
        }

        private void FrameList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (syncing) return;
            if (SelectedFrame != null) FrameDeselected?.Invoke(this, new FrameEventArgs(SelectedFrame));
            SelectedFrame = frameList.SelectedIndex < 0 ? null : TextFrames.Items.Cast<FrameBase>().Concat(Images.Items).ElementAt(frameList.SelectedIndex);
            if (SelectedFrame != null) FrameSelected?.Invoke(this, new FrameEventArgs(SelectedFrame));
        }

        private void ShowFrames()
        {
            syncing = true;
            frameList.Items.Clear();
            foreach (TextFrame frame in TextFrames.Items) frameList.Items.Add($"[{frame.Name}] {frame.Content.Text}");
            foreach (Image image in Images.Items) frameList.Items.Add($"[{image.Name}] {image.FileName}");
            frameList.Visible = frameList.Items.Count > 0;
            SelectedFrame = null;
            syncing = false;
        }

        protected virtual void OnChanged(EventArgs e) => Changed?.Invoke(this, e);

        protected virtual void OnInputPositionChanged(EventArgs e)
        {
            StatusBar?.Show(this);
            InputPositionChanged?.Invoke(this, e);
        }

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            editor.Font = Font;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            editor.ForeColor = ForeColor;
        }

        /// <summary>
        /// Opens the search dialog, which selects the next occurrence of the text asked for.
        /// </summary>
        public void Find()
        {
            using (var dialog = new FindDialog())
            {
                dialog.FindNext += (s, e) =>
                {
                    int at = Body.Text.ToString().IndexOf(dialog.Search, SelectionStart + SelectionLength, StringComparison.CurrentCultureIgnoreCase);
                    if (at < 0) at = Body.Text.ToString().IndexOf(dialog.Search, StringComparison.CurrentCultureIgnoreCase);
                    if (at >= 0) Select(at, dialog.Search.Length);
                };
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// The tab settings dialog: the default tab stop distance, in twips.
        /// </summary>
        public void TabDialog()
        {
            using (var dialog = new TabDialogForm(tabDistance))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) tabDistance = dialog.Distance;
            }
        }

        private int tabDistance = 1134;

        #region Load and save

        public void Load(string path, StreamType streamType, LoadSettings settings = null)
        {
            settings = settings ?? new LoadSettings();
            string text = File.ReadAllText(path, Encoding.UTF8);
            if (streamType == StreamType.PlainText || streamType == StreamType.PlainAnsiText)
                Read(new XElement("Document", new XElement("Text", text)));
            else
                Read(Parse(text), settings);
            settings.LoadedFile = path;
            settings.LoadedStreamType = streamType;
            ClearHistory();
        }

        public void Load(byte[] data, BinaryStreamType streamType)
        {
            Read(data);
            ClearHistory();
        }

        public void Save(string path, StreamType streamType, SaveSettings settings = null)
        {
            settings = settings ?? new SaveSettings();
            if (streamType == StreamType.PlainText || streamType == StreamType.PlainAnsiText)
                File.WriteAllText(path, Body.Text.ToString());
            else
                File.WriteAllText(path, Write(this, settings).ToString(), Encoding.UTF8);
            settings.SavedFile = path;
            settings.SavedStreamType = streamType;
        }

        public void Save(out byte[] data, BinaryStreamType streamType) => data = Encoding.UTF8.GetBytes(Write(this).ToString());

        private void Read(byte[] data) => Read(Parse(Encoding.UTF8.GetString(data)), new LoadSettings());

        private void Read(XElement document) => Read(document, new LoadSettings());

        private static XElement Parse(string text)
        {
            try
            {
                return XElement.Parse(text);
            }
            catch (System.Xml.XmlException e)
            {
                throw new FilterException(FilterException.FilterError.InvalidFormat, e.Message);
            }
        }

        public override string Text
        {
            get => Body.Text.ToString();
            set
            {
                Body.Ranges.Clear();
                Body.Replace(0, Body.Text.Length, value ?? "");
            }
        }

        private void Read(XElement document, LoadSettings settings)
        {
            XElement security = document.Element("Security");
            if (security != null)
            {
                string user = (string)security.Attribute("UserPassword") ?? "", master = (string)security.Attribute("MasterPassword") ?? "";
                if (user.Length > 0 && settings.UserPassword != user && settings.MasterPassword != master)
                    throw new FilterException(FilterException.FilterError.WrongPassword, "Mot de passe incorrect.");
                settings.DocumentAccessPermissions = master.Length > 0 && settings.MasterPassword == master
                    ? DocumentAccessPermissions.AllowAll
                    : (DocumentAccessPermissions)Enum.Parse(typeof(DocumentAccessPermissions), (string)security.Attribute("Permissions"));
            }
            Images = new ImageCollection(ShowFrames);
            TextFrames = new TextFrameCollection();
            Sections = new SectionCollection();
            ReadPart(document, Body);
            foreach (XElement image in document.Elements("Image")) Images.Items.Add(ReadImage(image));
            foreach (XElement frame in document.Elements("TextFrame")) TextFrames.Items.Add(ReadFrame(frame));
            foreach (XElement header in document.Elements("HeaderFooter"))
            {
                var type = (HeaderFooterType)Enum.Parse(typeof(HeaderFooterType), (string)header.Attribute("Type"));
                Sections.Current.HeadersAndFooters.Add(type);
                HeaderFooter headerFooter = Sections.Current.HeadersAndFooters.GetItem(type);
                foreach (XElement frame in header.Elements("TextFrame")) headerFooter.TextFrames.Items.Add(ReadFrame(frame));
                foreach (XElement image in header.Elements("Image")) headerFooter.Images.Items.Add(ReadImage(image));
            }
            ShowFrames();
        }

        private void ReadPart(XElement element, TextPart part)
        {
            part.Ranges.Clear();
            part.Text.Clear().Append((string)element.Element("Text") ?? "");
            foreach (XElement range in element.Elements().Where(e => e.Name != "Text" && e.Attribute("Start") != null))
            {
                TextRange read;
                switch (range.Name.LocalName)
                {
                    case "TextField": read = new TextField { Name = (string)range.Attribute("Name"), Owner = this }; break;
                    case "HypertextLink": read = new HypertextLink("", (string)range.Attribute("Target")); break;
                    case "ApplicationField": read = new ApplicationField((string)range.Attribute("TypeName"), "", ((string)range.Attribute("Parameters")).Split('|')); break;
                    default: read = new SubTextPart((string)range.Attribute("Name")); break;
                }
                read.Part = part;
                read.Start = (int)range.Attribute("Start");
                read.Length = (int)range.Attribute("Length");
                part.Ranges.Add(read);
            }
            ShowText();
        }

        private TextFrame ReadFrame(XElement element)
        {
            var frame = new TextFrame { Name = (string)element.Attribute("Name") ?? "" };
            ReadPart(element, frame.Content);
            return frame;
        }

        private static Image ReadImage(XElement element)
        {
            string data = (string)element.Attribute("Data");
            var image = data == null ? new Image() : new Image(System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(data))));
            image.Name = (string)element.Attribute("Name") ?? "";
            image.ID = (int)element.Attribute("ID");
            image.FileName = (string)element.Attribute("FileName") ?? "";
            image.HorizontalScaling = (int)element.Attribute("HorizontalScaling");
            image.VerticalScaling = (int)element.Attribute("VerticalScaling");
            image.Location = new Point((int)element.Attribute("X"), (int)element.Attribute("Y"));
            if (image.Size.IsEmpty) image.Size = new Size((int?)element.Attribute("Width") ?? 0, (int?)element.Attribute("Height") ?? 0);
            return image;
        }

        private static XElement Write(TextControl control, SaveSettings settings = null)
        {
            var document = WritePart("Document", control.Body);
            // A saved file holds its images; the in-memory copies (undo, merge previews) refer to
            // the images' files, which the session keeps.
            bool embed = settings != null;
            if (settings != null && (settings.UserPassword.Length > 0 || settings.MasterPassword.Length > 0 || settings.DocumentAccessPermissions != DocumentAccessPermissions.AllowAll))
                document.Add(new XElement("Security", new XAttribute("UserPassword", settings.UserPassword), new XAttribute("MasterPassword", settings.MasterPassword),
                    new XAttribute("Permissions", settings.DocumentAccessPermissions)));
            document.Add(control.Images.Items.Select(i => WriteImage(i, embed)), control.TextFrames.Items.Select(WriteFrame),
                control.Sections.Current.HeadersAndFooters.Items.Select(h => new XElement("HeaderFooter", new XAttribute("Type", h.Type),
                    h.TextFrames.Items.Select(WriteFrame), h.Images.Items.Select(i => WriteImage(i, embed)))));
            return document;
        }

        private static XElement WritePart(string name, TextPart part) =>
            new XElement(name, new XElement("Text", part.Text.ToString()), part.Ranges.Select(r => new XElement(r.GetType().Name,
                new XAttribute("Start", r.Start), new XAttribute("Length", r.Length),
                r is TextField field ? new XAttribute("Name", field.Name) : null,
                r is SubTextPart sub ? new XAttribute("Name", sub.Name) : null,
                r is HypertextLink link ? new XAttribute("Target", link.Target) : null,
                r is ApplicationField app ? new[] { new XAttribute("TypeName", app.TypeName), new XAttribute("Parameters", string.Join("|", app.Parameters)) } : null)));

        private static XElement WriteFrame(TextFrame frame)
        {
            XElement element = WritePart("TextFrame", frame.Content);
            element.Add(new XAttribute("Name", frame.Name));
            return element;
        }

        private static XElement WriteImage(Image image, bool embed)
        {
            var element = new XElement("Image", new XAttribute("Name", image.Name), new XAttribute("ID", image.ID), new XAttribute("FileName", image.FileName),
                new XAttribute("HorizontalScaling", image.HorizontalScaling), new XAttribute("VerticalScaling", image.VerticalScaling),
                new XAttribute("X", image.Location.X), new XAttribute("Y", image.Location.Y),
                new XAttribute("Width", image.Size.Width), new XAttribute("Height", image.Size.Height));
            if (image.Data != null && (embed || image.FileName.Length == 0))
            {
                using (var stream = new MemoryStream())
                {
                    new Bitmap(image.Data).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    element.Add(new XAttribute("Data", Convert.ToBase64String(stream.ToArray())));
                }
            }
            return element;
        }

        #endregion

        #region Print

        /// <summary>
        /// Draws a page of the text (50 lines a page).
        /// </summary>
        public void Print(int page, PrintPageEventArgs e)
        {
            string[] lines = Body.Text.ToString().Split('\n').Skip((page - 1) * LinesPerPage).Take(LinesPerPage).ToArray();
            e.Graphics.DrawString(string.Join("\n", lines), Font, Brushes.Black, e.MarginBounds.Location);
        }

        /// <summary>
        /// Prints every page on the print document, through its own controller: to its printer.
        /// </summary>
        public void Print(PrintDocument printDocument)
        {
            int page = 0;
            printDocument.PrintPage += (s, e) =>
            {
                Print(++page, e);
                e.HasMorePages = page < Pages;
            };
            printDocument.Print();
        }

        public void Print(string documentName) => Print(new PrintDocument { DocumentName = documentName });

        public void PrintPreview(string documentName)
        {
            int page = 0;
            var document = new PrintDocument { DocumentName = documentName };
            document.PrintPage += (s, e) =>
            {
                Print(++page, e);
                e.HasMorePages = page < Pages;
            };
            document.BeginPrint += (s, e) => page = 0;
            using (var preview = new PrintPreviewDialog { Document = document, Text = documentName })
                preview.ShowDialog(this);
        }

        #endregion
    }

    internal class FindDialog : Form
    {
        private readonly TextBox search = new TextBox { Name = "search", Width = 200 };

        public FindDialog()
        {
            Text = "Rechercher";
            var next = new Button { Name = "next", Text = "Suivant", Left = 210 };
            next.Click += (s, e) => FindNext?.Invoke(this, EventArgs.Empty);
            Controls.Add(search);
            Controls.Add(next);
            AcceptButton = next;
            ClientSize = new Size(300, 30);
        }

        public event EventHandler FindNext;
        public string Search => search.Text;
    }

    internal class TabDialogForm : Form
    {
        private readonly NumericUpDown distance = new NumericUpDown { Name = "distance", Maximum = 20000, Width = 100 };

        public TabDialogForm(int value)
        {
            Text = "Tabulations";
            distance.Value = value;
            var ok = new Button { Name = "ok", Text = "OK", Left = 110, DialogResult = DialogResult.OK };
            Controls.Add(distance);
            Controls.Add(ok);
            AcceptButton = ok;
            ClientSize = new Size(200, 30);
        }

        public int Distance => (int)distance.Value;
    }

    /// <summary>
    /// Shows the line, page and column of the input position.
    /// </summary>
    public class StatusBar : StatusStrip
    {
        private readonly ToolStripStatusLabel label = new ToolStripStatusLabel();

        public StatusBar() { Items.Add(label); }

        public string LineText { get; set; } = "Line";
        public string PageText { get; set; } = "Page";
        public string ColumnText { get; set; } = "Column";
        public string SectionText { get; set; } = "Section";

        internal void Show(TextControl control)
        {
            string before = control.Text.Substring(0, control.SelectionStart);
            int line = before.Count(c => c == '\n');
            label.Text = $"{PageText} {control.InputPosition.Page}   {SectionText} 1   {LineText} {line + 1}   {ColumnText} {before.Length - before.LastIndexOf('\n')}";
        }
    }

    /// <summary>
    /// A ruler: a strip with a mark every centimetre.
    /// </summary>
    public class RulerBar : Control
    {
        public RulerBar() { Height = 20; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int x = 0; x < Width; x += 38) e.Graphics.DrawLine(Pens.Gray, x, Height - 6, x, Height);
        }
    }
}
