using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeldaTix;
using Xunit;
using static Editor;
using Ribbon = TXTextControl.Windows.Forms.Ribbon;

// Merge fields, frames, the field navigator and the merge preview.
public class WeldaTixFieldTests
{
  // A letter with two Word merge fields.
  const string Mailing = "<Document><Text>Cher «Prenom» «Nom»,</Text>" +
    "<ApplicationField Start=\"6\" Length=\"8\" TypeName=\"MERGEFIELD\" Parameters=\"Prenom\" />" +
    "<ApplicationField Start=\"15\" Length=\"5\" TypeName=\"MERGEFIELD\" Parameters=\"Nom\" /></Document>";

  static void Admin() => new IniFile().IniWriteValue("COURRIER", "ADMIN_RENREVO", "1", Host.C + "gprofile/Gidttx.ini");

  static Ribbon.RibbonButton MergeField(MainFrm form, string table, string column) =>
    Ui.Get<Ribbon.RibbonGroup>(form, "m_grpMergeFields").RibbonItems.OfType<Ribbon.RibbonSplitButton>()
      .Single(b => b.Name == table).DropDownItems.Single(i => i.Name == column);

  [Fact]
  public void InsertMergeField_AddsTheFieldOfTheDictionary_ButNotInsideAnother()
  {
    Host.Reset();
    using var dialogs = new Dialogs();
    Editor.Run(new string[0], form =>
    {
      var text = Editor.Text(form);
      Assert.Equal("Prénom", MergeField(form, "btnPatient", "Prenom").Text);
      Ui.Click(MergeField(form, "btnPatient", "Prenom"));
      text.Selection.Text = " ";
      Ui.Click(MergeField(form, "btnPraticien", "Nom_PS"));
      Assert.Equal("«Prénom» «Nom du praticien»", text.Text);
      Assert.Equal(new[] { "Prenom", "Nom_PS" }, text.TextFields.Cast<TXTextControl.TextField>().Select(f => f.Name));
      text.Selection.Start = 3;
      Ui.Click(MergeField(form, "btnDateTime", "datetime_4"));
      Assert.Equal("Vous ne pouvez pas insérer un champ de fusion dans un champ déjà existant !", dialogs.Last);
      Assert.Equal(2, text.TextFields.Count);
      Assert.Equal(8, text.Selection.Start);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
  }

  [Fact]
  public void FieldMenu_OpensTheFieldsPropertiesOrDeletesIt()
  {
    Host.Reset();
    string path = Document(Host.C + "modeles/publipostage.tx", Mailing);
    bool opened = false;
    using var dialogs = new Dialogs(properties =>
    {
      opened = true;
      properties.Close();
    });
    Editor.Run(new[] { path }, form =>
    {
      var text = Editor.Text(form);
      var menu = Ui.Get<ContextMenuStrip>(form, "m_contextMenuAppFields");
      text.Selection.Start = 16;
      Ui.Call(text, "OpenContextMenu");
      Assert.True(menu.Visible);
      Assert.Equal(new[] { "Propriétés", "Supprimer" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
      menu.Items["m_mnuItm_properties"].PerformClick();
      Assert.True(opened);
      menu.Items["m_mnuItm_delete"].PerformClick();
      Assert.Equal(new[] { "Prenom" }, text.ApplicationFields.Cast<TXTextControl.ApplicationField>().Select(f => f.Parameters[0]));
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  // The patients of a mailing, a data source of the reporting tab.
  static string Patients() => Document(Host.C + "tmp/patients.xml",
    "<patients><patient><Prenom>Paul</Prenom><Nom>DURAND</Nom></patient><patient><Prenom>Marie</Prenom><Nom>MARTIN</Nom></patient>" +
    "<patient><Prenom>Luc</Prenom><Nom>PETIT</Nom></patient></patients>");

  // Loads a data source as the reporting tab's button does, through its file dialog.
  static void LoadDataSource(MainFrm form, string path)
  {
    using var dialogs = new Dialogs(open => Choose(open, path));
    Ui.Click(Ui.Get<Ribbon.RibbonReportingTab>(form, "m_reportingTab").RibbonGroups[0].RibbonItems["loadDataSource"]);
  }

  [Fact]
  public void FrameMenu_NamesAFrame_OrGivesItAColumnOfTheDataSource()
  {
    Host.Reset();
    Admin();
    string path = Document(Host.C + "modeles/cadres.tx", "<Document><Text>Lettre</Text>" + Placeholder("IMAGE_PHOTO1", 1) +
      "<TextFrame Name=\"cadre\"><Text>Adresse</Text></TextFrame></Document>");
    string data = Patients();
    using var dialogs = new Dialogs(prompt =>
    {
      prompt.Controls["textValue"].Text = "adresse";
      ((Button)prompt.Controls["btnOk"]).PerformClick();
    });
    Editor.Run(new[] { path }, form =>
    {
      var text = Editor.Text(form);
      ContextMenuStrip menu = null;
      text.TextContextMenuOpening += (s, e) => menu = e.TextContextMenu;
      var frames = Ui.Get<ListBox>(text, "frameList");
      frames.SelectedIndex = 0;
      Assert.Contains(Ui.Get<Ribbon.RibbonTab>(form, "m_frameLayoutTab"), Ui.Get<Ribbon.Ribbon>(form, "m_ribbon").TabPages.Cast<TabPage>());
      Ui.Call(text, "OpenContextMenu");
      Assert.Equal("Nom du cadre...", menu.Items.Cast<ToolStripItem>().Last().Text);
      menu.Items.Cast<ToolStripItem>().Last().PerformClick();
      Assert.Equal("adresse", text.TextFrames.Cast<TXTextControl.TextFrame>().Single().Name);

      frames.SelectedIndex = 1;
      Ui.Call(text, "OpenContextMenu");
      var source = (ToolStripMenuItem)menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Source de données");
      Assert.False(source.Enabled);
      LoadDataSource(form, data);
      Ui.Call(text, "OpenContextMenu");
      source = (ToolStripMenuItem)menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Source de données");
      source.ShowDropDown();
      Assert.Equal(new[] { "Prenom", "Nom" }, source.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
      source.DropDownItems[1].PerformClick();
      Assert.Equal("Nom", text.Images.GetItem(1).Name);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void FieldNavigator_ListsTheFieldsByBlock_SelectsOne_AndCloses()
  {
    Host.Reset();
    Admin();
    string path = Document(Host.C + "modeles/publipostage.tx", Mailing.Replace("</Document>", "<SubTextPart Start=\"1\" Length=\"20\" Name=\"txmb_patient\" /></Document>"));
    using var dialogs = new Dialogs();
    Editor.Run(new[] { path }, form =>
    {
      var split = Ui.Get<SplitContainer>(form, "m_splitContainer");
      Click(form, "m_btnFieldNavigation");
      Assert.False(split.Panel2Collapsed);
      var tree = (TreeView)split.Panel2.Controls.Find("m_tree", true).Single();
      Assert.Equal("patient: Prenom, Nom", tree.Nodes[0].Text + ": " + string.Join(", ", tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text)));
      tree.SelectedNode = tree.Nodes[0].Nodes[1];
      Assert.Equal(14, Editor.Text(form).Selection.Start);
      Assert.Equal(0, Editor.Text(form).Selection.Length);
      ((Button)split.Panel2.Controls.Find("btnClose", true).Single()).PerformClick();
      Assert.True(split.Panel2Collapsed);
      Assert.False(Ui.Get<Ribbon.RibbonToggleButton>(form, "m_btnFieldNavigation").Checked);
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void MergePreview_ShowsTheRecordsOneByOne_AndCloses()
  {
    Host.Reset();
    Admin();
    string path = Document(Host.C + "modeles/publipostage.tx", Mailing);
    string data = Patients();
    using var dialogs = new Dialogs(limit =>
    {
      ((NumericUpDown)limit.Controls["numRecords"]).Value = 2;
      ((Button)limit.Controls["btnOk"]).PerformClick();
    });
    Editor.Run(new[] { path }, form =>
    {
      var text = Editor.Text(form);
      var ribbon = Ui.Get<Ribbon.Ribbon>(form, "m_ribbon");
      Click(form, "m_btnPreview");
      Assert.Equal("Veuillez d'abord charger une source de données.", dialogs.Last);
      LoadDataSource(form, data);
      Click(form, "m_btnPreview");
      Assert.Equal("Cher Paul DURAND,", text.Text);
      Assert.Same(Ui.Get<Ribbon.RibbonTab>(form, "m_previewTab"), ribbon.SelectedTab);
      Assert.Equal(TXTextControl.EditMode.ReadOnly, text.EditMode);
      var next = Ui.Get<Ribbon.RibbonButton>(form, "m_btnNextRecord");
      Ui.Call(next, "OnMouseHover", System.EventArgs.Empty);
      Assert.Equal("Aller à l'enregistrement 2.", next.ToolTip.Description);
      Ui.Click(next);
      Assert.Equal("Cher Marie MARTIN,", text.Text);
      Assert.False(next.Enabled);
      Click(form, "m_btnFirstRecord");
      Assert.Equal("Cher Paul DURAND,", text.Text);
      Click(form, "m_btnLastRecord");
      Assert.Equal("Cher Marie MARTIN,", text.Text);
      Click(form, "m_btnClosePreview");
      Assert.Equal("Cher «Prenom» «Nom»,", text.Text);
      Assert.Same(Ui.Get<Ribbon.RibbonTab>(form, "m_reportingTab"), ribbon.SelectedTab);
      Assert.Equal(TXTextControl.EditMode.Edit, text.EditMode);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
    Assert.Single(dialogs.Messages);
  }
}
