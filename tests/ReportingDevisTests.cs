using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using LiveCharts;
using ReportingDevis;
using Xunit;

public class ReportingDevisTests
{
  static readonly string Models = Host.C + "wingid/datas/MODELES/Recherche/";
  static readonly IniFile Ini = new IniFile();

  static MainForm Start(string numUser = "1", Action before = null)
  {
    Host.Reset();
    Reporting.Rows("devis.sql");
    before?.Invoke();
    return Reporting.Start<MainForm>(numUser, "1");
  }

  static Control Criterion(MainForm form, string name) => Reporting.Criterion(form, name);

  static DataGridView Grid(MainForm form) => Ui.Get<DataGridView>(form, "dataGridView1");

  static string Status(MainForm form) => Ui.Get<Label>(form, "statusLabel").Text;

  // The synthese menu's item n, as the user picks it under the Synthèse radio.
  static void Synthese(MainForm form, int n)
  {
    Ui.Get<RadioButton>(form, "radioSynthese").PerformClick();
    ContextMenuStrip menu = Ui.Get<ContextMenuStrip>(form, "contextSyntheseStrip");
    Ui.Call(form, "contextSyntheseStrip_Click", menu, new ToolStripItemClickedEventArgs(menu.Items[n - 1]));
  }

  static void SelectStatus(MainForm form, int index) => ((ListBox)Criterion(form, "listDevisStatus")).SetSelected(index, true);

