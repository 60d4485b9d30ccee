using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using ReportingPTTT;
using Xunit;

public class ReportingPTTTTests
{
  static readonly string Models = Host.C + "wingid/datas/MODELES/Recherche/";
  static readonly IniFile Ini = new IniFile();

  static MainForm Start(string numUser = "1")
  {
    Host.Reset();
    Reporting.Rows("ptt.sql");
    return Reporting.Start<MainForm>(numUser, "1");
  }

  static Control Criterion(MainForm form, string name) => Reporting.Criterion(form, name);

  static DataGridView Grid(MainForm form) => Ui.Get<DataGridView>(form, "dataGridView1");

  static string Status(MainForm form) => Ui.Get<Label>(form, "statusLabel").Text;

  static void Synthese(MainForm form, int n)
  {
    Ui.Get<RadioButton>(form, "radioSynthese").PerformClick();
    ContextMenuStrip menu = Ui.Get<ContextMenuStrip>(form, "contextSyntheseStrip");
    Ui.Call(form, "contextSyntheseStrip_Click", menu, new ToolStripItemClickedEventArgs(menu.Items[n - 1]));
  }

  [Fact]
  public void Start_WithTwoArguments_BuildsTheListSearch()
  {
    using var form = Start();
    Assert.Equal("Liste des PTT", Criterion(form, "comboModelChoice").Text);
    Assert.Equal(new[] { "Non renseigné", "En cours", "Terminé", "Abandonné" }, ((ListBox)Criterion(form, "listPTTStatus")).Items.Cast<string>());
    Assert.Contains("Bénéfice horaire", Grid(form).Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
  }

  [Fact]
  public void Start_WithoutTwoArguments_EndsWithoutAWindow()
  {
    Host.Reset();
    Host.Run("mono", Host.Programs + "ReportingPTTT.exe", out int exitCode);
    Assert.Equal(0, exitCode);
    Assert.True(new MainForm(new string[0]).IsDisposed);
  }

  [Theory]
  [InlineData(0, "Détails des PTT", "textCodeActe")]
  [InlineData(1, "Synthèse PTT par statut", "listPTTStatus")]
  [InlineData(2, "Synthèse PTT par prédominance", "comboPTTType")]
  [InlineData(3, "Synthèse PTT par statut et prédominance", "listPTTStatus")]
  [InlineData(4, "Synthèse PTT globale", "textNumPS")]
  public void ChooseSearchTypeOrSynthese_LoadsItsPrincipalModel(int synthese, string model, string criterion)
  {
    using var form = Start();
    if (synthese == 0) Ui.Get<RadioButton>(form, "radioDetails").Checked = true;
    else Synthese(form, synthese);
    Assert.Equal(model, Criterion(form, "comboModelChoice").Text);
    Assert.NotNull(Criterion(form, criterion));
    Assert.Equal(synthese > 0 && synthese < 4, Ui.Get<Control>(form, "graphChart").Visible);
  }

  [Fact]
  public void SearchList_GivesOneRowPerPlanUnderItsTotalRow()
  {
    using var form = Start();
    DataTable table = Reporting.Search(form);
    Assert.Equal(new object[] { "Total : 3", "PETIT Louis", "MARTIN Anne", "DURAND Paul" }, table.AsEnumerable().Select(r => r["fullname"]));
    Assert.Equal(new object[] { 6600m, 270, 4000m, 2600m }, new[] { "totalptt", "temps", "cost_ptt", "benefit" }.Select(c => table.Rows[0][c]));
    Assert.Equal(2600 / 4.5, Convert.ToDouble(table.Rows[0]["hourly_benefit"]), 6);
    Assert.Equal("3 lignes correspondent à la recherche - Page : 1/1", Status(form));
    Criterion(form, "textCostMin").Text = "1000";
    Assert.Equal(new object[] { "Total : 2", "MARTIN Anne", "DURAND Paul" }, Reporting.Search(form).AsEnumerable().Select(r => r["fullname"]));
  }

  [Fact]
  public void SearchDetails_GivesOneRowPerActUnderItsTotalRow()
  {
    using var form = Start();
    Reporting.Search(form);
    Ui.Get<RadioButton>(form, "radioDetails").Checked = true;
    Criterion(form, "textCodeActe").Text = "HBLD036";
    DataTable table = Reporting.Search(form);
    Assert.Equal(new object[] { "Total : 2", "PETIT Louis", "DURAND Paul" }, table.AsEnumerable().Select(r => r["fullname"]));
    Assert.Equal(3200m, table.Rows[0]["prix"]);
    Assert.False(table.Columns.Contains("totalptt"));
  }

  [Theory]
  [InlineData(1, "Terminé", 2, 2)]
  [InlineData(2, "Prothèse", 3, 1)]
  public void SearchSynthese_GroupsThePlansUnderTheTotalRow(int synthese, string group, int rows, long count)
  {
    using var form = Start();
    Synthese(form, synthese);
    ((ListBox)Criterion(form, "listPTTStatus")).SetSelected(2, true);
    DataTable table = Reporting.Search(form);
    Assert.Equal(rows, table.Rows.Count);
    DataRow row = table.Rows.Cast<DataRow>().Single(r => r["given_name"].Equals(group));
    Assert.Equal(count, row["nb_ptt"]);
    Assert.Equal(new object[] { "Total", 2L, 3600m, 2200m, 1400m }, new[] { "given_name", "nb_ptt", "total", "total_cost", "total_benefit" }.Select(c => table.Rows[0][c]));
    Assert.Equal(1400 / 2.5, Convert.ToDouble(table.Rows[0]["total_hourlybenefit"]), 6);
  }

  [Fact]
  public void SearchSyntheseStatusAndType_FillsOneSeriesPerStatus()
  {
    using var form = Start();
    Synthese(form, 3);
    DataTable table = Reporting.Search(form);
    Assert.Equal(new object[] { "Total", "Prothèse", "Prothèse", "Implantologie" }, table.AsEnumerable().Select(r => r["predominance"]));
    var series = Ui.Get<LiveCharts.WinForms.CartesianChart>(form, "graphChart").Series;
    Assert.Equal(4, series.Count);
    Assert.Equal(new[] { 0, 1200, 2400, 0 }, series[2].Values.Cast<int>());
  }

  [Fact]
  public void SearchGlobalSynthese_TotalsEachGroupInItsHeaderRow()
  {
    using var form = Start();
    Synthese(form, 4);
    DataTable table = Reporting.Search(form);
    Assert.Equal(new object[] { "Statut du plan de traitement", "En cours", "Terminé", "Prédominance du plan de traitement", "Prothèse", "Implantologie" },
      table.AsEnumerable().Select(r => r["given_name"]));
    Assert.Equal(new object[] { 3L, 3L }, new[] { 0, 3 }.Select(i => table.Rows[i]["nb_ptt"]));
    Assert.Equal(new object[] { 2600m, 2600m }, new[] { 0, 3 }.Select(i => table.Rows[i]["total_benefit"]));
    Assert.Equal("4 lignes correspondent à la recherche - Page : 1/1", Status(form));
  }

  [Fact]
  public void Paging_ReachesTheLastRow_AndStopsThere()
  {
    using var form = Start();
    Reporting.Sql("INSERT INTO plantinfo SELECT 100 + g, 1000 + g, 1, 1, 'Plan', 1, 1, 20250101, 20250101, 20250101, 10, 30 FROM generate_series(1, 198) g");
    Button next = Ui.Get<Button>(form, "btnNext");
    Assert.Equal(202, Reporting.Search(form).Rows.Count);
    next.PerformClick();
    next.PerformClick();
    Assert.False(next.Enabled);
    Assert.Equal(new object[] { "Total : 201", "DURAND Paul" }, ((DataTable)Grid(form).DataSource).AsEnumerable().Select(r => r["fullname"]));
    Assert.Equal("201 lignes correspondent à la recherche - Page : 3/3", Status(form));

    Reporting.Sql("DELETE FROM plantinfo WHERE id_plantinf > 197");
    Assert.Equal(101, Reporting.Search(form).Rows.Count);
    Assert.False(next.Enabled);
  }

  [Fact]
  public void SortAndColumnMenu_OrderTheRowsAndHideAColumn()
  {
    using var form = Start();
    Reporting.Search(form);
    int fees = Grid(form).Columns["Honoraires"].Index;
    Ui.Call(form, "dataGridView1_ColumnHeaderMouseClick", Grid(form), new DataGridViewCellMouseEventArgs(fees, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
    Assert.Equal(new object[] { 6600m, 1200m, 2400m, 3000m }, ((DataTable)Grid(form).DataSource).AsEnumerable().Select(r => r["totalptt"]));
    Grid(form).ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Honoraires").PerformClick();
    Assert.False(Grid(form).Columns["Honoraires"].Visible);
  }

  [Fact]
  public void Models_SaveChooseDeleteAndReset()
  {
    Host.Reset();
    Reporting.Rows("ptt.sql");
    File.WriteAllText(Models + "LastUsedModel.json", "{ \"devisList\": [ \"Liste des devis\", \"Liste des devis\" ] }");
    using var form = Reporting.Start<MainForm>("1", "1");
    Criterion(form, "textModelName").Text = "Mes plans";
    Criterion(form, "textNumPS").Text = "2";
    Ui.Get<Button>(form, "btnSave").PerformClick();
    Assert.Contains("\"searchvalue\": \"2\"", File.ReadAllText(Models + "PTTList/Mes plans.json"));
    Assert.Contains("\"devisList\"", File.ReadAllText(Models + "LastUsedModel.json"));
    var choice = (ComboBox)Criterion(form, "comboModelChoice");
    choice.SelectedItem = "Liste des PTT";
    Assert.Equal("", Criterion(form, "textNumPS").Text);
    choice.SelectedItem = "Mes plans";
    Assert.Equal("2", Criterion(form, "textNumPS").Text);
    using (new Dialogs { Answer = DialogResult.Yes })
      Ui.Get<Button>(form, "btnDelete").PerformClick();
    Assert.False(File.Exists(Models + "PTTList/Mes plans.json"));

    Criterion(form, "textNumPS").Text = "7";
    Ui.Get<Button>(form, "btnSave").PerformClick();
    Ui.Get<Button>(form, "btnInitCriteria").PerformClick();
    Assert.Equal(File.ReadAllText(Models + "AllModels/Liste des PTT.json"), File.ReadAllText(Models + "PTTList/Liste des PTT.json"));
    Assert.Equal("", Criterion(form, "textNumPS").Text);
  }

  [Fact]
  public void Model_WithACheckBox_ChecksItFromItsSavedValue()
  {
    Host.Reset();
    Reporting.Rows("ptt.sql");
    File.WriteAllText(Models + "PTTList/Urgents.json", File.ReadAllText(Models + "PTTList/Liste des PTT.json")
      .Replace("\"ComboInfo\"", "\"CheckInfo\": [{\"name\": \"checkUrgent\", \"text\": \"Urgent\", \"column\": 0, \"row\": 16}], \"ComboInfo\"")
      .Replace("\"gidcontrols\": [", "\"gidcontrols\": [{\"name\": \"checkUrgent\", \"title\": \"Urgent\", \"controltype\": 4, \"searchvalue\": \"1\"},"));
    File.WriteAllText(Models + "LastUsedModel.json", "{ \"pttList\": [ \"Urgents\", \"Liste des PTT\" ] }");
    using var form = Reporting.Start<MainForm>("1", "1");
    var box = (CheckBox)Criterion(form, "checkUrgent");
    Assert.True(box.Checked);
    box.Checked = false;
    Assert.Equal(4, Reporting.Search(form).Rows.Count);
  }

  [Fact]
  public void SaveModel_WithAForbiddenCharacter_IsRefused()
  {
    using var form = Start();
    Criterion(form, "textModelName").Text = "Plans: 2026";
    using var dialogs = new Dialogs();
    Ui.Get<Button>(form, "btnSave").PerformClick();
    Assert.StartsWith("Les caractères suivants ne sont pas autorisés", dialogs.Last);
    Assert.Single(Directory.GetFiles(Models + "PTTList"));
  }

  [Theory]
  [InlineData(0, "Liste des PTTT", 1)]
  [InlineData(3, "Synthèse - Statut et prédominan", 2)]
  public void Export_WritesTheResultsAndTheCriteria(int synthese, string sheet, int rows)
  {
    using var form = Start();
    // A fourth plan, finished, of no type.
    Reporting.Sql("INSERT INTO plantinfo VALUES (4, 204, 1, 1, 'Détartrage', 2, 0, 20260401, 20260401, 20260401, 100, 30, 0, 0, 0, 100, 100, " +
      "to_tsvector('gid_dict', 'détartrage')); INSERT INTO plantprofit VALUES (4, 50, 20, 0, 0, 0, 30);");
    if (synthese > 0) Synthese(form, synthese);
    ((ListBox)Criterion(form, "listPTTStatus")).SetSelected(2, true);
    ((ComboBox)Criterion(form, "comboPTTType")).SelectedIndex = 0;
    Reporting.Search(form);
    using var dialogs = new Dialogs(export =>
    {
      export.Controls.Find("textFileName", true)[0].Text = "Export test";
      ((Button)export.Controls.Find("btnOk", true)[0]).PerformClick();
    });
    Ui.Get<Button>(form, "btnExport").PerformClick();
    using var book = new XLWorkbook(Assert.Single(Directory.GetFiles(Host.C + "tmp/Export", "Export test *.xlsx")));
    Assert.Equal(sheet, book.Worksheet(1).Name);
    Assert.Equal(rows + 1, book.Worksheet(1).RowsUsed().Count());
    var criteria = book.Worksheet("Critères de recherche").RowsUsed().Skip(1).ToDictionary(r => r.Cell(1).GetString(), r => r.Cell(2).GetString());
    Assert.Equal("Terminé", criteria["Statut du plan"]);
    Assert.Equal("Non renseigné", criteria["Prédominance"]);
  }

  [Fact]
  public void Chart_ShowsAmountsOrCounts_AndHidesASeries()
  {
    using var form = Start();
    Synthese(form, 1);
    Reporting.Search(form);
    Panel options = Ui.Get<Panel>(form, "chkLayoutPanel");
    var series = Ui.Get<LiveCharts.WinForms.CartesianChart>(form, "graphChart").Series;
    Assert.Equal(new[] { "Honoraires", "Coût total", "Bénéfice" }, series.Select(s => s.Title));
    Assert.Equal(new[] { 0, 3000, 3600, 0 }, series[0].Values.Cast<int>());
    ((CheckBox)options.Controls["chkSeries2"]).Checked = false;
    Assert.Equal(System.Windows.Visibility.Collapsed, series[2].Visibility);
    ((RadioButton)options.Controls["groupBox1"].Controls["btnRadioDevis"]).Checked = true;
    series = Ui.Get<LiveCharts.WinForms.CartesianChart>(form, "graphChart").Series;
    Assert.Equal(new[] { 0, 1, 2, 0 }, Assert.Single(series).Values.Cast<int>());
  }

  [Fact]
  public void DoubleClickOnARow_OpensThePatientRecord()
  {
    using var form = Start();
    Reporting.Search(form);
    var header = Grid(form).GetCellDisplayRectangle(-1, 1, false);
    using var dialogs = new Dialogs();
    Ui.Call(Grid(form), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, header.X + 5, header.Y + 5, 0));
    Assert.Equal("Numpat=3 User=2 PatientName=PETIT Louis NumItem=203 Module=PLANTRAITEMENT.EXE \n", File.ReadAllText(Host.C + "wingid/CallGidPatient.calls"));
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void Close_SavesThePreferences()
  {
    var form = Start();
    Synthese(form, 2);
    form.Close();
    Assert.Equal("1", Ini.IniReadValue("UserPreferences", "SearchType", Host.Prefs("ReportingPTTT")));
    Assert.Equal("2", Ini.IniReadValue("UserPreferences", "SyntheseType", Host.Prefs("ReportingPTTT")));
  }

  [Fact]
  public void Search_IsBehindTheLicence_AndADatabaseThatRefusesTheConnectionIsReported()
  {
    using var form = Start("2");
    using (var dialogs = new Dialogs())
    {
      Ui.Get<Button>(form, "btnRefresh").PerformClick();
      Assert.StartsWith("Vous n'avez pas encore la licence", dialogs.Last);
    }
    var messages = new List<string>();
    Reporting.Search(form, messages);
    Assert.Contains("gid2", Assert.Single(messages));
    Assert.False(Ui.Get<Button>(form, "btnExport").Enabled);
  }
}
