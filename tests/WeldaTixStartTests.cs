using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeldaTix;
using Xunit;
using Ribbon = TXTextControl.Windows.Forms.Ribbon;

public class WeldaTixStartTests
{
  [Fact]
  public void Start_WithoutArgument_ShowsAnEmptyDocumentAndTheRibbon()
  {
    Host.Reset();
    bool seen = false;
    using var dialogs = new Dialogs();
    Editor.Run(new string[0], form =>
    {
      var ribbon = Ui.Get<Ribbon.Ribbon>(form, "m_ribbon");
      Assert.Equal(new[] { "Accueil", "Fusion" }, ribbon.TabPages.Cast<TabPage>().Select(t => t.Text));
      Assert.Equal("Fusion", ribbon.SelectedTab.Text);
      Assert.Equal(new[] { "Praticien", "Patient", "Correspondant", "Date et l'heure", "Information Panoramique" },
        Ui.Get<Ribbon.RibbonGroup>(form, "m_grpMergeFields").RibbonItems.Cast<Control>().Select(c => c.Text));
      Assert.Equal("", Editor.Text(form).Text);
      Assert.Equal("RenrevoText", form.Text);
      seen = true;
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
    Assert.True(seen);
  }

  [Fact]
  public void Start_WithADocument_OpensIt()
  {
    Host.Reset();
    string path = Editor.Letter();
    using var dialogs = new Dialogs();
    Editor.Run(new[] { path }, form =>
    {
      Assert.Equal("Bonjour «Nom»", Editor.Text(form).Text);
      Assert.Equal("Nom", Editor.Text(form).TextFields.Cast<TXTextControl.TextField>().Single().Name);
      Assert.Equal(path, Ui.Get<WeldaTix.FileHandling.FileHandler>(form, "m_fileHandler").DocumentFileName);
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void Start_InEmailMode_StaysHiddenAndOpensTheMailWithTheFile()
  {
    Host.Reset();
    string attached = Editor.Document(Host.C + "tmp/note.txt", "Note");
    string attachments = null;
    MainFrm editor = null;
    bool hidden = false;
    using var dialogs = new Dialogs(mail =>
    {
      attachments = string.Join(";", ((ListBox)mail.Controls.Find("listAttachments", true)[0]).Items.Cast<string>());
      editor = Application.OpenForms.OfType<MainFrm>().Single(f => !f.IsDisposed);
      hidden = !editor.Visible;
      mail.Close();
    });
    // Shown rather than run: Mono would leave the quit of a window closed while loading queued for
    // the next message loop.
    new MainFrm(new[] { "emailto:", attached }).Show();
    Assert.Equal(attached, attachments);
    Assert.True(hidden);
    Assert.True(editor.IsDisposed);
  }
}
