// Stand-in for TX Text Control (not served): the document model. A word processor is not rebuilt:
// a document is text with named ranges in it (text fields, hypertext links, application fields,
// merge blocks), images, text frames and headers or footers holding frames and images. Positions
// are 1-based, as in TX Text Control; the selection is 0-based.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace TXTextControl
{
    /// <summary>
    /// A text with the ranges placed in it; replacing text moves the ranges after it and stretches
    /// the ranges around it.
    /// </summary>
    public class TextPart
    {
        internal readonly StringBuilder Text = new StringBuilder();
        internal readonly List<TextRange> Ranges = new List<TextRange>();
        internal event Action Changed;

        internal void Replace(int index, int length, string value, TextRange owner = null)
        {
            index = Math.Max(0, Math.Min(index, Text.Length));
            length = Math.Max(0, Math.Min(length, Text.Length - index));
            Text.Remove(index, length).Insert(index, value);
            int delta = value.Length - length;
            foreach (TextRange range in Ranges.Where(r => r != owner))
            {
                int start = range.Start - 1, end = start + range.Length;
                if (index + length <= start && !(length == 0 && index == start && range.Length == 0))
                    range.Start += delta;
                else if (index >= start && index + length <= end && index < end)
                    range.Length += delta;
                else if (index < end)
                {
                    int newStart = Math.Min(start, index);
                    range.Length = Math.Max(0, Math.Max(end + delta, index + value.Length) - newStart);
                    range.Start = newStart + 1;
                }
            }
            if (owner != null) owner.Length = value.Length;
            Changed?.Invoke();
        }

        internal T Add<T>(T range, int index, string text) where T : TextRange
        {
            range.Part = this;
            range.Start = index + 1;
            range.Length = 0;
            Ranges.Add(range);
            Replace(index, 0, text, range);
            return range;
        }

        internal T At<T>(int index) where T : TextRange =>
            Ranges.OfType<T>().FirstOrDefault(r => index >= r.Start - 1 && index < r.Start - 1 + r.Length);
    }

    /// <summary>
    /// A named stretch of a TextPart.
    /// </summary>
    public abstract class TextRange
    {
        internal TextPart Part;
        public int Start { get; internal set; }
        public int Length { get; internal set; }

        public string Text
        {
            get => Part == null ? pendingText : Part.Text.ToString(Start - 1, Length);
            set
            {
                if (Part == null) pendingText = value ?? "";
                else Part.Replace(Start - 1, Length, value ?? "", this);
            }
        }
        internal string pendingText = "";
    }

    public class TextField : TextRange
    {
        public string Name { get; set; } = "";
        public bool ShowActivated { get; set; }
        public bool DoubledInputPosition { get; set; }
        public bool Editable { get; set; } = true;
        public bool IsSpellCheckingEnabled { get; set; } = true;
        internal TextControl Owner;

        public void ScrollTo() => Owner?.Select(Start - 1, 0);
    }

    public class HypertextLink : TextRange
    {
        public HypertextLink(string text, string target)
        {
            Text = text;
            Target = target;
        }

        public string Target { get; set; }
        public bool DoubledInputPosition { get; set; }
    }

    /// <summary>
    /// A Word field (MERGEFIELD, DATE, IF...), its name or expression in Parameters.
    /// </summary>
    public class ApplicationField : TextRange
    {
        public ApplicationField(string typeName, string text, string[] parameters)
        {
            TypeName = typeName;
            Text = text;
            Parameters = parameters;
        }

        public string TypeName { get; }
        public string[] Parameters { get; set; }
    }

    /// <summary>
    /// A named part of the text, such as a merge block "txmb_table".
    /// </summary>
    public class SubTextPart : TextRange
    {
        public SubTextPart(string name) { Name = name; }

        public string Name { get; set; }
    }

    /// <summary>
    /// A collection of the ranges of one type in a TextPart, added at the input position.
    /// </summary>
    public class RangeCollection<T> : IEnumerable where T : TextRange
    {
        internal readonly TextPart Part;
        private readonly TextControl owner;

        internal RangeCollection(TextPart part, TextControl owner)
        {
            Part = part;
            this.owner = owner;
        }

        private int Position() => owner == null ? Part.Text.Length : owner.SelectionStart;

        public int Count => Part.Ranges.OfType<T>().Count();
        public bool CanAdd => Part.At<TextRange>(Position()) == null || Part.At<TextRange>(Position()).Start - 1 == Position();
        public IEnumerator GetEnumerator() => Part.Ranges.OfType<T>().ToList().GetEnumerator();
        public T GetItem() => Part.At<T>(Position());
        public void Remove(T item) => Part.Ranges.Remove(item);

        public bool Add(T item)
        {
            if (!CanAdd) return false;
            if (owner == null)
                Part.Add(item, Position(), item.pendingText);
            else
                owner.Edit(() => owner.Select(Part.Add(item, Position(), item.pendingText).Start - 1 + item.Length, 0));
            return true;
        }
    }

    public class TextFieldCollection : RangeCollection<TextField>
    {
        internal TextFieldCollection(TextPart part, TextControl owner) : base(part, owner) { }
    }

    public class HypertextLinkCollection : RangeCollection<HypertextLink>
    {
        internal HypertextLinkCollection(TextPart part, TextControl owner) : base(part, owner) { }
    }

    public class ApplicationFieldCollection : RangeCollection<ApplicationField>
    {
        internal ApplicationFieldCollection(TextPart part, TextControl owner) : base(part, owner) { }
    }

    public class SubTextPartCollection : RangeCollection<SubTextPart>
    {
        internal SubTextPartCollection(TextPart part, TextControl owner) : base(part, owner) { }

        /// <summary>
        /// Makes the selected text a named part.
        /// </summary>
        public void Add(SubTextPart part, int start, int length)
        {
            part.Part = Part;
            part.Start = start + 1;
            part.Length = length;
            Part.Ranges.Add(part);
        }
    }

    public enum HorizontalAlignment { Left, Center, Right }
    public enum ImageInsertionMode { AsCharacter, DisplaceText, MoveWithText }
    public enum ImageSaveMode { Auto, SaveAsData, SaveAsFileReference }

    /// <summary>
    /// An image, from a file or from a System.Drawing.Image; its size is in pixels. Like a text
    /// frame, it is a frame of the document.
    /// </summary>
    public class Image : FrameBase
    {
        private string fileName = "";

        public Image() { }

        public Image(System.Drawing.Image image)
        {
            Data = image;
            Size = image.Size;
        }

        internal System.Drawing.Image Data;
        public int ID { get; set; }
        public int HorizontalScaling { get; set; } = 100;
        public int VerticalScaling { get; set; } = 100;
        public int FilterIndex { get; set; }
        public Size Size { get; internal set; }
        public Point Location { get; set; }
        public ImageSaveMode SaveMode { get; set; }
        public int ExportMaxResolution { get; set; }
        public int ExportCompressionQuality { get; set; }
        public int ExportFilterIndex { get; set; }

        /// <summary>
        /// Setting a file that exists takes its size and its picture.
        /// </summary>
        public string FileName
        {
            get => fileName;
            set
            {
                fileName = value ?? "";
                if (fileName.Length > 0 && System.IO.File.Exists(System.IO.Path.GetFullPath(fileName)))
                {
                    // Read through a file stream, which maps the backslashes of a Windows path.
                    using (var stream = System.IO.File.OpenRead(fileName))
                    using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                    {
                        Size = image.Size;
                        Data = new System.Drawing.Bitmap(image);
                    }
                }
            }
        }
    }

    public class ImageCollection : IEnumerable
    {
        internal readonly List<Image> Items = new List<Image>();
        private readonly Action added;

        internal ImageCollection(Action added = null) { this.added = added; }

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
        public Image GetItem(int id) => Items.FirstOrDefault(i => i.ID == id);

        public bool Add(Image image, HorizontalAlignment alignment, int textPosition, ImageInsertionMode insertionMode)
        {
            Items.Add(image);
            added?.Invoke();
            return true;
        }
    }

    public abstract class FrameBase
    {
        public string Name { get; set; } = "";
    }

    /// <summary>
    /// A text frame: its own text and fields.
    /// </summary>
    public class TextFrame : FrameBase
    {
        internal readonly TextPart Content = new TextPart();

        public TextFrame()
        {
            TextFields = new TextFieldCollection(Content, null);
        }

        public TextFieldCollection TextFields { get; }
    }

    public class TextFrameCollection : IEnumerable
    {
        internal readonly List<TextFrame> Items = new List<TextFrame>();

        public int Count => Items.Count;
        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class FrameCollection : IEnumerable
    {
        private readonly TextControl owner;

        internal FrameCollection(TextControl owner) { this.owner = owner; }

        public IEnumerator GetEnumerator() => owner.TextFrames.GetEnumerator();

        /// <summary>
        /// The selected frame, or null.
        /// </summary>
        public FrameBase GetItem() => owner.SelectedFrame;
    }

    public enum HeaderFooterType { Header = 1, FirstPageHeader = 2, Footer = 4, FirstPageFooter = 8 }

    public class HeaderFooter
    {
        internal HeaderFooter(HeaderFooterType type) { Type = type; }

        public HeaderFooterType Type { get; }
        public TextFrameCollection TextFrames { get; } = new TextFrameCollection();
        public ImageCollection Images { get; } = new ImageCollection();
        public void Activate() { }
        public void Deactivate() { }
    }

    public class HeaderFooterCollection : IEnumerable
    {
        internal readonly List<HeaderFooter> Items = new List<HeaderFooter>();

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
        public HeaderFooter GetItem(HeaderFooterType type) => Items.FirstOrDefault(h => h.Type == type);

        public bool Add(HeaderFooterType type)
        {
            if (GetItem(type) == null) Items.Add(new HeaderFooter(type));
            return true;
        }
    }

    public class Section
    {
        public HeaderFooterCollection HeadersAndFooters { get; } = new HeaderFooterCollection();
    }

    public class SectionCollection : IEnumerable
    {
        internal readonly Section Current = new Section();

        public IEnumerator GetEnumerator() => new[] { Current }.GetEnumerator();
        public Section GetItem() => Current;
    }

    public class Table { }

    /// <summary>
    /// This stand-in has no tables.
    /// </summary>
    public class TableCollection : IEnumerable
    {
        public IEnumerator GetEnumerator() => Enumerable.Empty<Table>().GetEnumerator();
        public Table GetItem() => null;
    }

    public class LineCollection
    {
        private readonly TextPart body;

        internal LineCollection(TextPart body) { this.body = body; }

        public int Count => body.Text.ToString().Split('\n').Length;
    }

    public enum FontUnderlineStyle { None, Single, Double }

    /// <summary>
    /// The selection of the text and the character format given to it.
    /// </summary>
    public class Selection
    {
        private readonly TextControl owner;

        internal Selection(TextControl owner) { this.owner = owner; }

        public int Start
        {
            get => owner.SelectionStart;
            set => owner.Select(value, 0);
        }

        public int Length
        {
            get => owner.SelectionLength;
            set => owner.Select(owner.SelectionStart, value);
        }

        public string Text
        {
            get => owner.Body.Text.ToString(Start, Length);
            set
            {
                int start = Start;
                owner.Edit(() => owner.Body.Replace(start, Length, value ?? ""));
                owner.Select(start + (value ?? "").Length, 0);
            }
        }

        public Color ForeColor { get; set; } = Color.Black;
        public string FontName { get; set; } = "Arial";
        /// <summary>
        /// In twips (20 a point).
        /// </summary>
        public int FontSize { get; set; } = 240;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public FontUnderlineStyle Underline { get; set; }
    }

    public enum TextFieldPosition { InsideTextField, OutsideTextField, Behind }

    public class InputPosition
    {
        public InputPosition(int textPosition, TextFieldPosition textFieldPosition = TextFieldPosition.OutsideTextField)
        {
            TextPosition = textPosition;
        }

        public int TextPosition { get; }
        public int Page { get; internal set; } = 1;
    }
}