  [Fact]
  public void Start_WithTwoArguments_BuildsTheListSearch()
  {
    using var form = Start();
    Assert.Equal("Liste des devis", Criterion(form, "comboModelChoice").Text);
    Assert.Equal(new[] { "Non renseigné", "En attente", "Accepté", "Refusé", "Terminé" }, ((ListBox)Criterion(form, "listDevisStatus")).Items.Cast<string>());
    Assert.Equal(new[] { "En cours", "En retard", "Soldée" }, ((ComboBox)Criterion(form, "comboStatusEF")).Items.Cast<string>());
    Assert.Contains("Honoraires", Grid(form).Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
    Assert.False(Ui.Get<Control>(form, "graphChart").Visible);
  }

  [Fact]
  public void Start_WithoutTwoArguments_EndsWithoutAWindow()
  {
    Host.Reset();
    Host.Run("mono", Host.Programs + "ReportingDevis.exe 1", out int exitCode);
    Assert.Equal(0, exitCode);
    Assert.True(new MainForm(new[] { "1" }).IsDisposed);
  }

  [Theory]
  [InlineData("radioDetails", "Détails des devis", "textCodeActe")]
  [InlineData("radioEF", "Ententes financières", "dateStartSearch")]
  [InlineData("radioList", "Liste des devis", "textObservation")]
  public void ChooseSearchType_LoadsItsPrincipalModel(string radio, string model, string criterion)
  {
    using var form = Start();
    Ui.Get<RadioButton>(form, radio == "radioList" ? "radioDetails" : "radioList").Checked = true;
    Ui.Get<RadioButton>(form, radio).Checked = true;
    Assert.Equal(model, Criterion(form, "comboModelChoice").Text);
    Assert.NotNull(Criterion(form, criterion));
  }

  [Theory]
  [InlineData(1, "Synthèse par statut", 3)]
  [InlineData(2, "Synthèse par prédominance", 3)]
  [InlineData(3, "Synthèse par statut d'entente", 3)]
  [InlineData(4, "Synthèse par statut et prédominance", 5)]
  [InlineData(5, "Synthèse globale", 0)]
  public void ChooseSynthese_LoadsItsModelAndChartOptions(int synthese, string model, int seriesBoxes)
  {
    using var form = Start();
    Synthese(form, synthese);
    Assert.Equal(model, Criterion(form, "comboModelChoice").Text);
    Assert.Equal(synthese != 5, Ui.Get<Control>(form, "graphChart").Visible);
    Assert.Equal(seriesBoxes, Ui.Get<Panel>(form, "chkLayoutPanel").Controls.OfType<CheckBox>().Count(c => c.Name.StartsWith("chkSeries")));
  }

  [Fact]
  public void SearchList_GivesOneRowPerQuoteUnderItsTotalRow()
  {
    using var form = Start();
    ((RadioButton)Criterion(form, "checkEFYes")).Checked = true;
    DataTable agreed = Reporting.Search(form);
    Assert.Equal(new object[] { "Total : 2", "PETIT Louis", "MARTIN Anne" }, agreed.AsEnumerable().Select(r => r["fullname"]));
    Assert.Equal(new object[] { 3000m, 800m, 2200m }, new[] { "totaldevis", "paid_amount", "planned_amount" }.Select(c => agreed.Rows[0][c]));
    Assert.Equal("2 lignes correspondent à la recherche - Page : 1/1", Status(form));

    ((RadioButton)Criterion(form, "checkEFNo")).Checked = true;
    Assert.Equal(new object[] { "Total : 1", "DURAND Paul" }, Reporting.Search(form).AsEnumerable().Select(r => r["fullname"]));
    ((RadioButton)Criterion(form, "checkEFYes")).Checked = true;
    ((ComboBox)Criterion(form, "comboStatusEF")).SelectedIndex = 1;
    Criterion(form, "textTitle").Text = "couronne";
    Assert.Equal(new object[] { "Total : 1", "PETIT Louis" }, Reporting.Search(form).AsEnumerable().Select(r => r["fullname"]));
  }

  [Fact]
  public void SearchDetails_GivesOneRowPerActUnderItsTotalRow()
  {
    using var form = Start();
    Reporting.Search(form);
    Grid(form).CurrentCell = Grid(form).Rows[1].Cells[1];
    using var dialogs = new Dialogs();
    Ui.Get<RadioButton>(form, "radioDetails").Checked = true;
    Assert.Empty(dialogs.Messages);
    Criterion(form, "textCodeActe").Text = "HBLD036";
    DataTable table = Reporting.Search(form);
    Assert.False(table.Columns.Contains("totaldevis"));
    Assert.Equal(new object[] { "Total : 2", "PETIT Louis", "DURAND Paul" }, table.AsEnumerable().Select(r => r["fullname"]));
    Assert.Equal(1600m, table.Rows[0]["prix"]);
    Assert.Equal("21", table.Rows[1]["dent"]);
  }

  [Fact]
  public void SearchAgreements_GivesReceivedPlannedAndMonthlyAmounts()
  {
    using var form = Start();
    Ui.Get<RadioButton>(form, "radioEF").Checked = true;
    DataTable table = Reporting.Search(form);
    DataRow total = table.Rows[0], first = table.Rows.Cast<DataRow>().Single(r => r["fullname"].Equals("MARTIN Anne"));
    Assert.Equal(new object[] { 3000m, 800m, 2200m, 2200m, 0m, 600m, 800m, 800m }, new[] { "total_devis", "received_amount", "planned_amount", "solde", "solde_notplanned", "pastsolde", "solde0", "solde1" }.Select(c => total[c]));
    Assert.Equal(new object[] { 800m, 1600m, 0m, 800m }, new[] { "received_amount", "planned_amount", "solde_notplanned", "solde0" }.Select(c => first[c]));
    Assert.Equal($"Montant planifié {DateTime.Now:MM/yyyy}", Grid(form).Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "solde0").HeaderText);
  }

  [Theory]
  [InlineData(1, 2, "Accepté", 2, 3000, 800, 2200)]
  [InlineData(2, 3, "Prothèse", 1, 600, 0, 600)]
  [InlineData(3, 2, "En cours", 1, 2400, 800, 1600)]
  public void SearchSynthese_GroupsTheQuotesUnderTheTotalRow(int synthese, int rows, string group, long count, int total, int paid, int balance)
  {
    using var form = Start();
    Synthese(form, synthese);
    SelectStatus(form, 2);
    if (synthese == 3) ((ComboBox)Criterion(form, "comboStatusEF")).SelectedIndex = 0;
    DataTable table = Reporting.Search(form);
    Assert.Equal(rows, table.Rows.Count);
    DataRow row = table.Rows.Cast<DataRow>().Single(r => r["given_name"].Equals(group));
    Assert.Equal(new object[] { count, (decimal)total, (decimal)paid, (decimal)balance }, new[] { "nb_devis", "total", "paidamount", "solde" }.Select(c => row[c]));
    Assert.Equal("Total", table.Rows[0]["given_name"]);
    Assert.Equal(table.Rows.Cast<DataRow>().Skip(1).Sum(r => Convert.ToInt64(r["nb_devis"])), table.Rows[0]["nb_devis"]);
    Assert.Equal((double)total / count, Convert.ToDouble(row["moyen_total"]));
  }

