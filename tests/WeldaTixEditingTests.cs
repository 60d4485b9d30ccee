using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeldaTix;
using Xunit;
using static Editor;
using Ribbon = TXTextControl.Windows.Forms.Ribbon;

// Images, links, dates, colours, tablet mode, keys, options, drag and drop, and the exit.
public class WeldaTixEditingTests
{

  static TXTextControl.Image Image(MainFrm form, string name) => Editor.Text(form).Images.Cast<TXTextControl.Image>().Single(i => i.Name == name);

  [Fact]
  public void ImageButtons_InsertSizedPlaceholders_OrAnotherImage()
  {
    Host.Reset();
    string radio = Picture(Host.C + "tmp/radio.png", 800, 400);
    using var dialogs = new Dialogs(open => Choose(open, radio));
    Editor.Run(new string[0], form =>
    {
      Click(form, "m_btnImagePlaceholders", "IMAGE_PANO");
      Click(form, "m_btnImagePlaceholders", "IMAGE_SIGNPATIENT");
      // 110 x 55 mm for a panoramic.
      Assert.Equal((1, 100, 70), (Image(form, "IMAGE_PANO1").ID, Image(form, "IMAGE_PANO1").HorizontalScaling, Image(form, "IMAGE_PANO1").VerticalScaling));
      Assert.Equal((2, 55, 55), (Image(form, "IMAGE_SIGNPATIENT2").ID, Image(form, "IMAGE_SIGNPATIENT2").HorizontalScaling, Image(form, "IMAGE_SIGNPATIENT2").VerticalScaling));
      Click(form, "m_btnOtherImage");
      TXTextControl.Image other = Editor.Text(form).Images.Cast<TXTextControl.Image>().Last();
      Assert.Equal((radio, 25, 25), (other.FileName, other.HorizontalScaling, other.VerticalScaling));
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void SignatureLink_InsertsALinkThatAsksTheSignatureLicence()
  {
    Host.Reset();
    Patient(42);
    // A practitioner whose licence has no signature option.
    File.WriteAllText(Host.C + "wingid/licence.dat", "[LICENCE_USER1]\nName=Martin Dupont\n83=0\n");
    using var dialogs = new Dialogs();
    Editor.Run(new string[0], form =>
    {
      var text = Editor.Text(form);
      Click(form, "m_btnSignatureLinks", "LINK_SIGNPATIENT");
      Assert.Equal("Signature du patient ou du responsable légal", text.Text);
      Assert.Equal("LINK_SIGNPATIENT", text.HypertextLinks.Cast<TXTextControl.HypertextLink>().Single().Target);
      text.Selection.Start = 3;
      Ui.Call(text, "Editor_MouseDoubleClick", text, null);
      Assert.Equal("Vous n'avez pas encore la licence pour utiliser le module de signature.\nVous pouvez contacter notre équipe support ou équipe commerciale.", dialogs.Last);
      Assert.False(form._isDocumentSigned);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
  }

  [Fact]
  public void CalendarButtons_InsertTodaysDateInThreeForms()
  {
    Host.Reset();
    Editor.Run(new string[0], form =>
    {
      foreach (string button in new[] { "m_btnCalendar1", "m_btnCalendar2", "m_btnCalendar3" })
      {
        Click(form, button);
        Editor.Text(form).Selection.Text = " ";
      }
      Assert.Equal($"{DateTime.Now:dd/MM/yyyy} {DateTime.Now:dd-MM-yyyy} {DateTime.Now:dd MMMM yyyy} ", Editor.Text(form).Text);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
  }

  [Fact]
  public void PreferredColour_IsDefinedInTheColourDialog_AndApplied_AndTheImageSizesAreKept()
  {
    Host.Reset();
    using var dialogs = new Dialogs(colour => colour.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick());
    Editor.Run(new string[0], form =>
    {
      var text = Editor.Text(form);
      Click(form, "m_btnImagePlaceholders", "IMAGE_PANO");
      Ui.Get<ColorDialog>(form, "colorDialog1").Color = Color.DarkGreen;
      Click(form, "m_btnDefinePrefTextClr");
      Assert.Equal(Color.DarkGreen, text.Selection.ForeColor);
      text.Selection.ForeColor = Color.Black;
      Click(form, "m_btnPreferedTextClr");
      Assert.Equal(Color.DarkGreen, text.Selection.ForeColor);
      var pano = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Host.C + "wingid/datas/imagetaginfo1.json"))["imageDimensionInfo"].Single(i => (string)i["name"] == "_PANO");
      Assert.Equal((Image(form, "IMAGE_PANO1").Size.Width, 100), ((int)pano["orgwidth"], (int)pano["horzscale"]));
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void Tablet_HidesTheRibbon_AndLocksTheText_UntilClickedAgain()
  {
    Host.Reset();
    Editor.Run(new string[0], form =>
    {
      var ribbon = Ui.Get<Ribbon.Ribbon>(form, "m_ribbon");
      var tablet = Ui.Get<Ribbon.RibbonButton>(form, "m_btnTablette");
      Click(form, "m_btnTablette");
      Assert.False(ribbon.Visible);
      Assert.Equal(TXTextControl.EditMode.ReadOnly, Editor.Text(form).EditMode);
      Assert.Equal("Déplacer la fenêtre vers l'écran principal", tablet.Text);
      Click(form, "m_btnTablette");
      Assert.True(ribbon.Visible);
      Assert.Equal(TXTextControl.EditMode.Edit, Editor.Text(form).EditMode);
      Assert.Equal("Déplacer la fenêtre vers la tablette", tablet.Text);
      form.Close();
    });
  }

  [Fact]
  public void UndoRedo_AndTheKeys_ThatLeaveOrRemoveAField_Find_SelectAll_Overtype_AndTabs()
  {
    Host.Reset();
    string path = Letter();
    var opened = new System.Collections.Generic.List<string>();
    using var dialogs = new Dialogs(dialog =>
    {
      opened.Add(dialog.Text);
      dialog.Close();
    });
    Editor.Run(new[] { path }, form =>
    {
      var text = Editor.Text(form);
      Assert.False(Ui.Get<Ribbon.RibbonButton>(form, "m_btnUndo").Enabled);
      text.Selection.Text = "Re";
      Assert.True(Ui.Get<Ribbon.RibbonButton>(form, "m_btnUndo").Enabled);
      Click(form, "m_btnUndo");
      Assert.Equal("Bonjour «Nom»", text.Text);
      Click(form, "m_btnRedo");
      Assert.Equal("ReBonjour «Nom»", text.Text);

      text.Selection.Start = 12;
      Key(form, Keys.Enter);
      Assert.Equal(15, text.Selection.Start);
      text.Selection.Start = 12;
      Key(form, Keys.Delete);
      Assert.Equal(0, text.TextFields.Count);
      Key(form, Keys.Insert);
      Assert.Equal(TXTextControl.InsertionMode.Overtype, text.InsertionMode);
      Key(form, Keys.Control | Keys.A);
      Assert.Equal(text.Text.Length, text.Selection.Length);
      Key(form, Keys.Control | Keys.F);
      Ui.Call(Ui.Get<Control>(form, "m_rulerBar"), "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 10, 5, 0));
      Assert.Equal(new[] { "Rechercher", "Tabulations" }, opened);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void Options_SetThePdfSecurity_AfterCheckingThePasswords()
  {
    Host.Reset();
    using var dialogs = new Dialogs(options =>
    {
      Control Option(string name) => options.Controls.Find(name, true).Single();
      ((CheckBox)Option("m_chkDocPassword")).Checked = true;
      Option("m_txtDocPassword").Text = "secret";
      ((CheckBox)Option("m_chkMasterPassword")).Checked = true;
      Option("m_txtMasterPassword").Text = "secret";
      ((Button)Option("btnOk")).PerformClick();
      Option("m_txtMasterPassword").Text = "maitre";
      ((ComboBox)Option("m_cmbPrinting")).SelectedIndex = 0;
      ((Button)Option("btnOk")).PerformClick();
    });
    Editor.Run(new string[0], form =>
    {
      Click(form, "m_btnAppMenu_Options");
      Assert.Equal("Les deux mots de passe doivent être différents.", dialogs.Last);
      var handler = Handler(form);
      Assert.Equal(("secret", "maitre", TXTextControl.DocumentAccessPermissions.AllowExtractContents | TXTextControl.DocumentAccessPermissions.AllowChanges),
        (handler.PDFUserPassword, handler.PDFMasterPassword, handler.DocumentAccessPermissions));
      Assert.False(Ui.Get<Ribbon.RibbonButton>(form, "m_btnPrintQuick").Enabled);
      form.Close();
    });
    Assert.Single(dialogs.Messages);
  }

  [Fact]
  public void DragAndDrop_OpensADocument_InsertsAnImage_AndRefusesTwoFiles()
  {
    Host.Reset();
    string path = Letter();
    string photo = Picture(Host.C + "tmp/photo.jpg", 60, 80);
    using var dialogs = new Dialogs();
    Editor.Run(new string[0], form =>
    {
      var text = Editor.Text(form);
      DragDropEffects Drop(params string[] files)
      {
        var args = new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
        Ui.Call(text, "OnDragEnter", args);
        Ui.Call(text, "OnDragOver", args);
        Ui.Call(text, "OnDragDrop", args);
        return args.Effect;
      }
      Assert.Equal(DragDropEffects.None, Drop(path, photo));
      Assert.Equal("", text.Text);
      Assert.Equal(DragDropEffects.Copy, Drop(path));
      Assert.Equal("Bonjour «Nom»", text.Text);
      Assert.Equal(path, Handler(form).DocumentFileName);
      Drop(photo);
      Assert.Equal((photo, new Size(60, 80)), (text.Images.Cast<TXTextControl.Image>().Single().FileName, text.Images.Cast<TXTextControl.Image>().Single().Size));
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void Exit_AsksToSave_ThenKeepsTheWindowAndColour_ForTheNextStart_AndRemovesTheSignatures()
  {
    Host.Reset();
    string earlier = Picture(Host.C + "reports/signature_patient.png", 40, 20);
    // Without a window manager the window cannot be maximized: it starts normal, and is saved so.
    Settings["LastWindowState"] = FormWindowState.Maximized;
    using var dialogs = new Dialogs { Answer = DialogResult.No };
    Editor.Run(new string[0], form =>
    {
      Assert.False(File.Exists(earlier));
      Picture(Host.C + "tmp/signature_patient_para.png", 40, 20);
      form.Bounds = new Rectangle(30, 40, 900, 650);
      Editor.Text(form).Selection.ForeColor = Color.Navy;
      Editor.Text(form).Selection.Text = "Brouillon";
      Click(form, "m_btnAppMenu_Exit");
    });
    Assert.Equal("Enregistrer les modifications de [Sans Titre] ?", dialogs.Last);
    Assert.False(File.Exists(Host.C + "tmp/signature_patient_para.png"));
    Assert.Equal((new Point(30, 40), new Size(900, 650), FormWindowState.Normal, Color.Navy),
      ((Point)Settings["LastWindowPos"], (Size)Settings["LastWindowSize"], (FormWindowState)Settings["LastWindowState"], (Color)Settings["LastUsedTextColor"]));
    try
    {
      Editor.Run(new string[0], form =>
      {
        Assert.Equal(new Rectangle(30, 40, 900, 650), form.Bounds);
        Assert.Equal(Color.Navy, Editor.Text(form).ForeColor);
        form.Close();
      });
    }
    finally
    {
      Settings["LastUsedTextColor"] = Color.Black;
      Settings.Save();
    }
  }
}
