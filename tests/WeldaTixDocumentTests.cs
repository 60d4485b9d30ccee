using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeldaTix;
using Xunit;
using static Editor;
using Ribbon = TXTextControl.Windows.Forms.Ribbon;

public class WeldaTixDocumentTests
{
  static readonly IniFile Ini = new IniFile();

  // A patient folder of the X-ray program: the photo, a panoramic with its attributes and tag,
  // two radiographs, and the thumbnails the image chooser shows.
  static void Radio()
  {
    Picture(Host.C + "radio/42/Vignette/Big/photo.jpg", 300, 400);
    Picture(Host.C + "radio/42/pano/pan3.bmp", 2000, 1000);
    Picture(Host.C + "radio/42/pano/pan3.jpg", 2000, 1000);
    Picture(Host.C + "radio/42/Vignette/pan3.jpg", 200, 100);
    foreach (string dig in new[] { "dig1.jpg", "dig2.jpg" })
    {
      Picture(Host.C + "radio/42/" + dig, 400, 200);
      Picture(Host.C + "radio/42/Vignette/" + dig, 200, 100);
    }
    File.WriteAllText(Host.C + "radio/42/pano/pan3.doc", "[ATTRIBUTS]\nKVp=70\nmA=10\nDAP_GyCm2=0.12\nDate=12-03-24\n[TAG_GROUPS]\nGROUPE1=TAG_IMAGE\n");
  }