  [Fact]
  public void SearchSyntheseStatusAndType_FillsOneSeriesPerStatus()
  {
    using var form = Start();
    Synthese(form, 4);
    DataTable table = Reporting.Search(form);
    Assert.Equal(new object[] { "Total", "Prothèse", "Prothèse", "Implantologie" }, table.AsEnumerable().Select(r => r["predominance"]));
    Assert.Equal(3L, table.Rows[0]["nb_devis"]);
    var series = Ui.Get<LiveCharts.WinForms.CartesianChart>(form, "graphChart").Series;
    Assert.Equal(5, series.Count);
    Assert.Equal(new[] { 0, 600, 2400, 0 }, series[2].Values.Cast<int>());
  }

  [Fact]
  public void SearchGlobalSynthese_TotalsEachGroupInItsHeaderRow()
  {
    using var form = Start();
    Synthese(form, 5);
    SelectStatus(form, 2);
    DataTable table = Reporting.Search(form);
    Assert.Equal(new object[] { "Statut du devis", "Accepté", "Prédominance du devis", "Prothèse", "Implantologie", "Statut d'entente financière", "En cours", "En retard" },
      table.AsEnumerable().Select(r => r["given_name"]));
    Assert.Equal(new object[] { 2L, 2L, 2L }, new[] { 0, 2, 5 }.Select(i => table.Rows[i]["nb_devis"]));
    Assert.Equal(new object[] { 3000m, 3000m, 3000m }, new[] { 0, 2, 5 }.Select(i => table.Rows[i]["total"]));
    Assert.Equal("5 lignes correspondent à la recherche - Page : 1/1", Status(form));
  }

  [Fact]
  public void Paging_ReachesTheLastRow_AndStopsThere()
  {
    using var form = Start();
    Reporting.Sql("INSERT INTO devisinfo SELECT 100 + g, 1, 1, 1000 + g, 1, 1, 20250101, 20250101, 20250101, 0, 'Devis', 10 FROM generate_series(1, 198) g");
    Button next = Ui.Get<Button>(form, "btnNext");
    Assert.Equal(202, Reporting.Search(form).Rows.Count);
    Assert.True(next.Enabled);
    next.PerformClick();
    next.PerformClick();
    Assert.False(next.Enabled);
    Assert.Equal(new object[] { "Total : 201", "DURAND Paul" }, ((DataTable)Grid(form).DataSource).AsEnumerable().Select(r => r["fullname"]));
    Assert.Equal("201 lignes correspondent à la recherche - Page : 3/3", Status(form));
    Assert.True(Ui.Get<Button>(form, "btnPrevious").Enabled);

    Reporting.Sql("DELETE FROM devisinfo WHERE id_devisinf > 197");
    Assert.Equal(101, Reporting.Search(form).Rows.Count);
    Assert.False(next.Enabled);
  }

