// Stand-in for TX Text Control (not served): stream types, load and save settings, exceptions and
// event arguments.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TXTextControl
{
    [Flags]
    public enum StreamType
    {
        Unknown = 0,
        RichTextFormat = 1,
        HTMLFormat = 2,
        InternalFormat = 4,
        PlainText = 8,
        PlainAnsiText = 16,
        MSWord = 32,
        AdobePDF = 64,
        XMLFormat = 128,
        InternalUnicodeFormat = 256,
        WordprocessingML = 512,
        AdobePDFA = 1024,
    }

    public enum BinaryStreamType { InternalUnicodeFormat, AdobePDF, MSWord, MSWordX }

    [Flags]
    public enum DocumentAccessPermissions
    {
        AllowLowLevelPrinting = 1,
        AllowHighLevelPrinting = 2,
        AllowExtractContents = 4,
        AllowChanges = 8,
        AllowAll = 15,
    }

    public enum ApplicationFieldFormat { None, MSWord, MSWordTXFormFields }
    public enum ReportingMergeBlockFormat { ExpandedMergeBlocks, PlainMergeBlocks }
    public enum PDFImportSettings { GenerateParagraphs, GenerateTextFrames, GeneratePlainText }
    public enum CssSaveMode { None, Inline, SeparateFile }

    /// <summary>
    /// A certificate to sign a saved PDF with.
    /// </summary>
    public class DigitalSignature
    {
        public DigitalSignature(string certificateFile, string password) { }
    }

    public class SaveSettings
    {
        public string SavedFile { get; internal set; } = "";
        public StreamType SavedStreamType { get; internal set; }
        public ImageSaveMode ImageSaveMode { get; set; }
        public string CssFileName { get; set; } = "";
        public CssSaveMode CssSaveMode { get; set; }
        public string UserPassword { get; set; } = "";
        public string MasterPassword { get; set; } = "";
        public DocumentAccessPermissions DocumentAccessPermissions { get; set; } = DocumentAccessPermissions.AllowAll;
        public ReportingMergeBlockFormat ReportingMergeBlockFormat { get; set; }
        public DigitalSignature DigitalSignature { get; set; }
    }

    public class LoadSettings
    {
        public ApplicationFieldFormat ApplicationFieldFormat { get; set; }
        public bool LoadSubTextParts { get; set; }
        public PDFImportSettings PDFImportSettings { get; set; }
        public string UserPassword { get; set; } = "";
        public string MasterPassword { get; set; } = "";
        public ReportingMergeBlockFormat ReportingMergeBlockFormat { get; set; }
        public DocumentAccessPermissions DocumentAccessPermissions { get; internal set; } = DocumentAccessPermissions.AllowAll;
        public string LoadedFile { get; internal set; } = "";
        public StreamType LoadedStreamType { get; internal set; }
        public int ConvertedMergeBlocks { get; internal set; }
        public string CssFileName { get; internal set; } = "";
    }

    public class FilterException : Exception
    {
        public enum FilterError { InvalidFormat, WrongPassword }

        public FilterException(FilterError reason, string message) : base(message) { Reason = reason; }

        public FilterError Reason { get; }
    }

    public class LicenseLevelException : Exception { }

    public class MergeBlockConversionException : Exception
    {
        public List<string> BlockNamesUnconverted { get; } = new List<string>();
    }

    [Flags]
    public enum ContextMenuLocation { TextBase = 1, Frames = 2, Fields = 4 }

    public class TextContextMenuEventArgs : EventArgs
    {
        internal TextContextMenuEventArgs(ContextMenuStrip menu, ContextMenuLocation location)
        {
            TextContextMenu = menu;
            ContextMenuLocation = location;
        }

        public ContextMenuStrip TextContextMenu { get; }
        public ContextMenuLocation ContextMenuLocation { get; }
        public bool Cancel { get; set; }
    }

    public class FrameEventArgs : EventArgs
    {
        internal FrameEventArgs(FrameBase frame) { Frame = frame; }

        public FrameBase Frame { get; }
    }

    public class DocumentLink
    {
        public object DocumentTarget { get; set; }
    }

    public class DocumentLinkEventArgs : EventArgs
    {
        public DocumentLink DocumentLink { get; } = new DocumentLink();
    }

    public class HypertextLinkEventArgs : EventArgs
    {
        internal HypertextLinkEventArgs(HypertextLink link) { HypertextLink = link; }

        public HypertextLink HypertextLink { get; }
    }
}

namespace TXTextControl.DataVisualization
{
    public class ChartFrame : FrameBase { }

    public class DrawingFrame : FrameBase { }

    public class DrawingEventArgs : EventArgs { }

    /// <summary>
    /// This stand-in has no drawings.
    /// </summary>
    public class DrawingCollection
    {
        public DrawingFrame GetActivatedItem() => null;
    }
}

namespace TXSpell
{
    /// <summary>
    /// The spell checker given to a text control: this stand-in checks nothing.
    /// </summary>
    public class TXSpellChecker : System.ComponentModel.Component { }
}