  [Fact]
  public void Merge_InPatientMode_FillsFieldsEverywhereAndTheImages()
  {
    Host.Reset();
    Patient(42);
    Radio();
    string path = Document(Host.C + "modeles/compte rendu.tx", "<Document>" +
      Fields("«Monsieur_etc» «Nom», né le «Ne_le», «Age» ans. Le «datetime_4». Pano «kvp» kV «ma» mA «dap» du «date_pano»") +
      Placeholder("IMAGE_PHOTO1", 1, 300, 400) + Placeholder("LAST_PANO2", 2) + Placeholder("IMAGE_PANO3", 3) + Placeholder("TAG_IMAGE4", 4) + Placeholder("IMAGE_RADIO5", 5) + Placeholder("IMAGE_RADIO6", 6) +
      "<TextFrame Name=\"cadre\">" + Fields("«Prenom»") + "</TextFrame>" +
      "<HeaderFooter Type=\"Header\"><TextFrame Name=\"entete\">" + Fields("«Nom_PS»") + "</TextFrame></HeaderFooter></Document>");
    string chosen = null;
    using var dialogs = new Dialogs(choose =>
    {
      var images = (ListView)choose.Controls["m_listImages"];
      chosen = string.Join(";", images.Items.Cast<ListViewItem>().Select(i => i.Text));
      foreach (ListViewItem image in images.Items) image.Checked = true;
      ((Button)choose.Controls.Find("btnOk", true)[0]).PerformClick();
    });
    Editor.Run(new[] { path }, form =>
    {
      var text = Editor.Text(form);
      int age = DateTime.Today.Year - 1980 - (DateTime.Today < new DateTime(DateTime.Today.Year, 3, 12) ? 1 : 0);
      Assert.Equal($"Monsieur DURAND, né le 12/03/1980, {age} ans. Le {DateTime.Now:dd MMMM yyyy}. Pano 70 kV 10 mA 0.12 du 12/03/2024", text.Text);
      Assert.Equal("Paul", text.TextFrames.Cast<TXTextControl.TextFrame>().Single().TextFields.Cast<TXTextControl.TextField>().Single().Text);
      var header = text.Sections.GetItem().HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.Header);
      Assert.Equal("Dr Martin Dupont", header.TextFrames.Cast<TXTextControl.TextFrame>().Single().TextFields.Cast<TXTextControl.TextField>().Single().Text);
      Assert.Equal("dig1.jpg;dig2.jpg;pan3.jpg", chosen);
      var images = text.Images.Cast<TXTextControl.Image>().ToDictionary(i => i.Name, i => i.FileName);
      Assert.Equal(@"c:\tmp\photo.jpg", images["IMAGE_PHOTO1"]);
      Assert.Equal(@"c:\tmp\pan3.bmp", images["LAST_PANO2"]);
      Assert.Equal(@"c:\tmp\pan3.jpg", images["IMAGE_PANO3"]);
      Assert.Equal(@"c:\tmp\pan3.bmp", images["TAG_IMAGE4"]);
      Assert.Equal((@"c:\tmp\dig1.jpg", @"c:\tmp\dig2.jpg"), (images["IMAGE_RADIO5"], images["IMAGE_RADIO6"]));
      Assert.Equal(new System.Drawing.Size(300, 400), System.Drawing.Image.FromFile(Host.C + "tmp/photo.jpg").Size);
      // The merged letter is a new document of the patient.
      Assert.Equal("", Handler(form).DocumentFileName);
      Assert.Equal("compte rendu.tx", form.m_originalFileName);
      Assert.True(Handler(form).IsDocumentDirty);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void MergeButton_FillsTheOpenDocumentWithThePatient()
  {
    Host.Reset();
    string path = Letter();
    using var dialogs = new Dialogs();
    Editor.Run(new[] { path }, form =>
    {
      Assert.Equal("Bonjour «Nom»", Editor.Text(form).Text);
      Click(form, "m_btnMergeDocument");
      Assert.Equal("Bonjour DURAND", Editor.Text(form).Text);
      Assert.Equal("lettre.tx", form.m_originalFileName);
      Assert.Equal("", Handler(form).DocumentFileName);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void New_AsksToSaveTheChanges_ThenEmptiesTheDocument()
  {
    Host.Reset();
    string path = Letter();
    using var dialogs = new Dialogs { Answer = DialogResult.Yes };
    Editor.Run(new[] { path }, form =>
    {
      Editor.Text(form).Selection.Text = "Note. ";
      Assert.Equal("RenrevoText*", form.Text);
      // Saving fails, the letter's folder being gone: the changes stay.
      Directory.Move(Host.C + "modeles", Host.C + "tmp/modeles");
      Click(form, "m_btnAppMenu_New");
      Assert.Equal("Note. Bonjour «Nom»", Editor.Text(form).Text);
      Directory.Move(Host.C + "tmp/modeles", Host.C + "modeles");
      dialogs.Answer = DialogResult.No;
      Click(form, "m_btnAppMenu_New");
      Assert.Equal("Enregistrer les modifications de lettre.tx ?", dialogs.Last);
      Assert.Equal("", Editor.Text(form).Text);
      Assert.Equal("", Handler(form).DocumentFileName);
      Assert.Equal("RenrevoText", form.Text);
      form.Close();
    });
    Assert.Equal("<Document>" + "<Text>Bonjour «Nom»</Text><TextField Start=\"9\" Length=\"5\" Name=\"Nom\" />" + "</Document>", File.ReadAllText(path));
  }

  [Fact]
  public void Open_ChoosesInTheTemplateFolder_AndRelinksAMissingImage()
  {
    Host.Reset();
    Picture(Host.C + "wingid/images/logo.bmp", 40, 20);
    string path = Document(Host.C + "modeles/entete.tx", "<Document><Text>Cabinet</Text>" +
      "<Image Name=\"IMAGE_LOGOPS1\" ID=\"1\" FileName=\"C:\\anciens\\logo.bmp\" HorizontalScaling=\"100\" VerticalScaling=\"100\" X=\"0\" Y=\"0\" /></Document>");
    string offered = null;
    using var dialogs = new Dialogs(open =>
    {
      offered = Offered(open);
      Choose(open, "entete.tx");
    });
    Editor.Run(new string[0], form =>
    {
      Click(form, "m_btnAppMenu_Open");
      Assert.Equal("TX-Modèle modeles", offered);
      Assert.Equal("Cabinet", Editor.Text(form).Text);
      Assert.Equal(path, Handler(form).DocumentFileName);
      Assert.Equal(@"/:\wingid\images\logo.bmp", Editor.Text(form).Images.Cast<TXTextControl.Image>().Single().FileName);
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void RecentFiles_ListsTheDocumentsAndReopensOne_OrOffersToDropAMissingOne()
  {
    Host.Reset();
    string lettre = Letter();
    string note = Document(Host.C + "modeles/note.tx", "<Document><Text>Note</Text></Document>");
    using var dialogs = new Dialogs { Answer = DialogResult.Yes };
    Editor.Run(new[] { note }, form =>
    {
      Handler(form).Open(lettre);
      var ribbon = Ui.Get<Ribbon.Ribbon>(form, "m_ribbon");
      Assert.Equal(new[] { "1 lettre.tx", "2 note.tx" }, ribbon.ApplicationMenuHelpPaneItems.Skip(2).Take(2).Select(b => b.Text));
      Ui.Click(ribbon.ApplicationMenuHelpPaneItems[3]);
      Assert.Equal("Note", Editor.Text(form).Text);
      Assert.Equal("1 note.tx", ribbon.ApplicationMenuHelpPaneItems[2].Text);
      File.Delete(lettre);
      Ui.Click(ribbon.ApplicationMenuHelpPaneItems[3]);
      Assert.Equal("Ce fichier n'existe plus. Le retirer de la liste des documents récents ?", dialogs.Last);
      Assert.DoesNotContain(lettre, Handler(form).RecentFiles.Cast<string>());
      Assert.DoesNotContain("2 lettre.tx", ribbon.ApplicationMenuHelpPaneItems.Select(b => b.Text));
      form.Close();
    });
  }

  [Fact]
  public void Save_WritesANamedDocumentInPlace_AndAsksANameForANewOne()
  {
    Host.Reset();
    string path = Letter();
    string offered = null;
    using var dialogs = new Dialogs(save =>
    {
      offered = Offered(save);
      Choose(save, "courrier");
    });
    Editor.Run(new[] { path }, form =>
    {
      Editor.Text(form).Selection.Text = "Note. ";
      Click(form, "m_btnAppMenu_Save");
      Assert.Contains("<Text>Note. Bonjour «Nom»</Text>", File.ReadAllText(path));
      Assert.Equal("RenrevoText", form.Text);
      Click(form, "m_btnAppMenu_New");
      Editor.Text(form).Selection.Text = "Nouveau";
      Key(form, Keys.Control | Keys.S);
      Assert.Equal("TX-Modèle modeles", offered);
      Assert.Contains("<Text>Nouveau</Text>", File.ReadAllText(Host.C + "modeles/courrier.tx"));
      Assert.Equal(Host.C + "modeles/courrier.tx", Handler(form).DocumentFileName);
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void SaveAs_OffersEachFormatInItsFolder_AndSavesInTheFormatChosen()
  {
    Host.Reset();
    Patient(42);
    string path = Letter();
    var offered = new System.Collections.Generic.List<string>();
    using var dialogs = new Dialogs(save =>
    {
      offered.Add(Offered(save) + " " + save.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text);
      Choose(save, offered.Count == 7 ? "copie" : null);
    });
    Editor.Run(new[] { path }, form =>
    {
      foreach (string button in new[] { "m_btnSaveAs_DOC", "m_btnSaveAs_DOCX", "m_btnSaveAs_RTF", "m_btnSaveAs_HTML", "m_btnSaveAs_Other", "m_btnSaveAs_PDF", "m_btnGeneratePDF" })
        Click(form, button);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
    Assert.Equal(new[] { "Document Word 42 lettre", "Document Wordx 42 lettre", "RichText Format 42 lettre", "Fichier HTM 42 lettre",
      "TX-Modèle 42 lettre.tx", "Fichier PDF autre lettre", "Fichier PDF autre lettre" }, offered);
    foreach (string file in new[] { "lettre.doc", "lettre.docx", "lettre.rtf", "lettre.htm" })
      Assert.Contains("Bonjour DURAND", File.ReadAllText(Host.C + "patients/ttx/42/" + file));
    Assert.True(File.Exists(Host.C + "radio/42/autre/lettre.pdf") && File.Exists(Host.C + "radio/42/autre/copie.pdf"));
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void Memo_SavesThePatientsMemo_AndAsksBeforeReplacingIt()
  {
    Host.Reset();
    Patient(42);
    string memo = Document(Host.C + "patients/ttx/42/memo.rtf", "<Document><Text>Ancien</Text></Document>");
    using var dialogs = new Dialogs { Answer = DialogResult.No };
    Editor.Run(new string[0], form =>
    {
      Editor.Text(form).Selection.Text = "Rappeler le patient.";
      Click(form, "m_btnMemo");
      Assert.Equal("Le fichier de Memo exists déjà.\nVoulez vous le remplacer ?", dialogs.Last);
      Assert.Contains("Ancien", File.ReadAllText(memo));
      dialogs.Answer = DialogResult.Yes;
      Click(form, "m_btnMemo");
      Assert.Contains("Rappeler le patient.", File.ReadAllText(memo));
      Assert.Equal(Host.C + "patients\\ttx\\42\\memo.rtf", Handler(form).DocumentFileName);
      // The memo open, it is saved again without asking.
      Editor.Text(form).Selection.Text = "Urgent.";
      Click(form, "m_btnMemo");
      Assert.Equal(2, dialogs.Messages.Count);
      Assert.Contains("Rappeler le patient.Urgent.", File.ReadAllText(memo));
      form.Close();
    });
  }

  [Fact]
  public void SaveAs_CutsOnlyTheTxExtension_FromTheNameOffered()
  {
    Host.Reset();
    Patient(42);
    string path = Document(Host.C + "modeles/note.txt", "Rendez-vous");
    string offered = null;
    using var dialogs = new Dialogs(save =>
    {
      offered = save.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text;
      save.Close();
    });
    Editor.Run(new[] { path }, form =>
    {
      Click(form, "m_btnSaveAs_RTF");
      Assert.Equal("note.txt", offered);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
  }
}