  [Fact]
  public void Sort_OrdersTheRowsUnderTheTotalRow()
  {
    using var form = Start();
    Reporting.Search(form);
    int fees = Grid(form).Columns["Honoraires"].Index;
    var click = new DataGridViewCellMouseEventArgs(fees, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
    Ui.Call(form, "dataGridView1_ColumnHeaderMouseClick", Grid(form), click);
    Assert.Equal(new object[] { 4500m, 600m, 1500m, 2400m }, Ui.Get<DataTable>(form, "_dataTable").AsEnumerable().Select(r => r["totaldevis"]));
    Ui.Call(form, "dataGridView1_ColumnHeaderMouseClick", Grid(form), click);
    Assert.Equal(new object[] { 4500m, 2400m, 1500m, 600m }, ((DataTable)Grid(form).DataSource).AsEnumerable().Select(r => r["totaldevis"]));
  }

  [Fact]
  public void ColumnMenu_HidesAndShowsAColumn()
  {
    using var form = Start();
    ToolStripItem item = Grid(form).ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Honoraires");
    item.PerformClick();
    Assert.False(Grid(form).Columns["Honoraires"].Visible);
    Assert.False(Ui.Get<ReportingDevis.Models.ReportObject>(form, "_reportObject").columnInfo.Single(c => c.displayname == "Honoraires").isvisible);
    item.PerformClick();
    Assert.True(Grid(form).Columns["Honoraires"].Visible);
  }

  [Fact]
  public void Models_SaveChooseAndDelete()
  {
    using var form = Start(before: () => File.WriteAllText(Models + "LastUsedModel.json", "{ \"pttList\": [ \"Liste des PTT\", \"Liste des PTT\" ] }"));
    var choice = (ComboBox)Criterion(form, "comboModelChoice");
    Criterion(form, "textModelName").Text = "Mes devis";
    Criterion(form, "textNumPS").Text = "1";
    Ui.Get<Button>(form, "btnSave").PerformClick();
    Assert.Contains("\"searchvalue\": \"1\"", File.ReadAllText(Models + "DevisList/Mes devis.json"));
    string last = File.ReadAllText(Models + "LastUsedModel.json");
    Assert.Contains("\"Mes devis\"", last);
    Assert.Contains("\"pttList\"", last);
    Assert.True(Ui.Get<Button>(form, "btnDelete").Enabled);

    choice.SelectedItem = "Liste des devis";
    Assert.Equal("", Criterion(form, "textNumPS").Text);
    Assert.False(Ui.Get<Button>(form, "btnDelete").Enabled);
    choice.SelectedItem = "Mes devis";
    Assert.Equal("1", Criterion(form, "textNumPS").Text);

    using var dialogs = new Dialogs { Answer = DialogResult.Yes };
    Ui.Get<Button>(form, "btnDelete").PerformClick();
    Assert.False(File.Exists(Models + "DevisList/Mes devis.json"));
    Assert.Equal(new[] { "Liste des devis" }, ((ComboBox)Criterion(form, "comboModelChoice")).Items.Cast<string>());
  }

  [Fact]
  public void SaveModel_WithAForbiddenCharacter_IsRefused()
  {
    using var form = Start();
    Criterion(form, "textModelName").Text = "Devis 2026/1";
    using var dialogs = new Dialogs();
    Ui.Get<Button>(form, "btnSave").PerformClick();
    Assert.StartsWith("Les caractères suivants ne sont pas autorisés", dialogs.Last);
    Assert.Single(Directory.GetFiles(Models + "DevisList"));
  }

  [Fact]
  public void ResetCriteria_RestoresThePrincipalModel()
  {
    using var form = Start();
    Criterion(form, "textNumPS").Text = "7";
    Ui.Get<Button>(form, "btnSave").PerformClick();
    Assert.Contains("\"searchvalue\": \"7\"", File.ReadAllText(Models + "DevisList/Liste des devis.json"));
    Ui.Get<Button>(form, "btnInitCriteria").PerformClick();
    Assert.Equal(File.ReadAllText(Models + "AllModels/Liste des devis.json"), File.ReadAllText(Models + "DevisList/Liste des devis.json"));
    Assert.Equal("", Criterion(form, "textNumPS").Text);
  }

  [Theory]
  [InlineData(0, "Liste des devis", 1)]
  [InlineData(4, "Synthèse - Statut et prédominan", 2)]
  public void Export_WritesTheResultsAndTheCriteria(int synthese, string sheet, int rows)
  {
    // A fourth quote, of no type, whose agreement runs late.
    using var form = Start(before: () => Reporting.Sql("INSERT INTO devisinfo VALUES (4, 1, 1, 104, 1, 0, 20260401, 20260401, 20260401, 0, 'Détartrage', " +
      "100, 0, 0, 0, 100, 100, to_tsvector('gid_dict', 'détartrage')); INSERT INTO financeinfo VALUES (3, 4, 2, 0, 20260410, 100, 0, 100, 100);"));
    if (synthese > 0) Synthese(form, synthese);
    Criterion(form, "textNumPS").Text = "1";
    ((ComboBox)Criterion(form, "comboDevisType")).SelectedIndex = 0;
    // The agreement's status is a criterion of the list, not of this synthese.
    var agreement = (ComboBox)Criterion(form, "comboStatusEF");
    if (agreement != null) agreement.SelectedIndex = 1;
    Reporting.Search(form);
    using var dialogs = new Dialogs(export =>
    {
      export.Controls.Find("textFileName", true)[0].Text = "Export test";
      ((Button)export.Controls.Find("btnOk", true)[0]).PerformClick();
    });
    Ui.Get<Button>(form, "btnExport").PerformClick();
    string file = Assert.Single(Directory.GetFiles(Host.C + "tmp/Export", "Export test *.xlsx"));
    using var book = new XLWorkbook(file);
    Assert.Equal(sheet, book.Worksheet(1).Name);
    Assert.Equal(rows + 1, book.Worksheet(1).RowsUsed().Count());
    var criteria = book.Worksheet("Critères de recherche").RowsUsed().Skip(1).ToDictionary(r => r.Cell(1).GetString(), r => r.Cell(2).GetString());
    Assert.Equal("1", criteria["N° du praticien"]);
    Assert.Equal("Non renseigné", criteria["Prédominance"]);
    if (agreement != null) Assert.Equal("En retard", criteria["Statut de l'entente"]);
  }

  [Fact]
  public void Chart_ShowsAmountsOrCounts_AndHidesASeries()
  {
    using var form = Start();
    Synthese(form, 1);
    Reporting.Search(form);
    Panel options = Ui.Get<Panel>(form, "chkLayoutPanel");
    var series = Ui.Get<LiveCharts.WinForms.CartesianChart>(form, "graphChart").Series;
    Assert.Equal(new[] { "Honoraires", "Montant versé", "Solde restant dû" }, series.Select(s => s.Title));
    Assert.Equal(new[] { 0, 1500, 3000, 0, 0 }, series[0].Values.Cast<int>());
    ((CheckBox)options.Controls["chkSeries1"]).Checked = false;
    Assert.Equal(System.Windows.Visibility.Collapsed, series[1].Visibility);

    ((RadioButton)options.Controls["groupBox1"].Controls["btnRadioDevis"]).Checked = true;
    series = Ui.Get<LiveCharts.WinForms.CartesianChart>(form, "graphChart").Series;
    Assert.Equal("Nombre de devis", Assert.Single(series).Title);
    Assert.Equal(new[] { 0, 1, 2, 0, 0 }, series[0].Values.Cast<int>());
    Assert.Equal(1, Ui.Get<ReportingDevis.Models.ReportObject>(form, "_reportObject").TableInfo.typegraph);
  }

  [Theory]
  [InlineData("radioList")]
  [InlineData("radioEF")]
  public void DoubleClickOnARow_OpensThePatientRecord(string searchType)
  {
    using var form = Start();
    Ui.Get<RadioButton>(form, searchType).Checked = true;
    Reporting.Search(form);
    DataRow row = ((DataTable)Grid(form).DataSource).Rows[1];
    var header = Grid(form).GetCellDisplayRectangle(-1, 1, false);
    using var dialogs = new Dialogs();
    Ui.Call(Grid(form), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, header.X + 5, header.Y + 5, 0));
    Assert.Equal($"Numpat={row["numpat"]} User={row["numps"]} PatientName={row["fullname"]} NumItem={row["numdevis"]} Module=WDEVIS.EXE \n",
      File.ReadAllText(Host.C + "wingid/CallGidPatient.calls"));
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void Close_SavesThePreferences()
  {
    var form = Start();
    Ui.Get<RadioButton>(form, "radioDetails").Checked = true;
    SplitContainer split = Ui.Get<SplitContainer>(form, "splitContainer1");
    split.SplitterDistance = 450;
    string distance = split.SplitterDistance.ToString();
    form.Close();
    Assert.Equal("3", Ini.IniReadValue("UserPreferences", "SearchType", Host.Prefs("ReportingDevis")));
    Assert.Equal(distance, Ini.IniReadValue("UserPreferences", "SplitterDistance", Host.Prefs("ReportingDevis")));
  }

  [Fact]
  public void Search_IsBehindTheLicence()
  {
    using var form = Start();
    using var dialogs = new Dialogs();
    Ui.Get<Button>(form, "btnRefresh").PerformClick();
    Assert.StartsWith("Vous n'avez pas encore la licence", dialogs.Last);
    Assert.Equal(0, Ui.Get<DataTable>(form, "_dataTable").Rows.Count);
  }

  [Fact]
  public void Search_OnADatabaseThatRefusesTheConnection_SaysSo()
  {
    using var form = Start("2");
    var messages = new List<string>();
    Reporting.Search(form, messages);
    Assert.Contains("gid2", Assert.Single(messages));
    Assert.False(Ui.Get<Button>(form, "btnExport").Enabled);
    Assert.True(Ui.Get<Button>(form, "btnRefresh").Enabled);
  }
}
