/*
 * Runs a search-and-report window over PostgreSQL. A JSON model file defines the criteria
 * controls, grid columns and chart settings. The user's entries become a SQL string, and the
 * result loads into one DataTable that is shown a hundred rows at a time, with column charts for
 * the synthesis views and an Excel export. The constructor and Load read preferences and JSON
 * configuration, then build the criteria panel and grid columns. Refresh copies control values
 * into the model, builds the query, fills the table on a worker thread and marshals back to
 * PopulateResults. _searchType and _syntheseType pick the model folder, query shape, totals and
 * chart everywhere.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Npgsql;
using System.Threading.Tasks;
using System.Windows.Forms;
using VIBlend.Utilities;
using VIBlend.WinForms.Controls;
using System.Diagnostics;
using Newtonsoft.Json;
using System.IO;
using GidControls;
using ReportingPTTT.Models;
using LiveCharts;
using LiveCharts.Wpf;
using System.Drawing.Printing;
using System.Windows.Media;
using ClosedXML.Excel;
using Font = System.Drawing.Font;
using Color = System.Drawing.Color;
using Pen = System.Drawing.Pen;
using Brushes = System.Windows.Media.Brushes;

namespace ReportingPTTT
{
    public partial class MainForm : Form
    {
        public nint WM_CLINIQUE = 7000;
        public nint WM_DEVIS = 7001;
        public nint MSG_REPORT_LINE = 8575;
        public const int WM_COMMAND = 0x0111;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr FindWindow(String lpWindowName, String lpCaptionName);

        /// <summary>
        /// Drive root taken from the assembly directory, three characters such as D:\, set by
        /// GetResearchInformation. Every configuration, model and helper path below is built by
        /// prefixing it, so it must be set before LoadConnectionInfo runs.
        /// </summary>
        private string _assemblyPath = "";
        /// <summary>
        /// Filled from the per-user schemaConfig.json. GetConnectionString reads its host, port and
        /// database name; if this is still null there, the result is an empty connection string.
        /// </summary>
        public ConnectionObject _connectionObject;
        /// <summary>
        /// Holds the code lists planStatus and devisType loaded from devis_info.json. The list
        /// boxes and combos are filled in the same order, so a control's selected index is also an
        /// index into these lists when the query, the charts and the export turn selections into
        /// codes.
        /// </summary>
        public DevisInfoObject _devisInfoObject;
        /// <summary>
        /// The model currently loaded from a JSON file: criteria values, grid column settings,
        /// layout of the criteria panel, chart options and export folder. SaveReportModelInfo
        /// serializes it back to a file.
        /// </summary>
        public ReportObject _reportObject;
        /// <summary>
        /// Names of the model files, without the .json extension, found in the current
        /// _modelFolder. LoadModelList rebuilds the list and UpdateModelList appends to it.
        /// </summary>
        public List<string> _listModels = new List<string>();
        /// <summary>
        /// Per-mode pairs of model names. Slot 0 is the model in use and slot 1 the principal one,
        /// which can't be deleted and which the reset button restores.
        /// </summary>
        public LastModelObject _lastModelObject;
        /// <summary>
        /// Set to false while code changes control values, so that
        /// comboModelChoice_SelectedIndexChanged and SearchType_Changed return early instead of
        /// reloading the model.
        /// </summary>
        public bool _doRefresh = true;

        /// <summary>
        /// 1 is synthesis, 2 is list and 3 is details, matching the Tag of radioSynthese, radioList
        /// and radioDetails. The value chooses the model folder, the SQL shape and whether a totals
        /// row is added.
        /// </summary>
        private int _searchType = 2; // 1, 2,3
        /// <summary>
        /// Which synthesis is shown when _searchType is 1, taken from the Tag of the context menu
        /// items. 1 groups by planstatus, 2 by typedevis, 3 by both, and 4 is the two-block global
        /// table, which has no chart.
        /// </summary>
        private int _syntheseType = 1; //1,2,3,4
        /// <summary>
        /// Sub-folder of the search model directory for the current mode. LoadModelList,
        /// LoadSearchDatas, save, delete and reset all build their file paths from it.
        /// </summary>
        private string _modelFolder = "DevisList";
        /// <summary>
        /// Grid column index last clicked for sorting, or -1 when there is none. A second click on
        /// the same column flips _sortOrder; a click on another column starts ascending.
        /// </summary>
        private int _sortedColumn = -1;
        private UserPreferences _userPrefs;
        private int _splitterDistance = 400;
        /// <summary>
        /// Index in _dataTable of the first row on the current page. It starts at 1 because row 0
        /// is the totals or header row, which GetRowsForPage copies onto every page separately. The
        /// page buttons move it by 100.
        /// </summary>
        private int _startRow = 1;
        /// <summary>
        /// Page count and 1-based current page shown in statusLabel. PopulateResults sets them
        /// after a new search, and the page buttons step them.
        /// </summary>
        private int _totalPage = 1;
        private int _currentPage = 0;
        /// <summary>
        /// Taken from the first command-line argument. When it is not zero it selects the user{n}
        /// configuration folder and is appended to the database name.
        /// </summary>
        public int _numUser = 0;
        /// <summary>
        /// Second command-line argument. It is the fallback user number for the licence section and
        /// for the patient launch when textNumPS is empty.
        /// </summary>
        public int _currentUser = 0;
        private SortOrder _sortOrder = SortOrder.Ascending;
        /// <summary>
        /// The whole result set. Row 0 is always special: it is the inserted totals row for list
        /// and details, or the first header row that the synthesis SQL itself returns. Sorting
        /// replaces this instance with a sorted copy.
        /// </summary>
        public DataTable _dataTable = new DataTable();
        /// <summary>
        /// Both strings are built on the UI thread in btnRefresh_Click before the worker starts,
        /// because building the query reads the criteria controls. GetDataSetAsync only reads them.
        /// </summary>
        private string _connectionString = "";
        private string _queryString = "";
        /// <summary>
        /// Chart bookkeeping shared by the graph methods: x labels, series names, the checked
        /// statuses, and the status and type codes whose positions map data rows to series and
        /// columns.
        /// </summary>
        private GraphItems _graphItems;
        /// <summary>
        /// Row positions of header rows in _dataTable. AddTotalRow records them for the global
        /// synthesis (sort_order 0 and 2), and GetRowsForPage colours the grid rows at these
        /// positions. Slot 0 is reset to 0 for every page.
        /// </summary>
        private int[] _lstindex = new int[] { 0, 0, 0 };

        /// <summary>
        /// One entry per chart series, in the same order as graphChart.Series. Each entry keeps
        /// both value lists, amounts and counts, so the chart can switch between them without
        /// rereading rows.
        /// </summary>
        private List<DevisST> _lstDevisST = new List<DevisST>();
        /// <summary>
        /// Runs the query on a thread-pool thread, loads the rows into _dataTable, then hands over
        /// to PopulateResults on the UI thread. Any failure, from connecting through to populating,
        /// only shows a message box, and the grid keeps showing its previous page.
        /// </summary>
        public async Task GetDataSetAsync()
        {
            await Task.Run(async () =>
            {
                try
                {
                    // Reset drops the previous rows and columns, and Load then fills from the
                    // reader.
                    _dataTable.Reset();
                    await using (var conn = new NpgsqlConnection(_connectionString))
                    {
                        await conn.OpenAsync();
                        using (var cmd = new NpgsqlCommand(_queryString, conn))
                        {
                            cmd.Prepare();
                            await using (var reader = await cmd.ExecuteReaderAsync())
                            {
                                // DataTable.Load takes its column names and types from the reader.
                                // The grid columns then bind by matching DataPropertyName to these
                                // names, which are the aliases chosen in the query.
                                _dataTable.Load(reader);
                                conn.Close();
                                // Invoke is synchronous: the worker waits here until
                                // PopulateResults has filled the grid and chart on the UI thread.
                                // So the awaiting btnRefresh_Click re-enables its buttons only
                                // after the results are shown. An exception thrown there comes
                                // back through Invoke into the catch below.
                                Invoke(new Action(() => { PopulateResults(true); }));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                }
            }).ConfigureAwait(true);
        }

        /// <summary>
        /// Fills in the totals for the current mode. For list and details it builds a new row whose
        /// numeric cells are DataTable.Compute sums and inserts it at index 0 at the very end, so
        /// none of the Compute calls counts it. For synthesis the SQL already returned the header
        /// rows; their cells are overwritten with sums, and every other row then gets its share of
        /// the count and its mean amount. The synthesis chart is refreshed first.
        /// </summary>
        private void AddTotalRow()
        {
            // Prepend a totals row
            DataRow tRow = null;
            // Cleared on every search. Only the global synthesis fills more than slot 0, and the
            // percentage loop below reads slot 0 as the header in every synthesis type.
            _lstindex[0] = _lstindex[1] = _lstindex[2] = 0;

            if (_searchType != 1) // not synthese
            {
                tRow = _dataTable.NewRow();
                // Rows.Count here is the number of data rows, since tRow is not in the table yet:
                // 250 rows give "Total : 250".
                tRow["fullname"] = "Total : " + _dataTable.Rows.Count;
            }

            if (_searchType == 2) // list
            {
                // compute total
                tRow["sort_order"] = 1;
                // The rate is recomputed from the summed columns instead of by summing per-row
                // rates. A summed benefit of 300 over a summed temps of 90 gives 300 / (90 / 60.0)
                // = 200.
                tRow["hourly_benefit"] = _dataTable.Compute("SUM(benefit)/(SUM(temps)/60.0)", string.Empty);
                tRow["temps"] = _dataTable.Compute("SUM(temps)", string.Empty);
                tRow["baseamo"] = _dataTable.Compute("SUM(baseamo)", string.Empty);
                tRow["rembamo"] = _dataTable.Compute("SUM(rembamo)", string.Empty);
                tRow["rembamc"] = _dataTable.Compute("SUM(rembamc)", string.Empty);
                tRow["partpat"] = _dataTable.Compute("SUM(partpat)", string.Empty);
                tRow["nonrembamo"] = _dataTable.Compute("SUM(nonrembamo)", string.Empty);
                // Benefit is rederived as summed totalptt minus summed structure and specific
                // costs, for example 1000 - (200 + 150 + 50 + 0) = 600. frais_specific just below
                // is the sum of the same three expense columns.
                tRow["benefit"] = _dataTable.Compute("SUM(totalptt)-(SUM(frais_structure)+SUM(expense_prothese)+SUM(expense_annexe1)+SUM(expense_annexe2))", string.Empty);
                tRow["frais_structure"] = _dataTable.Compute("SUM(frais_structure)", string.Empty);
                tRow["frais_specific"] = _dataTable.Compute("SUM(expense_prothese)+SUM(expense_annexe1)+SUM(expense_annexe2)", string.Empty);
                tRow["totalptt"] = _dataTable.Compute("SUM(totalptt)", string.Empty);
                tRow["expense_prothese"] = _dataTable.Compute("SUM(expense_prothese)", string.Empty);
                tRow["expense_annexe1"] = _dataTable.Compute("SUM(expense_annexe1)", string.Empty);
                tRow["expense_annexe2"] = _dataTable.Compute("SUM(expense_annexe2)", string.Empty);
                tRow["cost_ptt"] = _dataTable.Compute("SUM(cost_ptt)", string.Empty);
            }
            else if (_searchType == 3) // details
            {
                // As in the list branch, the totals row gets sort_order 1.
                // dataGridView1_ColumnHeaderMouseClick sorts with "sort_order DESC" ahead of the
                // chosen column, so this row stays first as long as the data rows carry a lower
                // sort_order.
                tRow["sort_order"] = 1;
                tRow["temps"] = _dataTable.Compute("SUM(temps)", string.Empty);
                tRow["prix"] = _dataTable.Compute("SUM(prix)", string.Empty);
                tRow["base_amo"] = _dataTable.Compute("SUM(base_amo)", string.Empty);
                tRow["remb_amo"] = _dataTable.Compute("SUM(remb_amo)", string.Empty);
                tRow["remb_amc"] = _dataTable.Compute("SUM(remb_amc)", string.Empty);
                tRow["part_assure"] = _dataTable.Compute("SUM(part_assure)", string.Empty);
                tRow["nremb_amo"] = _dataTable.Compute("SUM(nremb_amo)", string.Empty);
            }
            else if (_searchType == 1) // synthese
            {
                // The chart is loaded from the rows before any header cell is written. Both
                // loaders skip row 0, so its values don't matter to them. The global view, type 4,
                // has no chart.
                if (_syntheseType == 3)
                    LoadTypeStatusPTTGraph(_reportObject.TableInfo.typegraph);
                else if (_syntheseType != 4)
                    LoadPTTStatusGraph(-1);

                if (_syntheseType != 4)
                {
                    // Row 0 is the "Total" row from the first SELECT, and its numeric cells arrive
                    // null. Compute's SUM ignores null cells, so each sum covers the data rows
                    // only. The order of these lines matters: each derived cell is computed before
                    // the columns it reads are written into row 0; otherwise row 0's own value
                    // would be counted twice.
                    _dataTable.Rows[0]["nb_ptt"] = _dataTable.Compute("SUM(nb_ptt)", string.Empty);
                    _dataTable.Rows[0]["total_hourlybenefit"] = _dataTable.Compute("SUM(total_benefit)/(SUM(total_temps)/60.0)", string.Empty);
                    _dataTable.Rows[0]["total_temps"] = _dataTable.Compute("SUM(total_temps)", string.Empty);
                    _dataTable.Rows[0]["total_benefit"] = _dataTable.Compute("SUM(total)-(SUM(total_structure)+SUM(total_prothese)+SUM(total_annexe1)+SUM(total_annexe2))", string.Empty);
                    _dataTable.Rows[0]["total_structure"] = _dataTable.Compute("SUM(total_structure)", string.Empty);
                    _dataTable.Rows[0]["total_fraisspecific"] = _dataTable.Compute("SUM(total_prothese)+SUM(total_annexe1)+SUM(total_annexe2)", string.Empty);
                    _dataTable.Rows[0]["total"] = _dataTable.Compute("SUM(total)", string.Empty);
                    _dataTable.Rows[0]["total_prothese"] = _dataTable.Compute("SUM(total_prothese)", string.Empty);
                    _dataTable.Rows[0]["total_annexe1"] = _dataTable.Compute("SUM(total_annexe1)", string.Empty);
                    _dataTable.Rows[0]["total_annexe2"] = _dataTable.Compute("SUM(total_annexe2)", string.Empty);
                    _dataTable.Rows[0]["total_cost"] = _dataTable.Compute("SUM(total_cost)", string.Empty);
                }
                else
                {
                    // nPos counts the header rows found so far. index is the position of the
                    // current row in _dataTable.
                    int nPos = 0;
                    int index = 0;
                    // Empty clones with the same columns, one for the status block and one for the
                    // type block, so each header can be summed with Compute over its own rows
                    // only.
                    DataTable dtStatus = _dataTable.Clone();
                    DataTable dtType = _dataTable.Clone();
                    // This splits the rows into the two groups, so each header is summed over its
                    // own block only. The header rows are never copied into dtStatus or dtType.
                    foreach (DataRow row in _dataTable.Rows)
                    {
                        int iOrder = Convert.ToInt32(row["sort_order"]);

                        if (iOrder == 0 || iOrder == 2)
                        {
                            // With the expected four-block result, slot 0 gets the status header's
                            // index (0) and slot 1 gets the type header's index, for example 5
                            // when four status rows come before it.
                            _lstindex[nPos++] = index;
                        }
                        else
                        {
                            Object[] array1 = new Object[row.ItemArray.Length];
                            // The values are copied into a new array because a DataRow belongs to
                            // one table and cannot be added to dtStatus or dtType directly.
                            Array.ConstrainedCopy(row.ItemArray, 0, array1, 0, array1.Length);
                            if (iOrder == 1)
                                dtStatus.Rows.Add(array1);
                            else if (iOrder == 3)
                                dtType.Rows.Add(array1);
                        }
                        ++index;
                    }

                    // Same derived-before-source order as for the single header above. The sums
                    // come from the block's own table, so each header reflects only its block.
                    _dataTable.Rows[_lstindex[0]]["nb_ptt"] = dtStatus.Compute("SUM(nb_ptt)", string.Empty);
                    _dataTable.Rows[_lstindex[0]]["total_hourlybenefit"] = dtStatus.Compute("SUM(total_benefit)/(SUM(total_temps)/60.0)", string.Empty);
                    _dataTable.Rows[_lstindex[0]]["total_temps"] = dtStatus.Compute("SUM(total_temps)", string.Empty);
                    _dataTable.Rows[_lstindex[0]]["total_benefit"] = dtStatus.Compute("SUM(total)-(SUM(total_structure)+SUM(total_prothese)+SUM(total_annexe1)+SUM(total_annexe2))", string.Empty);
                    _dataTable.Rows[_lstindex[0]]["total_structure"] = dtStatus.Compute("SUM(total_structure)", string.Empty);
                    _dataTable.Rows[_lstindex[0]]["total_fraisspecific"] = dtStatus.Compute("SUM(total_prothese)+SUM(total_annexe1)+SUM(total_annexe2)", string.Empty);
                    _dataTable.Rows[_lstindex[0]]["total"] = dtStatus.Compute("SUM(total)", string.Empty);
                    _dataTable.Rows[_lstindex[0]]["total_prothese"] = dtStatus.Compute("SUM(total_prothese)", string.Empty);
                    _dataTable.Rows[_lstindex[0]]["total_annexe1"] = dtStatus.Compute("SUM(total_annexe1)", string.Empty);
                    _dataTable.Rows[_lstindex[0]]["total_annexe2"] = dtStatus.Compute("SUM(total_annexe2)", string.Empty);
                    _dataTable.Rows[_lstindex[0]]["total_cost"] = dtStatus.Compute("SUM(total_cost)", string.Empty);

                    _dataTable.Rows[_lstindex[1]]["nb_ptt"] = dtType.Compute("SUM(nb_ptt)", string.Empty);
                    _dataTable.Rows[_lstindex[1]]["total_hourlybenefit"] = dtType.Compute("SUM(total_benefit)/(SUM(total_temps)/60.0)", string.Empty);
                    _dataTable.Rows[_lstindex[1]]["total_temps"] = dtType.Compute("SUM(total_temps)", string.Empty);
                    _dataTable.Rows[_lstindex[1]]["total_benefit"] = dtType.Compute("SUM(total)-(SUM(total_structure)+SUM(total_prothese)+SUM(total_annexe1)+SUM(total_annexe2))", string.Empty);
                    _dataTable.Rows[_lstindex[1]]["total_structure"] = dtType.Compute("SUM(total_structure)", string.Empty);
                    _dataTable.Rows[_lstindex[1]]["total_fraisspecific"] = dtType.Compute("SUM(total_prothese)+SUM(total_annexe1)+SUM(total_annexe2)", string.Empty);
                    _dataTable.Rows[_lstindex[1]]["total"] = dtType.Compute("SUM(total)", string.Empty);
                    _dataTable.Rows[_lstindex[1]]["total_prothese"] = dtType.Compute("SUM(total_prothese)", string.Empty);
                    _dataTable.Rows[_lstindex[1]]["total_annexe1"] = dtType.Compute("SUM(total_annexe1)", string.Empty);
                    _dataTable.Rows[_lstindex[1]]["total_annexe2"] = dtType.Compute("SUM(total_annexe2)", string.Empty);
                    _dataTable.Rows[_lstindex[1]]["total_cost"] = dtType.Compute("SUM(total_cost)", string.Empty);
                }

                // Each header's count and total then drive the per-row shares. The header gets
                // percent 1.0 and mean total/count. Each matching row gets its nb_ptt divided by
                // the header count, and its own total divided by its own count. A header count of
                // 40 and a row with count 10 and total 5000 give percent 0.25 and mean 500.
                double total, total_nbdevis, percent, moyen;
                int rowCnt = 0;
                int rowOrder = 0;
                // The global view has two groups, status rows with sort_order 1 and type rows with
                // sort_order 3. The other types have a single group that covers every row.
                int loopcnt = (_syntheseType == 4) ? 2 : 1;
                string sortordercolumn = _syntheseType == 4 ? "sort_order" : "indexnb";

                for (int i = 0; i < loopcnt; ++i)
                {
                    // rowCnt -1 means every row, so for types 1 to 3 the value read into rowOrder
                    // is never used. For type 4 a row is updated only when its sort_order is 1 in
                    // the first pass or 3 in the second, which also skips the second header with
                    // sort_order 2.
                    rowCnt = (i == 0) ? 1 : 3;
                    if (_syntheseType != 4)
                        rowCnt = -1;

                    // TryParse leaves 0 when the cell is null or not numeric.
                    double.TryParse(_dataTable.Rows[_lstindex[i]]["nb_ptt"].ToString(), out total_nbdevis);
                    double.TryParse(_dataTable.Rows[_lstindex[i]]["total"].ToString(), out total);
                    _dataTable.Rows[_lstindex[i]]["nbptt_percent"] = 1.0;
                    _dataTable.Rows[_lstindex[i]]["moyen_total"] = total / total_nbdevis;

                    // Starts at 1 so that the first header, whose values were just set, is left
                    // alone.
                    for (int cnt = 1; cnt < _dataTable.Rows.Count; ++cnt)
                    {
                        if (_syntheseType != 3)
                        {
                            int.TryParse(_dataTable.Rows[cnt][sortordercolumn].ToString(), out rowOrder);
                        }

                        if (rowCnt == -1 || rowOrder == rowCnt)
                        {
                            double.TryParse(_dataTable.Rows[cnt]["nb_ptt"].ToString(), out percent);
                            double.TryParse(_dataTable.Rows[cnt]["total"].ToString(), out moyen);
                            moyen /= percent;
                            percent /= total_nbdevis;

                            _dataTable.Rows[cnt]["nbptt_percent"] = percent;
                            _dataTable.Rows[cnt]["moyen_total"] = moyen;
                        }
                    }
                }
            }

            // Inserted last, after all Compute calls, so the totals row never adds to its own
            // sums.
            if ((int)_searchType != 1)
                _dataTable.Rows.InsertAt(tRow, 0); // Put front
        }

        /// <summary>
        /// Shows _dataTable in the grid. With bAdd true (a new search) it first adds totals and
        /// computes the page count; with false (paging) it only redraws the page at _startRow.
        /// iOffset is the number of header rows the query itself returns: 0 for list and details, 1
        /// for synthesis types 1 to 3 and 2 for the global view. So data exists only when
        /// Rows.Count is greater than iOffset.
        /// </summary>
        private void PopulateResults(bool bAdd)
        {
            var iOffset = _searchType != 1 ? 0 : (_searchType == 1 && _syntheseType != 4) ? 1 : 2;

            if (_dataTable.Rows.Count > iOffset)
            {
                if (bAdd)
                {
                    AddTotalRow();
                    // Page count over the data rows, leaving out row 0. 251 rows after AddTotalRow
                    // give 250 / 100 = 2, plus 1 for the remaining 50, so 3 pages.
                    _totalPage = (_dataTable.Rows.Count - 1) / 100;
                    if ((_dataTable.Rows.Count - 1) % 100 > 0)
                        ++_totalPage;
                    _currentPage = 1;
                }
                GetRowsForPage();
                // For list and details row 0 is the added totals row, so there are Count - 1 data
                // rows. For synthesis it is Count - iOffset: 6 rows with two headers report 4.
                statusLabel.Text =
                    $"{((iOffset == 0) ? (_dataTable.Rows.Count - 1) : (_dataTable.Rows.Count - iOffset))} lignes correspondent à la recherche - Page : {_currentPage}/{_totalPage}";
            }
            else
            {
                // With no data, the grid's bound page table is emptied and the synthesis chart is
                // redrawn from the header-only table, so all its columns drop to zero.
                statusLabel.Text = "0 ligne correspond à la recherche";
                DataTable table = dataGridView1.DataSource as DataTable;
                if (table != null)
                    table.Clear();
                dataGridView1.Refresh();

                if (_searchType == 1)
                {
                    if (_syntheseType == 3)
                        LoadTypeStatusPTTGraph(_reportObject.TableInfo.typegraph);
                    else if (_syntheseType != 4)
                        LoadPTTStatusGraph(-1);
                }
            }

            if (bAdd)
            {
                // Next is enabled only when there are more than 100 data rows. Previous stays off
                // because a new search starts on page 1.
                btnNext.Enabled = (_dataTable.Rows.Count - 1 > 100);
                btnPrevious.Enabled = false;
                btnExport.Enabled = (_dataTable.Rows.Count > iOffset);
            }
        }

        /// <summary>
        /// Builds the page table that is bound to the grid: up to 100 rows from _startRow, preceded
        /// by a copy of row 0, so the totals or header row heads every page. Binding a fresh table
        /// each time leaves _dataTable untouched by the grid. Header rows are then given a
        /// highlight style of their own.
        /// </summary>
        private void GetRowsForPage()
        {
            var row = _dataTable.Rows[0];
            dataGridView1.SuspendLayout();
            int startrow = _startRow;
            // When the table holds only its header row, Skip(1) would leave nothing, and
            // CopyToDataTable throws InvalidOperationException on an empty sequence. So the page
            // starts at row 0 instead.
            if ((_searchType == 1) && (_dataTable.Rows.Count == 1))
                startrow = 0;

            // With _startRow 101 the page holds _dataTable rows 101 to 200.
            DataTable wTable = _dataTable.AsEnumerable().Skip(startrow).Take(100).CopyToDataTable();
            DataRow nRow = wTable.NewRow();
            // The values are copied into a row created by wTable, because a DataRow can only be
            // added to the table that created it.
            nRow.ItemArray = (row.ItemArray.Clone() as object[]);
            wTable.Rows.InsertAt(nRow, 0); // Put front
            dataGridView1.DataSource = wTable;

            // On every page the copied header sits at grid row 0. On the first page of the global
            // view the second header keeps the index AddTotalRow recorded, because the copy at 0
            // takes the place of the skipped row 0, so grid rows match _dataTable rows one for
            // one.
            _lstindex[0] = 0;
            if (dataGridView1.Rows.Count > 0)
            {
                Color[] rowColors = new[]
                {
                    Color.FromArgb(255, 190, 159),
                    Color.FromArgb(0, 171, 253),
                    Color.FromArgb(102, 204, 0)
                };
                // Two highlighted rows only for the global view; every other view highlights only
                // the top row.
                int rowCount = (_searchType == 1 && _syntheseType == 4) ? 2 : 1;

                for (int i = 0; i < rowCount; ++i)
                {
                    var dataGridViewRow = dataGridView1.Rows[_lstindex[i]];
                    // A style of its own: on Mono the rows share the row template's style.
                    dataGridViewRow.DefaultCellStyle = new DataGridViewCellStyle(dataGridViewRow.DefaultCellStyle);
                    dataGridViewRow.DefaultCellStyle.BackColor = rowColors[i];
                    dataGridViewRow.DefaultCellStyle.ForeColor = Color.Black;
                    dataGridViewRow.DefaultCellStyle.Font = new Font("Segoe UI Semibold", 13F, FontStyle.Bold);
                }
            }
            dataGridView1.ResumeLayout(true);
        }

        /// <summary>
        /// Sorts the full result set, not just the page. The DataView sort is applied, _dataTable
        /// is replaced by the sorted copy, and the current page is redrawn at the same _startRow.
        /// The "sort_order DESC" prefix keeps the highest sort_order row at index 0, where
        /// GetRowsForPage expects the totals row. Synthesis results are not re-sorted.
        /// </summary>
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (_searchType == 1)
                return;

            if (_dataTable.Rows.Count < 1)
                return;

            if (e.ColumnIndex == _sortedColumn)
            {
                if (_sortOrder == SortOrder.Ascending)
                    _sortOrder = SortOrder.Descending;
                else
                    _sortOrder = SortOrder.Ascending;
            }
            else
            {
                _sortedColumn = e.ColumnIndex;
                _sortOrder = SortOrder.Ascending;
            }

            // DataPropertyName is the query's column name, which is what DataView.Sort needs; the
            // header text is only for display.
            string sortexp = "sort_order DESC, " + dataGridView1.Columns[_sortedColumn].DataPropertyName;
            sortexp += (_sortOrder == SortOrder.Descending) ? " DESC" : " ASC";

            _dataTable.DefaultView.Sort = sortexp;
            // ToTable copies the rows in view order, so paging by position follows the new sort.
            _dataTable = _dataTable.DefaultView.ToTable();
            GetRowsForPage();
        }

        /// <summary>
        /// Raised when a bound value can't be formatted or parsed for the column's ValueType or
        /// Format. Setting ThrowException to false keeps the grid painting without raising the
        /// exception.
        /// </summary>
        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Suppress error
            e.ThrowException = false;
        }

        /// <summary>
        /// Grid row 0 is the totals or header row. Clearing the selection whenever it becomes
        /// current keeps it from showing as selected, so it keeps its highlight colours.
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            if (dataGridView1.CurrentRow != null && dataGridView1.CurrentRow.Index == 0)
            {
                dataGridView1.ClearSelection();
            }
        }

        /// <summary>
        /// Double-clicking the row header of a data row opens that row's patient; the totals row at
        /// index 0 is excluded. The page table must hold non-null numps, numpat, numpttt and
        /// fullname, since Convert.ToInt32 throws on DBNull. These must be among the model's
        /// columns, shown or hidden, because the query selects only those.
        /// </summary>
        private void dataGridView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (_searchType == 1)
                return;

            DataGridView.HitTestInfo hitTest = dataGridView1.HitTest(e.X, e.Y);
            // RowIndex > 0 also rules out the column header row, whose hit-test row index is -1.
            if ((e.Button == MouseButtons.Left) && (hitTest.Type == DataGridViewHitTestType.RowHeader) && (hitTest.RowIndex > 0))
            {
                int iRowIndex = hitTest.RowIndex;
                DataTable table = dataGridView1.DataSource as DataTable;
                if (table != null)
                {
                    // The grid row index and the page-table index match because the grid never
                    // sorts on its own; sorting rebuilds the bound table instead.
                    if (iRowIndex < table.Rows.Count)
                    {
                        DataRow row = table.Rows[iRowIndex];
                        int numPS = 0;
                        numPS = Convert.ToInt32(row["numps"]);
                        int numPat = Convert.ToInt32(row["numpat"]);
                        int idPatInf = Convert.ToInt32(row["numpttt"]);
                        string fullName = (string)row["fullname"];
                        LaunchProcess(numPS, numPat, idPatInf, fullName);
                    }
                }
            }
        }
        /// <summary>
        /// Passes a patient to another program through an INI file. It writes the patient number,
        /// user, name, item and a zero window handle, then runs the helper executable from the
        /// application folder, hidden, and waits for it to exit. It then reads the handle entry
        /// back. The UI thread is blocked during the wait.
        /// </summary>
        public void LaunchProcess(int numps, int numpat, int numitem, string patname)
        {
            // Rows without a positive patient number do nothing.
            if (numpat <= 0)
                return;

            IniFile iniFile = new IniFile();
            string iniFilePath = @"c:\tmp\agenda.inf";

            var textNumPS = searchTableLayoutPanel.Controls["textNumPS"] as TextBox;
            iniFile.IniWriteValue("Patient_info", "Numpat", numpat.ToString(), iniFilePath);
            // User fallback order: the row's numps when it is positive, else the textNumPS
            // criterion, else _currentUser. numps 0 with textNumPS "12" writes 12. textNumPS is
            // only read when numps is not positive.
            iniFile.IniWriteValue("Patient_info", "User", (numps > 0) ? numps.ToString() : (textNumPS.Text.Trim().Length > 0) ? textNumPS.Text.Trim() : _currentUser.ToString(), iniFilePath);
            iniFile.IniWriteValue("Patient_info", "PatientName", patname, iniFilePath);
            iniFile.IniWriteValue("Patient_info", "NumItem", numitem.ToString(), iniFilePath);
            iniFile.IniWriteValue("Patient_info", "Hwnd", "0", iniFilePath);
            iniFile.IniWriteValue("Patient_info", "Module", "PLANTRAITEMENT.EXE", iniFilePath);

            Process pfile = new Process();
            string exePath = $"{_assemblyPath}wingid\\CallGidPatient.exe";
            pfile.StartInfo.FileName = exePath;
            pfile.StartInfo.Arguments = "";
            pfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            pfile.Start();
            pfile.WaitForExit();
            pfile.Dispose();

            // The Hwnd entry, written as "0" above, is read back into the same variable after the
            // helper exits. The warning appears only if it is now empty.
            iniFilePath = iniFile.IniReadValue("Patient_info", "Hwnd", iniFilePath);
            if (iniFilePath.Length <= 0)
            {
                MessageBox.Show("Veuillez ouvrir le programme \"Dossier des patients\" de GiD.", "Erreur", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// Rebuilds the criteria panel from the model. Row and column styles come from TableInfo,
        /// then one control is added per entry in each info list, placed at its row and column with
        /// its span. Controls take their names from the model because all later code finds them
        /// with Controls[name]; a name missing from the model makes those lookups return null. Any
        /// exception shows a message and leaves the panel partly built.
        /// </summary>
        private void CreateTableControls(bool hasToCreateChkBox)
        {
            try
            {
                searchTableLayoutPanel.SuspendLayout();
                searchTableLayoutPanel.Controls.Clear();
                searchTableLayoutPanel.ResumeLayout(false);
                searchTableLayoutPanel.RowStyles.Clear();
                searchTableLayoutPanel.ColumnStyles.Clear();
                searchTableLayoutPanel.RowCount = _reportObject.TableInfo.rows;
                searchTableLayoutPanel.ColumnCount = _reportObject.TableInfo.columns;

                foreach (int rowHeight in _reportObject.TableInfo.rowstyle)
                {
                    // A height of 0 means the default RowStyle, which is AutoSize; any other value
                    // is an absolute pixel size. For rowstyle [0, 30] the first row fits its
                    // content and the second is 30 pixels high.
                    searchTableLayoutPanel.RowStyles.Add(rowHeight == 0 ? new RowStyle() : new RowStyle(SizeType.Absolute, rowHeight));
                }

                foreach (int columnWidth in _reportObject.TableInfo.columnstyle)
                {
                    // Same rule for widths: 0 gives the default auto-sized ColumnStyle, any other
                    // value a fixed pixel width.
                    searchTableLayoutPanel.ColumnStyles.Add(columnWidth == 0 ? new ColumnStyle() : new ColumnStyle(SizeType.Absolute, columnWidth));
                }

                // Labels
                foreach (var labelInfo in _reportObject.LabelInfo)
                {
                    var label = new Label();
                    label.SuspendLayout();
                    label.Name = labelInfo.name;
                    label.Text = labelInfo.text;
                    // Anchor, font style, alignment and similar settings are stored in the model
                    // as the integer values of their enums and cast back here.
                    label.Anchor = (AnchorStyles)labelInfo.anchor;
                    label.AutoSize = labelInfo.autosize;
                    // Without a font name the label keeps the font inherited from the panel.
                    if (!string.IsNullOrEmpty(labelInfo.fontname))
                        label.Font = new Font(labelInfo.fontname, Convert.ToSingle(labelInfo.fontsize), (FontStyle)labelInfo.fontstyle, GraphicsUnit.Point);
                    label.TextAlign = (ContentAlignment)labelInfo.textalign;
                    label.Size = new Size(labelInfo.width, labelInfo.height);
                    searchTableLayoutPanel.Controls.Add(label, labelInfo.column, labelInfo.row);
                    label.ResumeLayout(false);
                    searchTableLayoutPanel.SetColumnSpan(label, labelInfo.columnspan);
                }

                // Text boxes
                foreach (var textInfo in _reportObject.TextInfo)
                {
                    var textBox = new TextBox();
                    textBox.SuspendLayout();
                    textBox.Name = textInfo.name;
                    textBox.Text = textInfo.text;
                    textBox.Anchor = (AnchorStyles)textInfo.anchor;
                    textBox.AutoSize = textInfo.autosize;
                    textBox.TextAlign = (HorizontalAlignment)textInfo.textalign;
                    textBox.Size = new Size(textInfo.width, textInfo.height);
                    // pressevent 1 restricts typing to digits and 2 to digits plus one dot; other
                    // values add no filter.
                    if (textInfo.pressevent == 2)
                        textBox.KeyPress += textBoxDecimal_KeyPress;
                    if (textInfo.pressevent == 1)
                        textBox.KeyPress += textBoxNumber_KeyPress;
                    searchTableLayoutPanel.Controls.Add(textBox, textInfo.column, textInfo.row);
                    textBox.ResumeLayout(false);
                    searchTableLayoutPanel.SetColumnSpan(textBox, textInfo.columnspan);
                }

                // Date pickers
                foreach (var dateInfo in _reportObject.DateInfo)
                {
                    var datePicker = new DateTimePicker();
                    datePicker.SuspendLayout();
                    datePicker.Name = dateInfo.name;
                    datePicker.Checked = dateInfo.ischecked;
                    // 3 is not a DateTimePickerFormat value (Long is 1, Short 2, Time 4, Custom
                    // 8). The model uses it to ask for a short-format picker that can't go earlier
                    // than the moment the panel was built.
                    if (dateInfo.format == 3)
                        datePicker.MinDate = DateTime.Now;
                    datePicker.Format = (dateInfo.format == 3) ? DateTimePickerFormat.Short : (DateTimePickerFormat)dateInfo.format;
                    datePicker.ShowCheckBox = dateInfo.showcheck;
                    datePicker.Size = new Size(dateInfo.width, dateInfo.height);
                    searchTableLayoutPanel.Controls.Add(datePicker, dateInfo.column, dateInfo.row);
                    datePicker.ResumeLayout(false);
                }

                // List boxes
                foreach (var listInfo in _reportObject.ListInfo)
                {
                    var listBox = new ListBox();
                    listBox.SuspendLayout();
                    listBox.Name = listInfo.name;
                    listBox.Anchor = (AnchorStyles)listInfo.anchor;
                    listBox.ItemHeight = listInfo.itemheight;
                    listBox.MultiColumn = listInfo.multicolumn;
                    listBox.SelectionMode = (SelectionMode)listInfo.selectionmode;
                    listBox.Size = new Size(listInfo.width, listInfo.height);
                    searchTableLayoutPanel.Controls.Add(listBox, listInfo.column, listInfo.row);
                    listBox.ResumeLayout(false);
                    searchTableLayoutPanel.SetColumnSpan(listBox, listInfo.columnspan);
                }

                // Combo boxes
                foreach (var comboInfo in _reportObject.ComboInfo)
                {
                    var comboBox = new ComboBox();
                    comboBox.SuspendLayout();
                    comboBox.Name = comboInfo.name;
                    comboBox.Anchor = (AnchorStyles)comboInfo.anchor;
                    comboBox.FormattingEnabled = comboInfo.enableformat;
                    comboBox.DropDownStyle = (ComboBoxStyle)comboInfo.dropdownstyle;
                    comboBox.DropDownHeight = comboInfo.dropdownheight;
                    comboBox.Size = new Size(comboInfo.width, comboInfo.height);
                    // Only the model chooser gets a handler; changing it loads another model file
                    // of the same mode.
                    if (comboInfo.name == "comboModelChoice")
                        comboBox.SelectedIndexChanged += comboModelChoice_SelectedIndexChanged;
                    searchTableLayoutPanel.Controls.Add(comboBox, comboInfo.column, comboInfo.row);
                    comboBox.ResumeLayout(false);
                    searchTableLayoutPanel.SetColumnSpan(comboBox, comboInfo.columnspan);
                }

                // Check boxes
                if (_reportObject.CheckInfo != null)
                {
                    foreach (var checkInfo in _reportObject.CheckInfo)
                    {
                        var checkBox = new CheckBox();
                        checkBox.SuspendLayout();
                        checkBox.Name = checkInfo.name;
                        checkBox.Text = checkInfo.text;
                        checkBox.AutoSize = checkInfo.autosize;
                        checkBox.UseVisualStyleBackColor = checkInfo.usevisual;
                        checkBox.MinimumSize = new Size(0, 21);
                        checkBox.Size = new Size(checkInfo.width, checkInfo.height);
                        checkBox.CheckedChanged += (checkInfo.name == "checkEFNo") ? new EventHandler(checkEFNo_CheckedChanged) : new EventHandler(checkEFYes_CheckedChanged);
                        searchTableLayoutPanel.Controls.Add(checkBox, checkInfo.column, checkInfo.row);
                        checkBox.ResumeLayout(false);
                        searchTableLayoutPanel.SetColumnSpan(checkBox, checkInfo.columnspan);
                    }
                }

                // Radio buttons
                if (_reportObject.RadioInfo != null)
                {
                    foreach (var radioInfo in _reportObject.RadioInfo)
                    {
                        var radioButton = new GCRadioButton();
                        radioButton.SuspendLayout();
                        radioButton.Name = radioInfo.name;
                        radioButton.Text = radioInfo.text;
                        radioButton.AutoSize = radioInfo.autosize;
                        radioButton.UseVisualStyleBackColor = radioInfo.usevisual;
                        radioButton.Size = new Size(radioInfo.width, radioInfo.height);
                        radioButton.CheckedColor = Color.LawnGreen;
                        radioButton.UnCheckedColor = Color.Gray;
                        // A radio named checkEFNo gets the handler that hides the related controls
                        // and unchecks checkEFYes. Every other radio gets the handler that
                        // unchecks checkEFNo when it becomes checked.
                        radioButton.CheckedChanged += (radioInfo.name == "checkEFNo") ? new EventHandler(checkEFNo_CheckedChanged) : new EventHandler(checkEFYes_CheckedChanged);
                        searchTableLayoutPanel.Controls.Add(radioButton, radioInfo.column, radioInfo.row);
                        radioButton.ResumeLayout(false);
                        searchTableLayoutPanel.SetColumnSpan(radioButton, radioInfo.columnspan);
                    }
                }

                // Buttons
                foreach (var buttonInfo in _reportObject.ButtonInfo)
                {
                    var button = new vButton();
                    button.SuspendLayout();
                    button.AllowAnimations = buttonInfo.animation;
                    button.Anchor = (AnchorStyles)buttonInfo.anchor;
                    button.AutoSize = buttonInfo.autosize;
                    button.BackColor = Color.Transparent;
                    button.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
                    button.Name = buttonInfo.name;
                    button.RoundedCornersMask = (byte)buttonInfo.round;
                    button.Size = new Size(buttonInfo.width, buttonInfo.height);
                    button.Text = buttonInfo.text;
                    button.UseVisualStyleBackColor = buttonInfo.visualstyle;
                    button.VIBlendTheme = (VIBLEND_THEME)buttonInfo.theme;
                    button.Click += tableButton_Click;
                    // A button with a parent name goes inside the named Panel instead of a grid
                    // cell. That control must already be in the panel and must be a Panel;
                    // otherwise the cast gives null, the exception lands in the catch, and later
                    // buttons are not added.
                    if (string.IsNullOrEmpty(buttonInfo.parent))
                    {
                        searchTableLayoutPanel.Controls.Add(button, buttonInfo.column, buttonInfo.row);
                        searchTableLayoutPanel.SetColumnSpan(button, buttonInfo.columnspan);
                    }
                    else
                    {
                        (searchTableLayoutPanel.Controls[buttonInfo.parent] as Panel).Controls.Add(button);
                    }
                    button.ResumeLayout(false);
                }

                searchTableLayoutPanel.PerformLayout();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// Looks a status up by its code value in planStatus. An empty name and an unknown code
        /// both give "Non renseigné".
        /// </summary>
        private string GetStatusName(int whichStatus)
        {
            foreach (var status in _devisInfoObject.planStatus)
            {
                if (status.value == whichStatus)
                    return string.IsNullOrEmpty(status.name) ? "Non renseigné" : status.name;
            }

            return "Non renseigné";
        }

        /// <summary>
        /// Works only for synthesis type 3. Reads the saved criteria, not the controls, for
        /// listPTTStatus and comboPTTType and rebuilds the chart's lookup lists: lstStatusNb gives
        /// the status code behind each series, lstTypeNb and xLabels the type behind each column.
        /// Returns true when the chosen statuses differ from last time. hasToInitGraph is also set
        /// when the type choice changed, which tells the caller to rebuild the series.
        /// </summary>
        public bool GetSelectedStatusAndTypePTT(ref bool hasToInitGraph)
        {
            if (_searchType != 1 || (_searchType == 1 && _syntheseType != 3))
                return false;

            List<int> lstChecked = new List<int>();
            bool bChanged = false;

            foreach (var gidControl in _reportObject.searchcriteria.gidcontrols)
            {
                if (gidControl.name == "listPTTStatus")
                {
                    _graphItems.lstStatusNb.Clear();
                    if (gidControl.searchvalue.Length > 0)
                    {
                        // A selection such as "0,2" is a list of indexes into planStatus:
                        // lstChecked gets 0 and 2, and lstStatusNb gets the codes at those
                        // positions.
                        foreach (string item in gidControl.searchvalue.Split(','))
                        {
                            int index = Convert.ToInt32(item);
                            lstChecked.Add(index);
                            _graphItems.lstStatusNb.Add(_devisInfoObject.planStatus[index].value);
                        }
                    }
                    else
                    {
                        // With nothing selected, every status becomes a series, and lstChecked is
                        // filled with the status values.
                        foreach (var status in _devisInfoObject.planStatus)
                        {
                            _graphItems.lstStatusNb.Add(status.value);
                            lstChecked.Add(status.value);
                        }
                    }

                    // The comparison is order-sensitive, so the same statuses in another order
                    // count as a change. The first search counts as one too when statuses are
                    // found, since lstChecked starts empty.
                    if (lstChecked.Count != _graphItems.lstChecked.Count)
                        bChanged = true;
                    else if (!lstChecked.SequenceEqual(_graphItems.lstChecked))
                        bChanged = true;
                }
                else if (gidControl.name == "comboPTTType")
                {
                    _graphItems.xLabels.Clear();
                    _graphItems.lstTypeNb.Clear();
                    if (gidControl.searchvalue.Length > 0)
                    {
                        int index = Convert.ToInt32(gidControl.searchvalue);
                        // A type whose value is 0 is labelled "Non renseigné" instead of by its
                        // name.
                        _graphItems.xLabels.Add((_devisInfoObject.devisType[index].value == 0) ? "Non renseigné" : _devisInfoObject.devisType[index].name);
                        _graphItems.lstTypeNb.Add(_devisInfoObject.devisType[index].value);
                    }
                    else
                    {
                        foreach (var type in _devisInfoObject.devisType)
                        {
                            _graphItems.xLabels.Add((type.value == 0) ? "Non renseigné" : type.name);
                            _graphItems.lstTypeNb.Add(type.value);
                        }
                    }

                    // Compares the raw stored index text, so picking a type, clearing it or
                    // switching to another type each force a rebuild; keeping the same choice does
                    // not.
                    if (gidControl.searchvalue != _graphItems.searchTypeDevis)
                    {
                        hasToInitGraph = true;
                        _graphItems.searchTypeDevis = gidControl.searchvalue;
                    }
                }
            }

            if (bChanged)
            {
                hasToInitGraph = true;
                _graphItems.lstChecked.Clear();
                _graphItems.lstChecked = lstChecked.ToList();
                // There is one visibility flag per status series. When the count no longer
                // matches, the flags are rebuilt as all 1s, so every series starts visible.
                if (_graphItems.lstChecked.Count != _reportObject.TableInfo.chkseries.Count)
                {
                    _reportObject.TableInfo.chkseries.Clear();
                    foreach (int item in _graphItems.lstChecked)
                        _reportObject.TableInfo.chkseries.Add(1);
                }
            }

            return bChanged;
        }

        /// <summary>
        /// Builds the row of series check boxes and the two-button chart switch under the grid.
        /// Type 3 gets one box per chosen status; types 1 and 2 get three boxes for fees, total
        /// cost and benefit. The boxes are centred using the summed widths, and the group box with
        /// the radio buttons follows the last box. The panel is hidden outside synthesis and in the
        /// global view.
        /// </summary>
        public void ChangeCheckPanelContents()
        {
            if (_searchType != 1 || (_searchType == 1 && _syntheseType == 4))
            {
                chkLayoutPanel.Visible = false;
                return;
            }

            chkLayoutPanel.SuspendLayout();
            chkLayoutPanel.Controls.Clear();
            string key;
            int count = 0;
            int xPos = 0;
            int totalWidth = 0;
            List<int> widths = null;
            string[] names = null;

            if (_syntheseType == 3)
            {
                // Spacing per status position. The last entry, 240, is the room kept for the group
                // box, and it is added to the total in every branch.
                List<int> defaultWidths = new List<int>() { 130, 90, 90, 240 };
                if (_graphItems.lstChecked.Count == 0)
                {
                    names = new string[_devisInfoObject.planStatus.Count];
                    widths = defaultWidths.ToList();
                    foreach (int width in defaultWidths)
                    {
                        totalWidth += width;
                        if (count < _devisInfoObject.planStatus.Count)
                            names[count] = GetStatusName(count);
                        ++count;
                    }
                }
                else if (_graphItems.lstChecked.Count > 1)
                {
                    names = new string[_graphItems.lstChecked.Count];
                    widths = new List<int>();
                    foreach (int status in _graphItems.lstChecked)
                    {
                        totalWidth += defaultWidths[status];
                        widths.Add(defaultWidths[status]);
                        names[count] = GetStatusName(status);
                        ++count;
                    }
                    totalWidth += defaultWidths[defaultWidths.Count - 1];
                }
                else if (_graphItems.lstChecked.Count == 1)
                {
                    names = new string[_graphItems.lstChecked.Count];
                    widths = new List<int>();
                    foreach (int status in _graphItems.lstChecked)
                    {
                        widths.Add(defaultWidths[status]);
                        names[count] = GetStatusName(status);
                        ++count;
                    }
                    totalWidth += defaultWidths[defaultWidths.Count - 1];
                }
            }
            else
            {
                // Types 1 and 2 always offer the same three series. Their visibility comes from
                // the model's chkseries, copied so that later edits don't touch the model's list.
                widths = new List<int>() { 110, 100, 100, 240 };
                names = new string[] { "Honoraires", "Coût total", "Bénéfice" };
                _graphItems.lstChecked.Clear();
                _graphItems.lstChecked = _reportObject.TableInfo.chkseries.ToList();
                totalWidth = 630;
            }

            if (_graphItems.seriesNames != null)
                _graphItems.seriesNames.Clear();
            _graphItems.seriesNames = names.ToList();

            // The start x centres the block: a 970-pixel panel with totalWidth 630 starts at 170.
            xPos = (chkLayoutPanel.Width - totalWidth) / 2;
            // Number of boxes: 3 for types 1 and 2. For type 3 it is every status when none is
            // chosen, the chosen count when there are several, and none when exactly one is
            // chosen. With statuses 0 and 2 chosen, widths 130 and 90 plus 240 give 460, so in a
            // 970-pixel panel the boxes sit at 255 and 385 and the group box at 475.
            count = (_syntheseType != 3) ? 3 :
                (_graphItems.lstChecked.Count == 0) ? _devisInfoObject.planStatus.Count :
                (_graphItems.lstChecked.Count > 1) ? _graphItems.lstChecked.Count : 0;

            for (int i = 0; i < count; ++i)
            {
                key = string.Format("chkSeries{0}", i);
                var chkBox = new CheckBox();
                chkBox.SuspendLayout();
                chkBox.AutoSize = true;
                chkBox.Location = new Point(xPos, 0);
                chkBox.ForeColor = Color.Black;
                chkBox.Padding = new Padding(0, 10, 0, 0);
                chkBox.Name = key;
                chkBox.TabIndex = 0;
                chkBox.Text = names[i];
                chkBox.UseVisualStyleBackColor = true;
                chkBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
                // The Tag holds the series index that checkSeries_CheckChanged toggles.
                chkBox.Tag = i;
                // chkseries must hold at least as many flags as there are boxes.
                // GetSelectedStatusAndTypePTT resizes it when the status count changes.
                chkBox.Checked = (_reportObject.TableInfo.chkseries[i] == 1);
                chkBox.CheckedChanged += checkSeries_CheckChanged;
                chkBox.ResumeLayout(false);
                chkLayoutPanel.Controls.Add(chkBox);
                xPos += widths[i];
            }

            var groupBox = new GroupBox()
            {
                Name = "groupBox1",
                Location = new Point(xPos, 0),
                Size = new Size(240, 60)
            };
            groupBox.SuspendLayout();
            for (int i = 0; i < 2; ++i)
            {
                xPos = (i == 0) ? 19 : 135;
                var radioButton = new GCRadioButton() { AutoSize = true };
                // Radio 0 shows amounts and radio 1 counts. The one matching the model's typegraph
                // starts checked, and btnChartType_CheckChanged stores the choice back.
                radioButton.Checked = (i == 0 && _reportObject.TableInfo.typegraph == 0) ||
                                      (i == 1 && _reportObject.TableInfo.typegraph == 1);
                radioButton.CheckedColor = Color.Green;
                radioButton.ForeColor = Color.Black;
                radioButton.Location = new Point(xPos, 10);
                radioButton.MinimumSize = new Size(0, 25);
                radioButton.Name = (i == 0) ? "btnRadioAmount" : "btnRadioDevis";
                radioButton.Tag = (i == 0) ? 0 : 1;
                radioButton.Padding = new Padding(10, 0, 0, 0);
                radioButton.Size = new Size(73, 30);
                radioButton.Text = (i == 0 && _syntheseType == 3) ? "Honoraires" : (i == 0) ? "Valeur" : "NB PTTT";
                radioButton.UnCheckedColor = Color.Gray;
                radioButton.UseVisualStyleBackColor = true;
                radioButton.CheckedChanged += btnChartType_CheckChanged;
                groupBox.Controls.Add(radioButton);
            }
            groupBox.ResumeLayout(false);
            chkLayoutPanel.Controls.Add(groupBox);
            chkLayoutPanel.ResumeLayout(true);
        }

        /// <summary>
        /// Prepares the chart for synthesis types 1 to 3 before any data arrives. It refreshes the
        /// chosen statuses and types, rebuilds the check panel, then creates empty series. Type 3
        /// has its own series builder; for types 1 and 2 the check boxes are also enabled only in
        /// the amount view.
        /// </summary>
        public void InitGraph()
        {
            bool hasToInitGraph = false;
            if (_searchType == 1 && _syntheseType != 4)
            {
                GetSelectedStatusAndTypePTT(ref hasToInitGraph);
                ChangeCheckPanelContents();
                if (_syntheseType == 3)
                {
                    InitTypeStatusPTTGraph();
                    return;
                }

                EnableOrDisableCheckBoxes(_reportObject.TableInfo.typegraph);
                InitPTTStatusGraph();
            }
        }

        /// <summary>
        /// Creates one empty column series per chosen status (seriesNames), each with one zero per
        /// type label, so LoadTypeStatusPTTGraph can fill cells by position. Both value lists are
        /// kept for each series, and the amounts are shown first.
        /// </summary>
        public void InitTypeStatusPTTGraph()
        {
            graphChart.Series.Clear();
            graphChart.AxisX.Clear();
            graphChart.AxisY.Clear();
            _lstDevisST.Clear();

            int index = 0;
            List<string> emptyLabels;
            foreach (string seriesName in _graphItems.seriesNames)
            {
                var devisST = new DevisST();
                devisST.title = seriesName;
                devisST.amount = new ChartValues<int>();
                devisST.nbdevis = new ChartValues<int>();
                foreach (string label in _graphItems.xLabels)
                {
                    devisST.amount.Add(0);
                    devisST.nbdevis.Add(0);
                }
                _lstDevisST.Add(devisST);
                // The series object is stored next to its values, so later code can switch its
                // Values, LabelPoint and Visibility by index.
                _lstDevisST[index].series = new ColumnSeries()
                {
                    Title = _lstDevisST[index].title,
                    Values = _lstDevisST[index].amount
                };
                graphChart.Series.Add(_lstDevisST[index].series);
                ++index;
            }

            graphChart.AxisX = new AxesCollection();
            graphChart.AxisY = new AxesCollection();
            // With a single type there is only one group of columns, so its label goes into the
            // axis title and the axis gets one blank label. xLabels must not be empty here,
            // because [0] is read.
            emptyLabels = new List<string>() { " " };
            graphChart.AxisX.Add(new Axis()
            {
                Labels = (_graphItems.xLabels.Count > 1) ? _graphItems.xLabels : emptyLabels,
                Title = (_graphItems.xLabels.Count > 1) ? "Prédominance du plan de traitement" : "Prédominance du plan de traitement - " + _graphItems.xLabels[0],
                DisableAnimations = true,
                LabelsRotation = -15,
                FontSize = 14,
                Foreground = Brushes.Black,
                Separator = new Separator() { StrokeThickness = 1, Step = 1 }
            });
            graphChart.AxisY.Add(new Axis()
            {
                Title = "Honoraires du plan de traitement",
                MinValue = 0,
                FontSize = 14,
                DisableAnimations = true,
                LabelFormatter = value => value.ToString() + " €",
                Foreground = Brushes.Black,
                Separator = new Separator() { StrokeThickness = 1 }
            });
            graphChart.Refresh();
        }

        /// <summary>
        /// Creates empty series for synthesis types 1 and 2: three series (fees, total cost,
        /// benefit) when typegraph is 0, otherwise one count series. Each gets one zero per status
        /// for type 1 or per type for type 2. The visibility flags are copied from the model.
        /// </summary>
        public void InitPTTStatusGraph()
        {
            graphChart.Series.Clear();
            graphChart.AxisX.Clear();
            graphChart.AxisY.Clear();
            _lstDevisST.Clear();
            _graphItems.xLabels.Clear();
            _graphItems.seriesNames.Clear();
            _graphItems.lstChecked.Clear();
            _graphItems.lstChecked = _reportObject.TableInfo.chkseries.ToList();

            int seriesCount = (_reportObject.TableInfo.typegraph == 0) ? 3 : 1;
            if (seriesCount == 3)
                _graphItems.seriesNames = new List<string>() { "Honoraires", "Coût total", "Bénéfice" };
            else
                _graphItems.seriesNames = new List<string>() { "Nombre de plan de traitement" };

            for (int i = 0; i < seriesCount; ++i)
            {
                var devisST = new DevisST();
                devisST.title = _graphItems.seriesNames[i];
                devisST.amount = new ChartValues<int>();
                devisST.nbdevis = new ChartValues<int>();
                if (_syntheseType == 1)
                {
                    foreach (var status in _devisInfoObject.planStatus)
                    {
                        _graphItems.xLabels.Add((status.value == 0) ? "Non renseigné" : status.name);
                        devisST.amount.Add(0);
                        devisST.nbdevis.Add(0);
                    }
                }
                else if (_syntheseType == 2)
                {
                    foreach (var type in _devisInfoObject.devisType)
                    {
                        _graphItems.xLabels.Add((type.value == 0) ? "Non renseigné" : type.name);
                        devisST.amount.Add(0);
                        devisST.nbdevis.Add(0);
                    }
                }

                devisST.series = new ColumnSeries()
                {
                    Title = devisST.title,
                    Values = devisST.amount
                };
                _lstDevisST.Add(devisST);
                graphChart.Series.Add(_lstDevisST[i].series);
            }

            // The axes are replaced rather than edited. Step 1 on the separator shows a label for
            // every column.
            graphChart.AxisX = new AxesCollection
            {
                new Axis()
                {
                    Labels = _graphItems.xLabels,
                    Title = (_syntheseType == 1) ? "Statut du plan de traitement" : "Prédominance du plan de traitement",
                    DisableAnimations = true,
                    LabelsRotation = -15,
                    FontSize = 14,
                    Foreground = Brushes.Black,
                    Separator = new Separator() { StrokeThickness = 1, Step = 1 }
                }
            };
            graphChart.AxisY = new AxesCollection
            {
                new Axis()
                {
                    Title = (seriesCount == 3) ? "Valeur" : "Nombre de Plan de traitement",
                    MinValue = 0,
                    FontSize = 14,
                    DisableAnimations = true,
                    LabelFormatter = value => value.ToString() + "  ",
                    Foreground = Brushes.Black,
                    Separator = new Separator() { StrokeThickness = 1 }
                }
            };
            graphChart.Refresh();
        }

        /// <summary>
        /// Fills the type 3 chart from _dataTable. whichOne is the view, 0 for amounts and 1 for
        /// counts, or -1 to read it from the radio button. Series and columns are rebuilt first
        /// when the chosen statuses or type changed. Every value is then reset to zero, and each
        /// data row sets the cell for its status and type; the query groups by both, so each pair
        /// appears once.
        /// </summary>
        public void LoadTypeStatusPTTGraph(int whichOne)
        {
            graphChart.SuspendLayout();
            int graphType = whichOne;
            bool hasToInitGraph = false;

            if (GetSelectedStatusAndTypePTT(ref hasToInitGraph))
                ChangeCheckPanelContents();

            if (hasToInitGraph)
                InitTypeStatusPTTGraph();

            if (whichOne == -1)
            {
                var groupBox = chkLayoutPanel.Controls["groupBox1"] as GroupBox;
                // Reads the current choice from the group box that ChangeCheckPanelContents
                // created, so that box must exist.
                graphType = (groupBox.Controls["btnRadioAmount"] as RadioButton).Checked ? 0 : 1;
            }

            if (graphType == 0)
            {
                graphChart.AxisY[0].Title = "Honoraires du Plan de traitement";
                graphChart.AxisY[0].LabelFormatter = value => value.ToString() + " €";
            }
            else
            {
                graphChart.AxisY[0].Title = "Nombre de Plan de traitement";
                graphChart.AxisY[0].LabelFormatter = value => value.ToString() + " ";
            }

            int statusIndex, typeIndex, nbPtt;
            double total;
            int rowIndex = 0;
            int seriesIndex = 0;

            // Reset the values of every series
            foreach (string seriesName in _graphItems.seriesNames)
            {
                _lstDevisST[seriesIndex].amount.Clear();
                _lstDevisST[seriesIndex].nbdevis.Clear();
                foreach (string label in _graphItems.xLabels)
                {
                    _lstDevisST[seriesIndex].amount.Add(0);
                    _lstDevisST[seriesIndex].nbdevis.Add(0);
                }
                ++seriesIndex;
            }

            // First row is the total row
            foreach (DataRow row in _dataTable.Rows)
            {
                // Row 0 is the header row and carries no status or type.
                if (rowIndex != 0)
                {
                    statusIndex = Convert.ToInt32(row["status_nb"]);
                    typeIndex = Convert.ToInt32(row["type_nb"]);
                    int.TryParse(row["nb_ptt"].ToString(), out nbPtt);
                    double.TryParse(row["total"].ToString(), out total);
                    // Codes become positions: the status code gives the series index and the type
                    // code the column index. A code missing from the lookup lists falls back to
                    // position 0.
                    statusIndex = GetStatusIndex(statusIndex);
                    typeIndex = GetTypeIndex(typeIndex);
                    // The cast truncates, so a total of 1234.99 is plotted as 1234.
                    _lstDevisST[statusIndex].amount[typeIndex] = (int)total;
                    _lstDevisST[statusIndex].nbdevis[typeIndex] = nbPtt;
                }
                ++rowIndex;
            }

            // Each series' Values are switched to the chosen list, and the tooltip text and
            // visibility follow. chkseries is indexed by series.
            for (int i = 0; i < graphChart.Series.Count; ++i)
            {
                if (graphType == 0)
                {
                    _lstDevisST[i].series.LabelPoint = point => "Honoraires : " + point.Y.ToString() + " €";
                    graphChart.Series[i].Values = _lstDevisST[i].amount;
                    _lstDevisST[i].series.Visibility = (_reportObject.TableInfo.chkseries[i] == 1) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
                else
                {
                    _lstDevisST[i].series.LabelPoint = point => "Nombre de PTTT : " + point.Y.ToString();
                    graphChart.Series[i].Values = _lstDevisST[i].nbdevis;
                    _lstDevisST[i].series.Visibility = (_reportObject.TableInfo.chkseries[i] == 1) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
            }

            graphChart.ResumeLayout(true);
            graphChart.Refresh();
            // Shrinking the form by one pixel, then restoring it, forces a resize pass, which makes
            // the hosted chart redraw with the new values.
            var formSize = Size;
            Size = new Size(formSize.Width - 1, formSize.Height - 1);
            Size = formSize;
        }

        /// <summary>
        /// Position of a status code in lstStatusNb: for [3, 5, 7], code 5 gives 1, and an absent
        /// code gives 0.
        /// </summary>
        public int GetStatusIndex(int statusnb)
        {
            for (int i = 0; i < _graphItems.lstStatusNb.Count; ++i)
            {
                if (_graphItems.lstStatusNb[i] == statusnb)
                    return i;
            }

            return 0;
        }

        /// <summary>
        /// The same lookup over the type codes in lstTypeNb.
        /// </summary>
        public int GetTypeIndex(int typenb)
        {
            for (int i = 0; i < _graphItems.lstTypeNb.Count; ++i)
            {
                if (_graphItems.lstTypeNb[i] == typenb)
                    return i;
            }

            return 0;
        }

        /// <summary>
        /// Fills the chart for types 1 and 2. The indexnb of each data row is used directly as the
        /// column position, so it must be a zero-based position below the number of labels. The
        /// series count follows typegraph.
        /// </summary>
        public void LoadPTTStatusGraph(int whichOne)
        {
            graphChart.SuspendLayout();
            int index, nbPtt;
            double total, totalCost, totalBenefit;
            int rowIndex = 0;
            int seriesCount = (_reportObject.TableInfo.typegraph == 0) ? 3 : 1;
            // One column per status for type 1 and per type for type 2; the efStatus count is the
            // remaining choice.
            int labelCount = (_syntheseType == 1) ? _devisInfoObject.planStatus.Count :
                (_syntheseType == 2) ? _devisInfoObject.devisType.Count : _devisInfoObject.efStatus.Count;

            // Reset the values of every series
            for (int i = 0; i < seriesCount; ++i)
            {
                _lstDevisST[i].amount.Clear();
                _lstDevisST[i].nbdevis.Clear();
                for (int j = 0; j < labelCount; ++j)
                {
                    _lstDevisST[i].amount.Add(0);
                    _lstDevisST[i].nbdevis.Add(0);
                }
            }

            // First row is the total row
            foreach (DataRow row in _dataTable.Rows)
            {
                if (rowIndex != 0)
                {
                    index = Convert.ToInt32(row["indexnb"]);
                    int.TryParse(row["nb_ptt"].ToString(), out nbPtt);
                    double.TryParse(row["total"].ToString(), out total);
                    double.TryParse(row["total_cost"].ToString(), out totalCost);
                    double.TryParse(row["total_benefit"].ToString(), out totalBenefit);
                    // The three amount series take fees, total cost and benefit; the single count
                    // series takes nb_ptt.
                    if (seriesCount == 3)
                    {
                        _lstDevisST[0].amount[index] = (int)total;
                        _lstDevisST[1].amount[index] = (int)totalCost;
                        _lstDevisST[2].amount[index] = (int)totalBenefit;
                    }
                    else
                    {
                        _lstDevisST[0].amount[index] = nbPtt;
                    }
                }
                ++rowIndex;
            }

            for (int i = 0; i < graphChart.Series.Count; ++i)
            {
                _lstDevisST[i].series.Visibility = (_reportObject.TableInfo.chkseries[i] == 1) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                graphChart.Series[i].Values = _lstDevisST[i].amount;
            }

            graphChart.ResumeLayout(true);
            graphChart.Refresh();
            var formSize = Size;
            Size = new Size(formSize.Width - 1, formSize.Height - 1);
            Size = formSize;
        }

        /// <summary>
        /// Builds the Npgsql connection string from schemaConfig.json. A non-zero _numUser is
        /// appended to the database name, so name "base" with user 3 connects to "base3". If the
        /// configuration object is missing, the exception is shown and an empty string is returned,
        /// which btnRefresh_Click treats as no search.
        /// </summary>
        public string GetConnectionString()
        {
            string connectionString = "";
            try
            {
                if (_numUser == 0)
                    connectionString = string.Format("Host={0};Port={1} ;Username=gid_ef;Password=YOUR_DB_PASSWORD;Database={2}",
                        _connectionObject.databaseConfigInfo.hostadr, _connectionObject.databaseConfigInfo.portnb, _connectionObject.databaseConfigInfo.name);
                else
                    connectionString = string.Format("Host={0};Port={1} ;Username=gid_ef;Password=YOUR_DB_PASSWORD;Database={2}{3}",
                        _connectionObject.databaseConfigInfo.hostadr, _connectionObject.databaseConfigInfo.portnb, _connectionObject.databaseConfigInfo.name, _numUser);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }

            return connectionString;
        }

        /// <summary>
        /// Restores the search mode from the saved preferences. It runs before InitializeComponent,
        /// so that _modelFolder and the mode radio buttons can be set from it afterwards.
        /// </summary>
        private void LoadUserPreferences()
        {
            _userPrefs = new UserPreferences();
            _searchType = _userPrefs.SearchType;
            _syntheseType = _userPrefs.SyntheseType;
        }

        /// <summary>
        /// Skips saving when the form is hidden or minimized, so the bounds of a minimized window
        /// don't replace the last normal size and position. Called from FormClosing.
        /// </summary>
        private void SaveUserPreferences()
        {
            if (!Visible || this.WindowState == FormWindowState.Minimized)
                return;

            // Save user preferences
            var userPrefs = new UserPreferences();
            userPrefs.WindowHeight = Height;
            userPrefs.WindowWidth = Width;
            userPrefs.WindowTop = Top;
            userPrefs.WindowLeft = Left;
            userPrefs.WindowState = this.WindowState;
            userPrefs.SplitterDistance = splitContainer1.SplitterDistance;
            userPrefs.SearchType = _searchType;
            userPrefs.SyntheseType = _syntheseType;
            userPrefs.Save();
        }

        /// <summary>
        /// Maps the modes to their model folder and checks the matching radio button. _doRefresh is
        /// off meanwhile, so the radio's CheckedChanged handler returns early instead of reloading
        /// models that haven't been loaded yet.
        /// </summary>
        private void UpdateSearchType()
        {
            _doRefresh = false;
            if (_searchType == 1)
            {
                if (_syntheseType == 1)
                    _modelFolder = "PTTSynthèse\\statut";
                else if (_syntheseType == 2)
                    _modelFolder = "PTTSynthèse\\type";
                else if (_syntheseType == 3)
                    _modelFolder = "PTTSynthèse\\statut et type";
                else if (_syntheseType == 4)
                    _modelFolder = "PTTSynthèse\\List";

                radioSynthese.Checked = true;
            }
            else if (_searchType == 2)
            {
                _modelFolder = "PTTList";
                radioList.Checked = true;
            }
            else if (_searchType == 3)
            {
                _modelFolder = "PTTDetails";
                radioDetails.Checked = true;
            }

            _doRefresh = true;
        }
        // double buffered
        public static void SetDoubleBuffered(System.Windows.Forms.Control c)
        {
            //Taxes: Remote Desktop Connection and painting
            //http://blogs.msdn.com/oldnewthing/archive/2006/01/03/508694.aspx
            if (System.Windows.Forms.SystemInformation.TerminalServerSession)
                return;

            // DoubleBuffered is protected on Control, so reflection is used to set it on controls
            // this form doesn't derive from.
            System.Reflection.PropertyInfo aProp = typeof(System.Windows.Forms.Control).GetProperty(
               "DoubleBuffered",
               System.Reflection.BindingFlags.NonPublic |
               System.Reflection.BindingFlags.Instance);

            aProp.SetValue(c, true, null);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_EX_COMPOSITED makes Windows paint the form and all its child controls bottom
                // to top through a back buffer, which cuts flicker when the many nested panels
                // redraw.
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        public MainForm(string[] args)
        {
            // MainForm : args[0] = numUser, args[1] = currentUser
            if (args != null && args.Length == 2)
            {
                // A value that fails to parse stays 0. A _numUser of 0 means the default user
                // folder and the plain database name.
                int.TryParse(args[0], out _numUser);
                int.TryParse(args[1], out _currentUser);
            }
            else
            {
                Close();
                return;
            }

            try
            {
                // Order matters here. Preferences give the modes, UpdateSearchType turns them into
                // _modelFolder, and only then does GetResearchInformation load the models of that
                // folder and CreateTableControls build the criteria panel.
                LoadUserPreferences();

                InitializeComponent();
                // The chart gets an empty SeriesCollection, which the graph methods later clear
                // and fill.
                graphChart.Series = new SeriesCollection();

                // All lists start empty rather than null, since the graph code clears and adds to
                // them. searchTypeDevis starts empty, the same value as "no type chosen", so the
                // first load doesn't count as a type change.
                _graphItems = new GraphItems()
                {
                    lstChecked = new List<int>(),
                    xLabels = new List<string>(),
                    seriesNames = new List<string>(),
                    lstStatusNb = new List<int>(),
                    lstTypeNb = new List<int>(),
                    searchTypeDevis = ""
                };

                UpdateSearchType();
                // The form is made one pixel smaller here, and MainForm_Load sets the exact saved
                // size, so the form really changes size once its handle exists.
                Size = new Size((int)_userPrefs.WindowWidth - 1, (int)_userPrefs.WindowHeight - 1);
                Location = new Point((int)_userPrefs.WindowLeft, (int)_userPrefs.WindowTop);
                _splitterDistance = _userPrefs.SplitterDistance;
                int splitterHeight = splitContainer1.Height;

                // Panel2 starts after the splitter: with width 1654, distance 682 and a 3-pixel
                // splitter it starts at 685 and is 969 wide.
                splitContainer1.Panel1.SetBounds(0, 0, _splitterDistance, splitterHeight);
                splitContainer1.Panel2.SetBounds(_splitterDistance + splitContainer1.SplitterWidth, 0, Size.Width - (_splitterDistance + splitContainer1.SplitterWidth), splitterHeight);
                splitContainer1.SplitterDistance = _splitterDistance;

                SetDoubleBuffered(splitContainer1);
                SetDoubleBuffered(splitContainer1.Panel1);
                SetDoubleBuffered(splitContainer1.Panel2);
                SetDoubleBuffered(mainTableLayoutPanel);
                SetDoubleBuffered(searchTableLayoutPanel);
                SetDoubleBuffered(radioPanel);
                SetDoubleBuffered(dataGridView1);
                // Without configuration or models the form is closed and the criteria panel is
                // never built.
                if (GetResearchInformation())
                {
                    CreateTableControls(true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// Finds the drive root, then loads the connection settings, the model list and the current
        /// model, stopping at the first failure. By then the failing step has already shown its
        /// message, and the form is closed.
        /// </summary>
        private bool GetResearchInformation()
        {
            string path = this.AssemblyDirectory();
            if (path.Length < 3)
            {
                MessageBox.Show($"Le lecteur de l'application est non detecté => {path} ", "Avertissement",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                Close();
                return false;
            }

            // Only the first three characters are kept, such as D:\ from D:\apps\bin, because
            // every data file lives under the drive root.
            _assemblyPath = path.Substring(0, 3);
            // The short-circuit order is required. LoadConnectionInfo may read the last-used model
            // names, LoadModelList creates them when they are absent, and LoadSearchDatas needs
            // one of them to pick the model file.
            if (!LoadConnectionInfo() || !LoadModelList() || !LoadSearchDatas())
            {
                Close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finishes setup once the criteria panel exists. Lists are filled before SetSearchValues
        /// so that saved indexes find their items, grid columns are built from the model, and the
        /// chart legend is set before InitGraph draws the empty series. Paging and export stay off
        /// until a search returns rows.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            Size = new Size((int)_userPrefs.WindowWidth, (int)_userPrefs.WindowHeight);
            Location = new Point((int)_userPrefs.WindowLeft, (int)_userPrefs.WindowTop);
            btnNext.Enabled = false;
            btnPrevious.Enabled = false;
            btnExport.Enabled = false;
            ChangeGridDisplay();
            FillListValues();
            SetSearchValues();
            CreateColumnsForGrid();
            btnDelete.Enabled = !IsChosenModelPrincipal();
            ActiveControl = btnRefresh;
            var legend = new LiveCharts.Wpf.DefaultLegend();
            legend.BulletSize = 15;
            legend.Foreground = Brushes.Black;
            legend.Orientation = System.Windows.Controls.Orientation.Vertical;
            legend.FontSize = 14;
            graphChart.DefaultLegend = legend;
            graphChart.LegendLocation = LiveCharts.LegendLocation.Right;
            InitGraph();
        }

        /// <summary>
        /// In synthesis types 1 to 3 the grid row auto-sizes, leaving room for the check panel and
        /// chart below it. Otherwise the grid takes the whole height and the other two rows are
        /// hidden.
        /// </summary>
        private void ChangeGridDisplay()
        {
            if (_searchType == 1)
            {
                chkLayoutPanel.Visible = (_syntheseType != 4);
                graphChart.Visible = (_syntheseType != 4);
            }
            else
            {
                chkLayoutPanel.Visible = false;
                graphChart.Visible = false;
            }

            RowStyle rowStyle = (_searchType == 1 && _syntheseType != 4) ? new RowStyle() : new RowStyle(SizeType.Percent, 100);
            gridTableLayoutPanel.RowStyles[0] = rowStyle;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveUserPreferences();
        }

        /// <summary>
        /// Reloads the current model. With bLoadModel true (after a mode change, a delete or a
        /// reset) the model list, chart, criteria panel and lists are rebuilt. With false (another
        /// model of the same mode was picked) the same controls stay and only their values and the
        /// grid columns change. Any load failure closes the form. Paging, sorting and export are
        /// reset as before a first search.
        /// </summary>
        private void ReloadDatas(bool bLoadModel)
        {
            if (bLoadModel && !LoadModelList())
            {
                Close();
                return;
            }

            if (!LoadSearchDatas())
            {
                Close();
                return;
            }

            if (bLoadModel)
            {
                InitGraph();
                ChangeGridDisplay();
                CreateTableControls(false);
                FillListValues();
            }

            SetSearchValues();
            CreateColumnsForGrid();
            _sortedColumn = -1;
            _startRow = 1;
            btnDelete.Enabled = !IsChosenModelPrincipal();
            btnNext.Enabled = false;
            btnPrevious.Enabled = false;
            btnExport.Enabled = false;
            statusLabel.Text = "Saisir les critères et cliquer sur 'Actualiser' pour démarrer la recherche.";
            btnRefresh.Focus();
            ActiveControl = btnRefresh;
        }

        /// <summary>
        /// Turns the assembly location into a plain directory. UriBuilder and UnescapeDataString
        /// decode escapes such as %20, and GetDirectoryName drops the file name. A null directory
        /// becomes an empty string, which GetResearchInformation rejects.
        /// </summary>
        private string AssemblyDirectory()
        {
            UriBuilder uri = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string path = Uri.UnescapeDataString(uri.Path);
            return System.IO.Path.GetDirectoryName(path) ?? "";
        }
        /// <summary>
        /// Reads the per-user database configuration (user1 when _numUser is 0), the code lists
        /// and, if present, the last-used model names. A missing LastUsedModel.json is not an
        /// error: _lastModelObject stays null and LoadModelList creates it. Any read or parse error
        /// shows a message and returns false.
        /// </summary>
        private bool LoadConnectionInfo()
        {
            try
            {
                string whichPath = $"{_assemblyPath}gid\\user{((_numUser == 0) ? 1 : _numUser)}\\schemaConfig.json";
                string json = File.ReadAllText(whichPath);
                _connectionObject = JsonConvert.DeserializeObject<ConnectionObject>(json);

                whichPath = $"{_assemblyPath}wingid\\datas\\TableInfo\\devis_info.json";

                json = File.ReadAllText(whichPath);
                _devisInfoObject = JsonConvert.DeserializeObject<DevisInfoObject>(json);

                whichPath = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\LastUsedModel.json";

                if (File.Exists(whichPath))
                {
                    json = File.ReadAllText(whichPath);
                    _lastModelObject = JsonConvert.DeserializeObject<LastModelObject>(json);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return false;
            }
            return true;
        }

        private bool LoadModelList()
        {
            try
            {
                _listModels.Clear();
                // File names without their extension become the model names. Directory.GetFiles
                // gives no guaranteed order, so the "first model" is simply the first file
                // returned. A missing folder throws and ends in the catch.
                foreach (var file in Directory.GetFiles($"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}",
                             "*.json"))
                {
                    _listModels.Add(Path.GetFileNameWithoutExtension(file));
                }

                // With no saved names and at least one model file, the current mode's slot 0 is
                // set to the first model. With no model files at all, no search can start.
                if (_lastModelObject == null && _listModels.Count > 0)
                {
                    _lastModelObject = new LastModelObject();
                    SetLastUsedModelName();
                }

                if (_lastModelObject == null)
                {
                    MessageBox.Show($"Les modèles de recherche sont absents.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the current model file into _reportObject. When the remembered file is gone, it
        /// falls back to the first model in the folder and records that one as current. For list
        /// and details it also builds the grid's context menu for showing and hiding columns: a
        /// disabled title, a separator, then one item per column whose allowinmenu is set.
        /// </summary>
        private bool LoadSearchDatas()
        {
            string whichPath = "";
            try
            {
                string strFile = GetLastUsedModelName();
                whichPath = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}\\{strFile}.json";

                if (!File.Exists(whichPath))
                {
                    if (_listModels.Count > 0)
                    {
                        SetLastUsedModelName();
                        strFile = GetLastUsedModelName();
                        whichPath =
                            $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}\\{strFile}.json";
                    }
                    else
                    {
                        MessageBox.Show($"Impossible de lire le modèle : {whichPath}", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        return false;
                    }
                }

                string json = File.ReadAllText(whichPath);
                _reportObject = JsonConvert.DeserializeObject<ReportObject>(json);
                dataGridView1.ContextMenuStrip = null;
                if (_searchType != 1)
                {
                    var gridMenuStrip = new ContextMenuStrip();
                    gridMenuStrip.Items.Add("Afficher ou cacher les colonnes");
                    // Adding the text "-" to a ToolStripItemCollection creates a separator.
                    gridMenuStrip.Items.Add("-");
                    foreach (var column in _reportObject.columnInfo)
                    {
                        if (column.allowinmenu)
                        {
                            gridMenuStrip.Items.Add(column.displayname, null, ContextMenuClick);
                            // The count is already at least 3 here, so every column item takes its
                            // check mark from isvisible.
                            if (gridMenuStrip.Items.Count > 1)
                            {
                                ((ToolStripMenuItem)gridMenuStrip.Items[gridMenuStrip.Items.Count - 1]).Checked = column.isvisible;
                            }
                        }
                    }
                    dataGridView1.ContextMenuStrip = gridMenuStrip;
                    gridMenuStrip.Items[0].Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the display order as columnOrder[displayIndex] = column index. With three columns
        /// where the third was dragged to the front, the display indexes are 1, 2 and 0, and the
        /// list becomes [2, 0, 1]. A list of the wrong length is first replaced by one filled with
        /// zeros.
        /// </summary>
        private void SaveColumnOrder()
        {
            // Save the display order of the columns
            int totalColumns = dataGridView1.Columns.Count;

            if (_reportObject.columnOrder == null || _reportObject.columnOrder.Count != totalColumns)
            {
                if (_reportObject.columnOrder != null)
                    _reportObject.columnOrder.Clear();

                _reportObject.columnOrder = Enumerable.Repeat<int>(0, totalColumns).ToList();
            }

            for (int x = 0; x < totalColumns; x++)
            {
                DataGridViewColumn mcItem = dataGridView1.Columns[x];
                _reportObject.columnOrder[mcItem.DisplayIndex] = x;
            }
        }

        /// <summary>
        /// Applies columnOrder back: for [2, 0, 1], column 2 gets display index 0, column 0 gets 1
        /// and column 1 gets 2. Nothing happens when the list is missing or its length no longer
        /// matches the grid.
        /// </summary>
        private void LoadColumnOrder()
        {
            // Restore the display order of the columns from last time
            if (_reportObject.columnOrder == null)
                return;

            int totalColumns = dataGridView1.Columns.Count;

            if (_reportObject.columnOrder.Count != totalColumns)
                return;

            int oldColumn;
            for (int x = 0; x < totalColumns; x++)
            {
                oldColumn = _reportObject.columnOrder[x];
                dataGridView1.Columns[oldColumn].DisplayIndex = x;
            }
        }

        /// <summary>
        /// Makes the first model of the folder the current one for the active mode, so _listModels
        /// must not be empty.
        /// </summary>
        private void SetLastUsedModelName()
        {
            if (_searchType == 1)
            {
                if (_syntheseType == 1)
                    _lastModelObject.synthesePTTStatus[0] = _listModels[0];
                else if (_syntheseType == 2)
                    _lastModelObject.synthesePTTType[0] = _listModels[0];
                else if (_syntheseType == 3)
                    _lastModelObject.synthesePTTBoth[0] = _listModels[0];
                else if (_syntheseType == 4)
                    _lastModelObject.synthesePTTList[0] = _listModels[0];
            }
            else if (_searchType == 2)
                _lastModelObject.pttList[0] = _listModels[0];
            else if (_searchType == 3)
                _lastModelObject.pttDetails[0] = _listModels[0];
        }
        /// <summary>
        /// Records a model name as current for the active mode. Slot 1, the principal model, is
        /// never changed here.
        /// </summary>
        private void SetLastUsedModelName(string modelName)
        {
            if (_searchType == 1)
            {
                if (_syntheseType == 1)
                    _lastModelObject.synthesePTTStatus[0] = modelName;
                else if (_syntheseType == 2)
                    _lastModelObject.synthesePTTType[0] = modelName;
                else if (_syntheseType == 3)
                    _lastModelObject.synthesePTTBoth[0] = modelName;
                else if (_syntheseType == 4)
                    _lastModelObject.synthesePTTList[0] = modelName;
            }
            else if (_searchType == 2)
                _lastModelObject.pttList[0] = modelName;
            else if (_searchType == 3)
                _lastModelObject.pttDetails[0] = modelName;
        }

        /// <summary>
        /// Current model name for the active mode. It stays empty when the mode numbers match none
        /// of the branches.
        /// </summary>
        public string GetLastUsedModelName()
        {
            string modelName = "";
            if (_searchType == 1)
            {
                if (_syntheseType == 1)
                    modelName = _lastModelObject.synthesePTTStatus[0];
                else if (_syntheseType == 2)
                    modelName = _lastModelObject.synthesePTTType[0];
                else if (_syntheseType == 3)
                    modelName = _lastModelObject.synthesePTTBoth[0];
                else if (_syntheseType == 4)
                    modelName = _lastModelObject.synthesePTTList[0];

            }
            else if (_searchType == 2)
                modelName = _lastModelObject.pttList[0];
            else if (_searchType == 3)
                modelName = _lastModelObject.pttDetails[0];

            return modelName;
        }

        /// <summary>
        /// Makes the principal model (slot 1) current again. Used before the reload that follows a
        /// delete, and by the reset button.
        /// </summary>
        private void SetPrincipalModelName()
        {
            if (_searchType == 1)
            {
                if (_syntheseType == 1)
                    _lastModelObject.synthesePTTStatus[0] = _lastModelObject.synthesePTTStatus[1];
                else if (_syntheseType == 2)
                    _lastModelObject.synthesePTTType[0] = _lastModelObject.synthesePTTType[1];
                else if (_syntheseType == 3)
                    _lastModelObject.synthesePTTBoth[0] = _lastModelObject.synthesePTTBoth[1];
                else if (_syntheseType == 4)
                    _lastModelObject.synthesePTTList[0] = _lastModelObject.synthesePTTList[1];
            }
            else if (_searchType == 2)
                _lastModelObject.pttList[0] = _lastModelObject.pttList[1];
            else if (_searchType == 3)
                _lastModelObject.pttDetails[0] = _lastModelObject.pttDetails[1];
        }

        /// <summary>
        /// True when the current model is the principal one; the delete button is disabled in that
        /// case. The comparison is exact, case included.
        /// </summary>
        private bool IsChosenModelPrincipal()
        {
            if (_searchType == 1)
            {
                if (_syntheseType == 1)
                {
                    if (_lastModelObject.synthesePTTStatus[0] == _lastModelObject.synthesePTTStatus[1])
                        return true;
                }
                else if (_syntheseType == 2)
                {
                    if (_lastModelObject.synthesePTTType[0] == _lastModelObject.synthesePTTType[1])
                        return true;
                }
                else if (_syntheseType == 3)
                {
                    if (_lastModelObject.synthesePTTBoth[0] == _lastModelObject.synthesePTTBoth[1])
                        return true;
                }
                else if (_syntheseType == 4)
                {
                    if (_lastModelObject.synthesePTTList[0] == _lastModelObject.synthesePTTList[1])
                        return true;
                }
            }
            else if (_searchType == 2)
            {
                if (_lastModelObject.pttList[0] == _lastModelObject.pttList[1])
                    return true;
            }
            else if (_searchType == 3)
            {
                if (_lastModelObject.pttDetails[0] == _lastModelObject.pttDetails[1])
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Toggles a column from the grid's context menu. It flips the item's check mark, then
        /// finds the first columnInfo whose display name equals the item text and flips its
        /// visibility. Its position in columnInfo is also the grid column index, because
        /// CreateColumnsForGrid adds one column per entry, in order.
        /// </summary>
        private void ContextMenuClick(object sender, EventArgs e)
        {
            int index = 0;
            (sender as ToolStripMenuItem).Checked = !(sender as ToolStripMenuItem).Checked;
            foreach (var column in _reportObject.columnInfo)
            {
                // ToolStripItem.ToString returns the item's Text.
                if (column.displayname == sender.ToString().Trim())
                {
                    column.isvisible = !column.isvisible;
                    dataGridView1.Columns[index].Visible = column.isvisible;
                    break;
                }

                ++index;
            }
        }

        /// <summary>
        /// Rejects a model name that contains any character of the first string, because the name
        /// becomes the file name in front of .json. The second string is the same set spaced out
        /// for the message. The check stops at the first character found.
        /// </summary>
        private bool hasSpecialChar(string input)
        {
            const string excludedFileChars = "\\/|\":!*#%=?»«@§{}.;<>,";
            const string usedFileChars = @" \  /  |  ""  :  !  *  #  %  =  ?  »  «  @  §  {  }  .  ;  <  >  ,";

            foreach (var item in excludedFileChars)
            {
                if (input.Contains(item))
                {
                    MessageBox.Show("Les caractères suivants ne sont pas autorisés dans le nom du modèle. Veuillez les supprimer pour pouvoir enregistrer le modèle. " +
                                    $"\nCaractères :{usedFileChars}", "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Saves the current model under the name in textModelName. The grid's column state,
        /// display order and the criteria on screen are copied into _reportObject, which is written
        /// as indented JSON; then the name becomes current and LastUsedModel.json is rewritten. An
        /// existing file with that name is overwritten. Errors show a message and return false.
        /// </summary>
        private bool SaveReportModelInfo()
        {
            int i = 0;

            // Save display order of columns to report info
            try
            {
                // The columns were created one per columnInfo entry, in order, so grid position i
                // is model entry i.
                foreach (DataGridViewColumn column in dataGridView1.Columns)
                {
                    _reportObject.columnInfo[i].displayindex = column.DisplayIndex;
                    _reportObject.columnInfo[i].isvisible = column.Visible;
                    _reportObject.columnInfo[i].width = column.Width;
                    i++;
                }

                // Save the column display order
                SaveColumnOrder();

                // Save the search criteria for the next use
                GetSearchValues();

                // A name of one character or less falls back to the current model's name, so the
                // current model file is overwritten: typing "A" saves over the model in use.
                string strModelName = searchTableLayoutPanel.Controls["textModelName"].Text.Length > 1 ?
                    searchTableLayoutPanel.Controls["textModelName"].Text : GetLastUsedModelName();

                if (hasSpecialChar(strModelName))
                    return false;

                string modelName = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}\\{strModelName}.json";

                var json = JsonConvert.SerializeObject(_reportObject, Formatting.Indented);
                System.IO.File.WriteAllText(modelName, json);

                string modelFileName =
                    $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\LastUsedModel.json";

                SetLastUsedModelName(strModelName);
                json = JsonConvert.SerializeObject(_lastModelObject, Formatting.Indented);
                System.IO.File.WriteAllText(modelFileName, json);
                UpdateModelList(strModelName);
                btnDelete.Enabled = !IsChosenModelPrincipal();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a newly saved name to _listModels and rebuilds comboModelChoice with that name
        /// selected. Names are compared ignoring case, so saving "Model" when "model" already
        /// exists adds nothing. _doRefresh is off so that selecting the new item doesn't reload the
        /// model just written.
        /// </summary>
        private void UpdateModelList(string modelName)
        {
            var modelNameCtl = searchTableLayoutPanel.Controls["textModelName"] as TextBox;
            bool bModelExist = false;
            string testModelName = modelName.ToLower();

            _doRefresh = false;
            foreach (var model in _listModels)
            {
                if (model.ToLower() == testModelName)
                {
                    bModelExist = true;
                    break;
                }
            }

            var comboChoice = searchTableLayoutPanel.Controls["comboModelChoice"] as ComboBox;
            if (!bModelExist && comboChoice != null)
            {
                _listModels.Add(modelName);
                comboChoice.Items.Clear();
                int nCntr = 0;
                foreach (var model in _listModels)
                {
                    comboChoice.Items.Add(model);
                    if (model == modelName)
                    {
                        comboChoice.SelectedIndex = nCntr;
                        modelNameCtl.Text = model;
                        SetLastUsedModelName(model);
                    }

                    ++nCntr;
                }
            }
            _doRefresh = true;
        }

        /// <summary>
        /// Rebuilds the grid's columns from the model. AutoGenerateColumns is off, so only model
        /// columns appear even though the bound table carries every query column. Each column binds
        /// through DataPropertyName, the alias or else the field name, which is the same rule
        /// GetConditionQueryForList uses when naming the SELECT columns.
        /// </summary>
        private void CreateColumnsForGrid()
        {
            try
            {
                // Create columns
                dataGridView1.DataSource = null;

                // We want to manually clear rows and columns
                dataGridView1.Rows.Clear();
                dataGridView1.Columns.Clear();
                dataGridView1.AutoGenerateColumns = false;

                dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
                DataGridViewTextBoxColumn col;

                foreach (var column in _reportObject.columnInfo)
                {
                    col = new DataGridViewTextBoxColumn();
                    col.Name = column.displayname;
                    col.HeaderText = column.displayname;
                    col.ToolTipText = column.tooltip;
                    col.DataPropertyName = (column.alias.Length == 0) ? column.fieldname : column.alias;
                    col.ReadOnly = true;
                    // In programmatic mode a header click doesn't sort by itself;
                    // dataGridView1_ColumnHeaderMouseClick sorts the whole result instead.
                    col.SortMode = DataGridViewColumnSortMode.Programmatic;
                    col.Visible = column.isvisible;
                    col.Width = column.width;

                    // sorttype sets the cell type: 1 is text, 2 integer, 3 and 5 decimal, 4 date,
                    // and any other value falls back to text.
                    col.ValueType = (column.sorttype == 1) ?
                        typeof(string) :
                        (column.sorttype == 2) ? typeof(int) :
                        (column.sorttype == 3 || column.sorttype == 5) ? typeof(decimal) :
                        (column.sorttype == 4) ? typeof(DateTime) : typeof(string); // Default to string if type is not found

                    if (column.sorttype == 4) // Date format
                        col.DefaultCellStyle.Format = "dd/MM/yyyy";

                    if (column.sorttype == 2 || column.sorttype == 3 || column.sorttype == 5)
                    {
                        // Formats: 2 uses "N0" for whole numbers with group separators, 3 uses
                        // "N2" for two decimals, and 5 uses "P" for percent, so 0.25 shows as 25
                        // percent with two decimals. Numbers are right-aligned unless align is 1.
                        col.DefaultCellStyle.Format = (column.sorttype == 2) ? "N0" : (column.sorttype == 3) ? "N2" : "P";
                        col.DefaultCellStyle.Alignment = (column.align == 1) ? DataGridViewContentAlignment.MiddleLeft :
                            DataGridViewContentAlignment.MiddleRight;
                    }
                    col.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
                    dataGridView1.Columns.Add(col);
                }

                dataGridView1.AllowUserToResizeRows = true;
                // The display order is restored only after every column exists, since DisplayIndex
                // is set column by column.
                LoadColumnOrder();

                // Center header text
                foreach (DataGridViewColumn column in dataGridView1.Columns)
                {
                    column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// Fills the status list, the type combo and the model chooser in list order, so each
        /// control's index is also the index into planStatus, devisType or _listModels.
        /// comboModelChoice must exist; without it the exception is shown and the chooser stays
        /// empty.
        /// </summary>
        private void FillListValues()
        {
            _doRefresh = false;
            try
            {
                // Load devis status value

                if (_devisInfoObject != null && _devisInfoObject.devisStatus != null)
                {
                    var listBoxCtl = searchTableLayoutPanel.Controls["listPTTStatus"] as ListBox;
                    if (listBoxCtl != null)
                    {
                        foreach (var status in _devisInfoObject.planStatus)
                        {
                            listBoxCtl.Items.Add((status.value == 0) ? "Non renseigné" : status.name);
                        }
                    }
                }

                // devis type
                if (_devisInfoObject != null && _devisInfoObject.devisType != null)
                {
                    var comboDevisType = searchTableLayoutPanel.Controls["comboPTTType"] as ComboBox;
                    if (comboDevisType != null)
                    {
                        foreach (var type in _devisInfoObject.devisType)
                            comboDevisType.Items.Add((type.value == 0) ? "Non renseigné" : type.name);
                    }
                }

                // modelName
                var modelChoice = searchTableLayoutPanel.Controls["comboModelChoice"] as ComboBox;
                foreach (var model in _listModels)
                    modelChoice.Items.Add(model);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
            _doRefresh = true;
        }

        /// <summary>
        /// Copies the model's saved criteria into the controls. _doRefresh is off, so setting
        /// comboModelChoice doesn't reload the model. Values are stored as text: dates as yyyyMMdd,
        /// combos and lists as item indexes, check and radio buttons as 1 or 0. Null values are
        /// normalised to empty strings first, which later code relies on when it reads Length.
        /// </summary>
        private void SetSearchValues()
        {
            _doRefresh = false;
            foreach (var gidControl in _reportObject.searchcriteria.gidcontrols)
            {
                if (string.IsNullOrEmpty(gidControl.searchvalue))
                    gidControl.searchvalue = "";

                switch (gidControl.controltype)
                {
                    case 1: // text
                        var txtBox = searchTableLayoutPanel.Controls[gidControl.name] as TextBox;
                        if (txtBox != null)
                        {
                            txtBox.Text = gidControl.searchvalue;
                        }

                        break;
                    case 2: // datetime
                        var dateCtl = searchTableLayoutPanel.Controls[gidControl.name] as DateTimePicker;
                        if (dateCtl != null)
                        {
                            // Only an 8-character yyyyMMdd value sets the picker and checks it;
                            // any other length leaves the picker as it was built.
                            if (gidControl.searchvalue.Length == 8)
                            {
                                int iYear =
                                    Convert.ToInt32(gidControl.searchvalue.Substring(0, 4));
                                int iMonth = Convert.ToInt32(gidControl.searchvalue.Substring(4, 2));
                                int iDay =
                                    Convert.ToInt32(gidControl.searchvalue.Substring(6, 2));
                                dateCtl.Checked = true;
                                dateCtl.Value = new DateTime(iYear, iMonth, iDay);
                            }
                        }
                        break;
                    case 3: // combo
                        var comboBox = searchTableLayoutPanel.Controls[gidControl.name] as ComboBox;
                        if (comboBox != null)
                        {
                            // The chooser shows the current model's name, not a stored index.
                            // textModelName gets the same name, or stays empty when the name isn't
                            // in the list.
                            if (comboBox.Name == "comboModelChoice")
                            {
                                string strFile = GetLastUsedModelName();
                                int nCntr = 0;
                                foreach (var item in comboBox.Items)
                                {
                                    if (item.ToString() == strFile)
                                        comboBox.SelectedIndex = nCntr;
                                    ++nCntr;
                                }
                                var modelNameCtl = searchTableLayoutPanel.Controls["textModelName"] as TextBox;
                                modelNameCtl.Text = comboBox.SelectedItem as string;
                            }
                            else if (gidControl.searchvalue.Length > 0)
                            {
                                int index = Convert.ToInt32(gidControl.searchvalue);
                                comboBox.SelectedIndex = index;
                            }
                            else
                            {
                                comboBox.SelectedIndex = -1;
                            }
                        }
                        break;
                    case 4: // check button
                        var chkButton = searchTableLayoutPanel.Controls[gidControl.name] as CheckBox;
                        if (chkButton != null)
                        {
                            if (gidControl.searchvalue.Length > 0)
                            {
                                if (Convert.ToInt32(gidControl.searchvalue) == 1)
                                    chkButton.Checked = true;
                                else
                                    chkButton.Checked = false;
                            }
                            else
                            {
                                chkButton.Checked = false;
                            }
                        }
                        break;
                    case 5: // radio button
                        var radButton = searchTableLayoutPanel.Controls[gidControl.name] as RadioButton;
                        if (radButton != null)
                        {
                            // A stored 1 checks the radio, 0 leaves it as it is, and only an empty
                            // value unchecks it.
                            if (gidControl.searchvalue.Length > 0)
                            {
                                if (Convert.ToInt32(gidControl.searchvalue) == 1)
                                    radButton.Checked = true;
                            }
                            else
                            {
                                radButton.Checked = false;
                            }
                        }
                        break;
                    case 6: // list box
                        var listBox = searchTableLayoutPanel.Controls[gidControl.name] as ListBox;
                        if (listBox != null)
                        {
                            if (gidControl.searchvalue.Length > 0)
                            {
                                // Each index is selected in turn. In a multi-select list, setting
                                // SelectedIndex adds to the selection, so "0,2" selects both
                                // items; a single-select list keeps only the last one.
                                string[] stringList = gidControl.searchvalue.Split(',');
                                foreach (var item in stringList)
                                {
                                    int index = Convert.ToInt32(item);
                                    listBox.SelectedIndex = index;
                                }
                            }
                            else
                            {
                                listBox.ClearSelected();
                            }
                        }
                        break;
                }
            }
            _doRefresh = true;
        }
        /// <summary>
        /// Reads every criterion control back into the model as text. Each value is cleared first,
        /// so a missing control saves an empty criterion. The formats mirror SetSearchValues: a
        /// checked date becomes yyyyMMdd and an unchecked one stays empty, combos store their
        /// index, and list boxes store their selected indexes joined with commas, such as "0,2".
        /// </summary>
        private void GetSearchValues()
        {
            foreach (var gidControl in _reportObject.searchcriteria.gidcontrols)
            {
                // Clear control
                gidControl.searchvalue = "";

                switch (gidControl.controltype)
                {
                    case 1: // text
                        var txtBox = searchTableLayoutPanel.Controls[gidControl.name] as TextBox;
                        if (txtBox != null)
                        {
                            gidControl.searchvalue = txtBox.Text.Trim();
                        }
                        break;
                    case 2: // datetime
                        var dateCtl = searchTableLayoutPanel.Controls[gidControl.name] as DateTimePicker;
                        if (dateCtl != null)
                        {
                            if (dateCtl.Checked)
                            {
                                DateTime dateSelect = dateCtl.Value;
                                gidControl.searchvalue = $"{dateSelect.Year:0000}{dateSelect.Month:00}{dateSelect.Day:00}";
                            }
                        }
                        break;
                    case 3: // combo
                        var comboBox = searchTableLayoutPanel.Controls[gidControl.name] as ComboBox;
                        if (comboBox != null)
                        {
                            if (comboBox.SelectedIndex != -1)
                            {
                                gidControl.searchvalue = comboBox.SelectedIndex.ToString();
                            }
                        }
                        break;
                    case 4: // check button
                        var chkButton = searchTableLayoutPanel.Controls[gidControl.name] as CheckBox;
                        if (chkButton != null)
                            gidControl.searchvalue = chkButton.Checked ? "1" : "0";
                        break;
                    case 5: // radio button
                        var radButton = searchTableLayoutPanel.Controls[gidControl.name] as RadioButton;
                        if (radButton != null)
                            gidControl.searchvalue = radButton.Checked ? "1" : "0";
                        break;
                    case 6: // list box
                        var listBox = searchTableLayoutPanel.Controls[gidControl.name] as ListBox;
                        if (listBox != null)
                        {
                            foreach (var item in listBox.SelectedIndices)
                                gidControl.searchvalue += $"{item},";
                            // remove the last comma
                            if (gidControl.searchvalue.Length > 0)
                                gidControl.searchvalue = gidControl.searchvalue.Substring(0, gidControl.searchvalue.Length - 1);
                        }
                        break;
                }
            }
        }

        private void RAZCriteria()
        {
            foreach (var gidControl in _reportObject.searchcriteria.gidcontrols)
            {
                gidControl.searchvalue = "";

                switch (gidControl.controltype)
                {
                    case 1: // text
                        var txtBox = searchTableLayoutPanel.Controls[gidControl.name] as TextBox;
                        if (txtBox != null)
                        {
                            if (txtBox.Name == "textModelName")
                                gidControl.searchvalue = txtBox.Text;
                            else
                                txtBox.Text = gidControl.searchvalue;
                        }
                        break;
                    case 2: // datetime

                        var dateCtl = searchTableLayoutPanel.Controls[gidControl.name] as DateTimePicker;
                        if (dateCtl != null)
                            dateCtl.Checked = false;
                        break;
                    case 3: // combo
                        var comboBox = searchTableLayoutPanel.Controls[gidControl.name] as ComboBox;
                        if (comboBox != null && (comboBox.Name != "comboModelChoice"))
                            comboBox.SelectedIndex = -1;

                        break;
                    case 4: // check button
                        var chkButton = searchTableLayoutPanel.Controls[gidControl.name] as CheckBox;
                        if (chkButton != null)
                            chkButton.Checked = false;
                        break;
                    case 5: // radio button
                        var radButton = searchTableLayoutPanel.Controls[gidControl.name] as RadioButton;
                        if (radButton != null)
                            radButton.Checked = false;
                        break;
                    case 6: // list box
                        var listBox = searchTableLayoutPanel.Controls[gidControl.name] as ListBox;
                        if (listBox != null)
                            listBox.ClearSelected();
                        break;
                }
            }
        }

        /// <summary>
        /// Captures the on-screen criteria into the model first, so the query, the saved criteria
        /// the chart code reads and a later export all agree.
        /// </summary>
        private string GetQueryString()
        {
            bool chkEFYes = false;
            bool chkEFNo = false;
            GetSearchValues();
            return GetConditionQueryForList(ref chkEFYes, ref chkEFNo);
        }
        /// <summary>
        /// Licence check per option number. The section is LICENCE_USER followed by textNumPS when
        /// it is filled, or by the current user otherwise. A number outside 50 to 200 fails without
        /// a message. A missing Name, or a stored entry for this number that differs from the value
        /// derived from the Name and the number, shows the licence message and fails.
        /// </summary>
        public bool IsLicenceOK(int nType)
        {
            var iniFile = new IniFile();

            string mySection;
            var textNumPS = searchTableLayoutPanel.Controls["textNumPS"] as TextBox;
            if (textNumPS != null && textNumPS.Text.Trim().Length > 0)
                mySection = "LICENCE_USER" + textNumPS.Text.Trim();
            else
                mySection = "LICENCE_USER" + _currentUser.ToString();

            string iniFilePath = $"{_assemblyPath}wingid\\licence.dat";

            if (nType < 50 || nType > 200)
                return false;

            string szName = iniFile.IniReadValue(mySection, "Name", iniFilePath);

            szName.Trim();
            if (szName.Length <= 0)
            {
                MessageBox.Show("Vous n'avez pas encore la licence pour utiliser cette option.\n" +
                                "Vous pouvez contacter notre équipe support ou équipe commerciale.",
                    "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            uint u = 0;
            double d;
            {
                foreach (char c in szName)
                {
                    byte x = (byte)c;
                    u += (System.Convert.ToUInt32(x) * 1007);
                }

                d = (u / (double)nType);
            }

            szName = String.Format("{0:F5}", d);
            szName = szName.Replace('.', '_');
            szName = szName.Replace(',', '_');
            string szValue = String.Format("{0:D}", nType);
            string szLicence = iniFile.IniReadValue(mySection, szValue, iniFilePath);

            if (szName != szLicence)
            {
                MessageBox.Show("Vous n'avez pas encore la licence pour utiliser cette option.\n" +
                                "Vous pouvez contacter notre équipe support ou équipe commerciale.",
                    "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Option number per mode: 101 for synthesis, 102 for list, 103 for details. Any other mode
        /// passes without a check.
        /// </summary>
        private bool IsLicenceValid()
        {
            if (_searchType == 1)
                return IsLicenceOK(101);
            if (_searchType == 2)
                return IsLicenceOK(102);

            return _searchType != 3 || IsLicenceOK(103);
        }

        /// <summary>
        /// Normalises a typed number for the SQL text using the invariant culture, where the dot is
        /// the decimal separator and the comma a thousands separator: "12.50" gives 12.50 and
        /// "1,000" gives 1000. Text that doesn't parse becomes the literal NULL; a comparison with
        /// NULL is never true in SQL, so that criterion then matches no rows.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            decimal number;
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                return number.ToString(CultureInfo.InvariantCulture);

            return "NULL";
        }

        /// <summary>
        /// Builds the whole SQL statement for the current mode. Synthesis types 1 to 3 start with a
        /// one-row SELECT of nulls labelled "Total", joined by UNION ALL to a grouped query; type 4
        /// is a fixed four-block union. Each filled criterion adds one condition ending in " and ",
        /// and the last one is trimmed. In every mode except the global view, the model's columns
        /// are appended to the SELECT.
        /// </summary>
        private string GetConditionQueryForList(ref bool chkEFYes, ref bool chkEFNo)
        {
            // For list and details the model's first column follows "select 0 " directly. When
            // that column is a plain field name, SQL reads the name as the alias of a constant 0
            // rather than as a table column.
            var strColumn = "select 0 ";
            var strCondition = "";
            // The status column is taken from plantinfo, aliased a in every FROM clause below.
            string t_table = "a.";

            if (_searchType == 1)
            {
                // The header SELECT fixes the names and order of the result columns, because in a
                // UNION ALL the names come from the first SELECT. The model's columns appended
                // after "( select" must match these in number and order.
                if (_syntheseType == 1)
                    strColumn =
                        "select  0 as indexnb, 'Total' as given_name, null as nb_ptt, null as nbptt_percent, null as total_temps, null as total, null as moyen_total, null as total_structure, null as total_prothese, null as total_annexe1,null as total_annexe2,null as total_fraisspecific, null as total_cost, null as total_benefit, null as total_hourlybenefit union all ( select ";
                else if (_syntheseType == 2)
                    strColumn =
                        "select  0 as indexnb, 'Total' as given_name, null as nb_ptt, null as nbptt_percent, null as total_temps, null as total, null as moyen_total, null as total_structure, null as total_prothese, null as total_annexe1,null as total_annexe2,null as total_fraisspecific, null as total_cost, null as total_benefit, null as total_hourlybenefit union all ( select ";
                else if (_syntheseType == 3)
                    strColumn =
                        "select  0 as type_nb, 'Total' as predominance, 0 as status_nb, null as status_name, null as nb_ptt, null as nbptt_percent, null as total_temps, null as total, null as moyen_total, null as total_structure, null as total_prothese, null as total_annexe1,null as total_annexe2,null as total_fraisspecific, null as total_cost, null as total_benefit, null as total_hourlybenefit union all(select ";
                else if (_syntheseType == 4)
                {
                    // Type 4 returns header row 0, status rows 1, header row 2 and type rows 3.
                    // AddTotalRow finds the blocks by these sort_order values.
                    strColumn =
                        "select 0 as sort_order, 'Statut du plan de traitement' as given_name, null as nb_ptt, null as nbptt_percent, null as total_temps, null as total, null as moyen_total, null as total_structure, null as total_prothese, null as total_annexe1, null as total_annexe2,null as total_fraisspecific,null as total_cost, null as total_benefit, null as total_hourlybenefit";
                    strColumn +=
                        " union all (select 1 as sort_order,  (case when length(planstatus_name) > 0 then planstatus_name else 'Non renseigné' end) as given_name, ";
                    strColumn +=
                        " count(a.id_plantinf) as nb_ptt, 0.0 as nbptt_percent,sum(temps) as total_temps,sum(totalptt) as total, 0.0 as moyen_total, sum(cost_ptt)-sum(expense_ptt) as total_structure, ";
                    // Aliases in later parts of a UNION ALL rename nothing, so this column keeps
                    // the name from the header SELECT and is read back as total_cost.
                    strColumn +=
                        " sum(expense_prothese) as total_prothese, sum(expense_annexe1) as total_annexe1,sum(expense_annexe2) as total_annexe2, sum(expense_ptt) as total_fraisspecific,sum(cost_ptt) as total_cout_ptt,sum(ptt_profit) as total_benefit, sum(ptt_profit)/(sum(temps)/60.0) as total_hourlybenefit";
                    strColumn +=
                        " from plantinfo as a inner join planstatus on a.status = planstatus.planstatus_nb  left join plantprofit as b on  a.id_plantinf=b.id_plantinf ";
                }
            }

            foreach (var gidControl in _reportObject.searchcriteria.gidcontrols)
            {
                string columnName = gidControl.name;
                switch (columnName)
                {
                    case "textNumPS": // num_PS
                        // Numbers pass through ToSqlNumber before they go into the text.
                        if (gidControl.searchvalue.Length > 0) { strCondition += $"numps={ToSqlNumber(gidControl.searchvalue)} and "; }
                        break;
                    case "dateCreateStart": // DateCreate
                        // Dates, which GetSearchValues wrote as eight yyyyMMdd digits, are
                        // inserted unquoted and compared as plain numbers with the integer date
                        // columns.
                        if (gidControl.searchvalue.Length > 0) { strCondition += $"datepttt >= {gidControl.searchvalue} and "; }
                        break;
                    case "dateCreateEnd": // DateCreate
                        if (gidControl.searchvalue.Length > 0) { strCondition += $"datepttt <= {gidControl.searchvalue} and "; }
                        break;
                    case "dateModifStart": // DateModif
                        if (gidControl.searchvalue.Length > 0) { strCondition += $"date_pttmodif >={gidControl.searchvalue} and "; }
                        break;
                    case "dateModifEnd": // DateModif
                        if (gidControl.searchvalue.Length > 0) { strCondition += $"date_pttmodif <={gidControl.searchvalue} and "; }
                        break;
                    case "dateStatusStart": // Date modif status
                        if (gidControl.searchvalue.Length > 0) { strCondition += $"date_pttstatus >= {gidControl.searchvalue} and "; }
                        break;
                    case "dateStatusEnd": // Date modif status
                        if (gidControl.searchvalue.Length > 0) { strCondition += $"date_pttstatus <= {gidControl.searchvalue} and "; }
                        break;
                    case "textTitle": // title
                        if (gidControl.searchvalue.Length > 0)
                        {
                            // Each space-separated word must appear somewhere in titre, ignoring
                            // case: "abc def" gives titre ilike all (array['%abc%','%def%']).
                            // Single quotes are doubled inside the literals.
                            string[] stringList = gidControl.searchvalue.Split(' ');
                            strCondition += $"titre ilike all (array[";
                            foreach (var item in stringList)
                            {
                                string pItem = item.Replace("'", "''");
                                strCondition += $"'%{pItem}%',";
                            }

                            if (strCondition.EndsWith(","))
                                strCondition = strCondition.Substring(0, strCondition.Length - 1);
                            strCondition += "]) and ";
                        }
                        break;
                    case "listPTTStatus": // PTT Status
                        if (gidControl.searchvalue.Length > 0)
                        {
                            // Selected list indexes become status codes joined by OR inside
                            // parentheses: "0,2" gives (a.status = c0 or a.status = c2), where c0
                            // and c2 are the codes at planStatus positions 0 and 2.
                            strCondition += "(";
                            string[] stringList = gidControl.searchvalue.Split(',');
                            foreach (var item in stringList)
                            {
                                int index = Convert.ToInt32(item);
                                strCondition += $"{t_table}status = {_devisInfoObject.planStatus[index].value} or ";
                            }

                            if (strCondition.EndsWith(" or "))
                                strCondition = strCondition.Substring(0, strCondition.Length - 4);
                            strCondition += ") and ";
                        }
                        break;
                    case "comboPTTType": // PTT Type
                        if (gidControl.searchvalue.Length > 0)
                        {
                            // The combo index is turned into the code at that position of
                            // devisType.
                            int index = Convert.ToInt32(gidControl.searchvalue);
                            strCondition += $"typepttt = {_devisInfoObject.devisType[index].value} and ";
                        }
                        break;
                    case "textMinPTTPrice": // PTT TTC
                        if (gidControl.searchvalue.Length > 0)
                        {
                            strCondition += $"totalptt >= {ToSqlNumber(gidControl.searchvalue)} and ";
                        }
                        break;
                    case "textMaxPTTPrice": // PTT TTC
                        if (gidControl.searchvalue.Length > 0)
                        {
                            strCondition += $"totalptt <= {ToSqlNumber(gidControl.searchvalue)} and ";
                        }
                        break;
                    case "textMinPrixActe": // Acte Price
                        if (gidControl.searchvalue.Length > 0)
                        {
                            strCondition += $"prix >= {ToSqlNumber(gidControl.searchvalue)} and ";
                        }
                        break;
                    case "textMaxPrixActe": // Acte Price
                        if (gidControl.searchvalue.Length > 0)
                        {
                            strCondition += $"prix <= {ToSqlNumber(gidControl.searchvalue)} and ";
                        }
                        break;
                    case "textLibActe": // Lib Acte
                        if (gidControl.searchvalue.Length > 0)
                        {
                            var stringList = gidControl.searchvalue.Split(' ');
                            // Same all-words pattern as textTitle, applied to libelle.
                            strCondition += $"libelle ilike all (array[";
                            foreach (var item in stringList)
                            {
                                string pItem = item.Replace("'", "''");
                                strCondition += $"'%{pItem}%',";
                            }

                            if (strCondition.EndsWith(","))
                                strCondition = strCondition.Substring(0, strCondition.Length - 1);
                            strCondition += "]) and ";
                        }
                        break;
                    case "textCodeActe": // Code Acte
                        if (gidControl.searchvalue.Length > 0)
                        {
                            var stringList = gidControl.searchvalue.Split(' ');
                            // The words become a case-insensitive regular expression alternation:
                            // "ab cd" gives code_ss ~* 'ab|cd', which matches either word anywhere
                            // in the code.
                            strCondition += $"code_ss ~* '";
                            foreach (var item in stringList)
                            {
                                string pItem = item.Replace("'", "''");
                                strCondition += $"{pItem}|";
                            }

                            if (strCondition.EndsWith("|"))
                                strCondition = strCondition.Substring(0, strCondition.Length - 1);
                            strCondition += "' and ";
                        }
                        break;
                    case "textObservation": // Observation
                        if (gidControl.searchvalue.Length > 0)
                        {
                            var stringList = gidControl.searchvalue.Split(' ');
                            // The words are joined with &, so to_tsquery requires all of them,
                            // using the text-search configuration named in the string.
                            strCondition += $"observ_text @@ to_tsquery('gid_dict','";
                            foreach (var item in stringList)
                            {
                                string pItem = item.Replace("'", "''");
                                strCondition += $"{pItem} & ";
                            }

                            if (strCondition.EndsWith(" & "))
                                strCondition = strCondition.Substring(0, strCondition.Length - 3);
                            strCondition += "') and ";
                        }
                        break;
                    case "textCostMin":
                        // The cost range is added only while chkEFNo is false.
                        if (!chkEFNo)
                        {
                            if (gidControl.searchvalue.Length > 0)
                            {
                                strCondition += $"cost_ptt >= {ToSqlNumber(gidControl.searchvalue)} and ";
                            }
                        }
                        break;
                    case "textCostMax":
                        if (!chkEFNo)
                        {
                            if (gidControl.searchvalue.Length > 0)
                            {
                                strCondition += $"cost_ptt <= {ToSqlNumber(gidControl.searchvalue)} and ";
                            }
                        }
                        break;
                }
            }
            // Removes the last " and ", which is 5 characters long.
            if (strCondition.EndsWith(" and "))
                strCondition = strCondition.Substring(0, strCondition.Length - 5);

            // Columns come from the model, except in the global view, whose SELECT list is fixed
            // above.
            if (_searchType != 1 || (_searchType == 1 && _syntheseType != 4))
            {
                // Get columns informattion
                foreach (var conlumnInfo in _reportObject.columnInfo)
                {
                    // dent is trimmed. Date fields are stored as numbers and rebuilt as dates:
                    // to_char with the mask 00000000 pads them to eight digits, and to_date reads
                    // those as yyyymmdd. daterappel values of 0 or below are swapped for a fixed
                    // valid value first, so that to_date always gets eight digits.
                    if (conlumnInfo.fieldname == "dent")
                        strColumn += $"trim(from {conlumnInfo.fieldname}) as dent,";
                    else if (!conlumnInfo.isdate)
                    {
                        if (conlumnInfo.alias.Length > 0)
                            strColumn += $"{conlumnInfo.fieldname} as {conlumnInfo.alias},";
                        else
                            strColumn += $"{conlumnInfo.fieldname},";
                    }
                    else
                    {
                        if (conlumnInfo.fieldname == "daterappel")
                            strColumn +=
                                $"to_date(to_char( (case when daterappel <= 0 then 19700101 else daterappel end), '00000000'), 'yyyymmdd') as {conlumnInfo.alias},";
                        else
                            strColumn +=
                                $"to_date(to_char({conlumnInfo.fieldname}, '00000000'), 'yyyymmdd') as {conlumnInfo.alias},";
                    }
                }
                if (strColumn.EndsWith(","))
                    strColumn = strColumn.Substring(0, strColumn.Length - 1);
            }

            if (_searchType == 2)
            {
                // List: one row per plantinfo row with its status, type, patient and profit. The
                // left join keeps the rows that have no plantprofit row.
                strColumn +=
                    $" from plantinfo as a inner join planstatus on a.status = planstatus_nb inner join typedevis on typedevis_nb=a.typepttt  inner join patient on patient.numpat=a.numpat  left join plantprofit on a.id_plantinf=plantprofit.id_plantinf";
            }
            else if (_searchType == 3)
            {
                // Details: the inner join with plantdetails gives one row per detail line, so a
                // plan with several lines appears several times.
                strColumn +=
                    $" from plantinfo as a inner join planstatus on a.status = planstatus_nb inner join typedevis on typedevis_nb=a.typepttt  inner join patient on patient.numpat=a.numpat inner join plantdetails on  a.id_plantinf = plantdetails.id_plantinf";
            }
            else if (_searchType == 1)
            {
                // The synthesis FROM clauses left-join plantprofit under alias b, so rows without
                // profit data are still counted.
                if (_syntheseType == 1)
                    strColumn +=
                        $"  from plantinfo as a inner join planstatus on a.status = planstatus.planstatus_nb left join plantprofit as b on  a.id_plantinf=b.id_plantinf";
                else if (_syntheseType == 2)
                    strColumn +=
                        $"  from plantinfo as a inner join typedevis on a.typepttt = typedevis.typedevis_nb  left join plantprofit as b on  a.id_plantinf=b.id_plantinf";
                else if (_syntheseType == 3)
                    strColumn +=
                        $" from plantinfo as a inner join planstatus on a.status = planstatus.planstatus_nb inner join typedevis on a.typepttt = typedevis.typedevis_nb left join plantprofit as b on a.id_plantinf = b.id_plantinf";
            }

            if (strCondition.Length > 0)
                strColumn += $" where {strCondition}";

            if (_searchType == 2)
            {
                strColumn += $" order by datepttt desc";
            }
            else if (_searchType == 3)
            {
                strColumn += $" order by datepttt desc, fullname asc, numpttt desc\r\n";
            }
            else if (_searchType == 1)
            {
                // The closing parenthesis ends the "( select" opened in the header part, so GROUP
                // BY and ORDER BY apply inside the grouped part.
                if (_syntheseType == 1)
                    strColumn += $" group by planstatus_nb,planstatus_name order by planstatus_nb);";
                else if (_syntheseType == 2)
                    strColumn += $" group by typedevis_nb,typedevis_name order by typedevis_nb);";
                else if (_syntheseType == 3)
                    strColumn +=
                        $" group by planstatus_nb,planstatus_name,typedevis_nb, typedevis_name order by typedevis_nb,planstatus_nb);";
                else if (_syntheseType == 4)
                {
                    // Closes the status block. The type block below repeats the same WHERE text,
                    // so both blocks count the same set of rows.
                    strColumn +=
                        $" group by planstatus_nb,planstatus_name order by planstatus_nb)";
                    strColumn +=
                        $" union all (select 2 as sort_order, 'Prédominance du plan de traitement' as given_name, null as nb_ptt, null as nbptt_percent, null as total_temps, null as total,  null as moyen_total, null as total_structure, null as total_prothese, null as total_annexe1,null as total_annexe2,null as total_fraisspecific, null as total_cost, null as total_benefit, null as total_hourlybenefit )  ";
                    // The type block's sum of totalptt is aliased total_ptt, but in a UNION ALL it
                    // is still read as the header's total column.
                    strColumn +=
                        $" union all (select 3 as sort_order,(case when length(typedevis_name) > 0 then typedevis_name else 'Non renseigné' end) as given_name, count(a.id_plantinf) as nb_ptt, 0.0 as nbptt_percent, sum(temps) as total_temps,sum(totalptt) as total_ptt, 0.0 as moyen_total, sum(cost_ptt)-sum(expense_ptt) as total_structure, ";
                    strColumn +=
                        $" sum(expense_prothese) as total_prothese, sum(expense_annexe1) as total_annexe1,sum(expense_annexe2) as total_annexe2, sum(expense_ptt) as total_fraisspecific,sum(cost_ptt) as total_cost,sum(ptt_profit) as total_benefit, sum(ptt_profit)/(sum(temps)/60.0) as total_hourlybenefit ";
                    strColumn +=
                        $" from plantinfo as a inner join typedevis on a.typepttt = typedevis.typedevis_nb left join plantprofit as b on  a.id_plantinf=b.id_plantinf ";
                    if (strCondition.Length > 0)
                        strColumn += $" where {strCondition}";
                    strColumn +=
                        $" group by typedevis_nb,typedevis_name order by typedevis_nb)";
                }
            }

            return strColumn;
        }


        /// <summary>
        /// Writes an Excel file with two sheets. The first holds the results as displayed: visible
        /// columns in display order, and all rows of _dataTable rather than just the page. The
        /// second holds the search criteria translated into readable text. The file goes to the
        /// model's export folder, which is created if needed, under the model's file name plus a
        /// timestamp.
        /// </summary>
        private void ExportDatas()
        {
            string sTitle = "Inconnue";
            string condition = "";
            int index = 0;

            switch (_searchType)
            {
                case 1: // OverView
                    if (_syntheseType == 1)
                        sTitle = "Synthèse - Statut du PTTT";
                    else if (_syntheseType == 2)
                        sTitle = "Synthèse -Prédominance du PTTT";
                    else if (_syntheseType == 3)
                        sTitle = "Synthèse - Statut et prédominance du PTTT";
                    else
                        sTitle = "Synthèse globale";
                    break;
                case 2: // List
                    sTitle = "Liste des PTTT";
                    break;
                case 3: // Details
                    sTitle = "Détails des PTTT";
                    break;
                default:
                    sTitle = "Inconnue";
                    break;
            }
            var dataTable = new DataTable();
            dataTable.Clear();
            dataTable.Columns.Add("Titre");
            dataTable.Columns.Add("Valeur");
            var dataRow = dataTable.NewRow();

            dataRow["Titre"] = sTitle;
            dataRow["Valeur"] = " ";
            dataTable.Rows.Add(dataRow);

            foreach (var control in _reportObject.searchcriteria.gidcontrols)
            {
                // The model chooser and the model name are not search criteria, so they are left
                // out.
                if (control.name != "comboModelChoice" && control.name != "textModelName") // Add all stuffs except
                {
                    var row = dataTable.NewRow();
                    row["Titre"] = control.title;
                    condition = control.searchvalue;
                    if (control.searchvalue.Length > 0)
                    {
                        switch (control.controltype)
                        {
                            case 2: // date
                                // A stored yyyyMMdd value is shown as dd/MM/yyyy.
                                if (condition.Length == 8)
                                {
                                    int iYear = Convert.ToInt32(condition.Substring(0, 4));
                                    int iMonth = Convert.ToInt32(condition.Substring(4, 2));
                                    int iDay = Convert.ToInt32(condition.Substring(6, 2));
                                    condition = $"{iDay:00}/{iMonth:00}/{iYear:0000}";
                                }
                                break;
                            case 3: // combo
                                // comboPTTType's stored number is matched against each type's
                                // value and replaced by its name, or "Non renseigné" for 0. Other
                                // combos keep the stored number.
                                index = 0;
                                int.TryParse(condition, out index);
                                if (control.name == "comboPTTType")
                                {
                                    foreach (var type in _devisInfoObject.devisType)
                                    {
                                        if (type.value == index)
                                        {
                                            if (index == 0)
                                                condition = "Non renseigné";
                                            else
                                                condition = type.name;
                                            break;
                                        }
                                    }
                                }

                                break; //text
                            case 4: // check button
                            case 5: // radio button
                                int ival = 0;
                                int.TryParse(condition, out ival);
                                // Check and radio values become "Case cochée" or "Case non
                                // cochée".
                                condition = ((ival == 1) ? "Case cochée" : "Case non cochée");
                                break;
                            case 6: // list box
                                // Each stored number in the list is matched against the status
                                // values and replaced by that status's name. The names are joined
                                // with ";" and the trailing separator is cut.
                                if (control.name == "listPTTStatus")
                                {
                                    var listCondition = condition.Split(',');
                                    condition = "";
                                    foreach (var item in listCondition)
                                    {
                                        index = Convert.ToInt32(item);
                                        foreach (var status in _devisInfoObject.planStatus)
                                        {
                                            if (status.value == index)
                                            {
                                                if (index == 0)
                                                    condition += "Non renseigné;";
                                                else
                                                    condition += $"{status.name};";
                                                break;
                                            }
                                        }
                                    }

                                    if (condition.Length > 1)
                                        condition = condition.Substring(0, condition.Length - 1);
                                }

                                break;
                        }
                    }

                    row["Valeur"] = condition;
                    dataTable.Rows.Add(row);
                }
            }

            //add to DataTable records
            DataTable dataTableResult = new DataTable();
            List<string> lstIndex = new List<string>();

            index = 0;

            //Adding the Columns
            try
            {
                // Columns go in display order, and only when visible: for display indexes [1, 2,
                // 0] on columns 0 to 2, the sheet order is column 2, column 0, column 1. lstIndex
                // keeps each column's DataPropertyName so that row values come from the matching
                // query column.
                for (int displayIndex = 0; displayIndex < dataGridView1.Columns.Count; displayIndex++)
                {
                    for (int column = 0; column < dataGridView1.Columns.Count; column++)
                    {
                        if (dataGridView1.Columns[column].DisplayIndex == displayIndex &&
                            dataGridView1.Columns[column].Visible)
                        {
                            dataTableResult.Columns.Add(dataGridView1.Columns[column].HeaderText,
                                dataGridView1.Columns[column].ValueType);
                            lstIndex.Add(dataGridView1.Columns[column].DataPropertyName);
                        }
                    }
                }

                // Adding the Rows
                int rowCnt = 0;
                foreach (DataRow dataRow1 in _dataTable.Rows)
                {
                    if (rowCnt != 0 || _searchType == 1) // First row is total row, no need to include for client
                    {
                        dataTableResult.Rows.Add();
                        index = 0;
                        foreach (string cellItem in lstIndex)
                        {
                            // Cells are read by column name from the full result, so neither
                            // hidden columns nor the page window affect which values are written.
                            dataTableResult.Rows[dataTableResult.Rows.Count - 1][index] =
                                dataRow1[cellItem];
                            ++index;
                        }
                    }
                    rowCnt++;
                }

                //Export to Excel

                if (!Directory.Exists(_reportObject.exportInfo.foldername))
                {
                    Directory.CreateDirectory(_reportObject.exportInfo.foldername);
                }

                // The time part uses an "h" and "-" instead of colons, which Windows file names
                // can't contain. Seconds are included, so exports made more than a second apart
                // get different names.
                string strNow = DateTime.Now.ToString("dd-MM-yyyy à HH'h'mm-ss");
                string finalPath = _reportObject.exportInfo.foldername + "\\" +
                                   _reportObject.exportInfo.filename + " " + strNow;

                using (XLWorkbook wb = new XLWorkbook())
                {
                    // Excel sheet names hold at most 31 characters.
                    wb.Worksheets.Add(dataTableResult, sTitle.Length > 31 ? sTitle.Substring(0, 31) : sTitle);
                    wb.Worksheets.Add(dataTable, "Critères de recherche");
                    wb.SaveAs(finalPath + ".xlsx");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// This is called with false while a search runs, so no second search or export starts
        /// until buttons are re-enabled. Export and paging are only turned off here: the results
        /// turn them back on.
        /// </summary>
        private void EnableButtons(bool bEnable)
        {
            btnRefresh.Enabled = bEnable;
            btnSave.Enabled = bEnable;
            btnInitCriteria.Enabled = bEnable;
            if (!bEnable)
                btnExport.Enabled = btnNext.Enabled = btnPrevious.Enabled = false;

            if (!bEnable)
                statusLabel.Text = "Recherche en cours, Veuillez patienter ...";
        }

        /// <summary>
        /// Starts a search: licence check, buttons disabled, then the connection string and the
        /// query built here on the UI thread, because the query reads the criteria controls, then
        /// the load on a worker. The await ends only after PopulateResults has run, so the buttons
        /// come back with the results in place. An empty connection string skips the search but
        /// still re-enables them.
        /// </summary>
        private async void btnRefresh_Click(object sender, EventArgs e)
        {
            if (!IsLicenceValid())
            {
                return;
            }

            EnableButtons(false);
            _connectionString = GetConnectionString();
            _queryString = GetQueryString();
            // A new search starts at the first data row after row 0.
            _startRow = 1;
            if (!string.IsNullOrEmpty(_connectionString))
                await Task.Run(() =>
                {
                    return GetDataSetAsync();
                });
            EnableButtons(true);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveReportModelInfo();
        }

        /// <summary>
        /// After confirmation, deletes the file of the model selected in the chooser, makes the
        /// principal model current and reloads everything. The button is disabled while the
        /// principal model is current.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            var res = MessageBox.Show("Etes-vous sûr de vouloir supprimer le modèle d'affichage en cours définitivement ?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (res == DialogResult.Yes)
            {
                var comboChoice = searchTableLayoutPanel.Controls["comboModelChoice"] as ComboBox;
                var selectedItem = (string)comboChoice.SelectedItem;
                string modelFileName =
                    $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}\\{selectedItem}.json";
                File.Delete(modelFileName);
                SetPrincipalModelName();
                ReloadDatas(true);
            }
        }
        /// <summary>
        /// Export runs only when the ExportData dialog, which is given this form, returns OK.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            var exportData = new ExportData(this);
            if (exportData.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            ExportDatas();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Steps back 100 rows. Next comes back on when rows remain after this page. Previous turns
        /// off when another step back would go before row 1: from start 101 the page moves to 1 and
        /// Previous goes off, while from 201 it moves to 101 and Previous stays on.
        /// </summary>
        private void btnPreviousPage_Click(object sender, EventArgs e)
        {
            _startRow -= 100;
            _currentPage--;
            btnNext.Enabled = !((_startRow + 100) >= _dataTable.Rows.Count);

            if (_startRow - 100 < 1)
                btnPrevious.Enabled = false;

            // Redraws the page without recomputing the totals or the page count.
            PopulateResults(false);
        }

        /// <summary>
        /// Steps forward 100 rows. Previous is enabled from the second page on, since _startRow is
        /// then at least 101.
        /// </summary>
        private void btnNextPage_Click(object sender, EventArgs e)
        {
            _startRow += 100;
            _currentPage++;
            // With 251 rows, moving to start 201 gives 301 >= 251, which turns Next off on the last
            // page.
            if ((_startRow + 100) >= _dataTable.Rows.Count)
                btnNext.Enabled = false;

            btnPrevious.Enabled = (_startRow - 100 < 1) ? false : true;

            PopulateResults(false);
        }

        /// <summary>
        /// Resets the current mode to its principal model by copying the pristine file from the
        /// AllModels folder over it, then reloads everything. Errors such as a missing source file
        /// show a message, and nothing is reloaded.
        /// </summary>
        private void btnInitCriteria_Click(object sender, EventArgs e)
        {
            SetPrincipalModelName();
            string strFile = GetLastUsedModelName();
            string modelName = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}\\{strFile}.json";
            string sourceFile = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\AllModels\\{strFile}.json";

            try
            {
                File.Copy(sourceFile, modelName, true);
                ReloadDatas(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        private void tableButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switches to another saved model of the same mode; it does nothing while code is setting
        /// the combo. The name box follows the choice, the choice becomes current, and the model
        /// reloads without rebuilding the criteria controls.
        /// </summary>
        private void comboModelChoice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_doRefresh)
                return;

            var comboBox = (ComboBox)sender;
            var modelNameCtl = searchTableLayoutPanel.Controls["textModelName"] as TextBox;
            modelNameCtl.Text = (string)comboBox.SelectedItem;
            SetLastUsedModelName(modelNameCtl.Text);
            ReloadDatas(false);
        }

        /// <summary>
        /// Allows digits and control keys such as Backspace; every other key is swallowed.
        /// </summary>
        private void textBoxNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Also accepts a dot, but only one: with "12." already typed, a second dot is swallowed.
        /// </summary>
        private void textBoxDecimal_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }

            // only allow one decimal point
            if (e.KeyChar == '.' && (sender as TextBox).Text.IndexOf('.') > -1)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Checking checkEFNo hides labelStatusEF, comboStatusEF and the other four listed controls
        /// and unchecks checkEFYes; unchecking shows them again. All of these controls must exist
        /// in the panel.
        /// </summary>
        private void checkEFNo_CheckedChanged(object sender, EventArgs e)
        {
            GCRadioButton radCheck = sender as GCRadioButton;
            // A check box of the model holds its criterion only.
            if (radCheck == null)
                return;
            searchTableLayoutPanel.Controls["labelStatusEF"].Visible = !radCheck.Checked;
            searchTableLayoutPanel.Controls["labelSoldeEFMin"].Visible = !radCheck.Checked;
            searchTableLayoutPanel.Controls["labelSoldeEFMax"].Visible = !radCheck.Checked;
            searchTableLayoutPanel.Controls["comboStatusEF"].Visible = !radCheck.Checked;
            searchTableLayoutPanel.Controls["textMinEFPrice"].Visible = !radCheck.Checked;
            searchTableLayoutPanel.Controls["textMaxEFPrice"].Visible = !radCheck.Checked;

            if (radCheck.Checked)
            {
                var radioBtn = searchTableLayoutPanel.Controls["checkEFYes"] as GCRadioButton;
                radioBtn.Checked = false;
            }
        }

        /// <summary>
        /// checkEFYes and checkEFNo exclude each other: checking this one unchecks checkEFNo.
        /// </summary>
        private void checkEFYes_CheckedChanged(object sender, EventArgs e)
        {
            GCRadioButton radCheck = sender as GCRadioButton;
            if (radCheck == null)
                return;

            if (radCheck.Checked)
            {
                var radioBtn = searchTableLayoutPanel.Controls["checkEFNo"] as GCRadioButton;
                radioBtn.Checked = false;
            }
        }
        /// <summary>
        /// The box's Tag is its series index. The series is shown or collapsed, and the flag is
        /// kept in chkseries so it is saved with the model.
        /// </summary>
        private void checkSeries_CheckChanged(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            int index = Convert.ToInt32(chk.Tag);
            if (graphChart.Series.Count > 0 && index < graphChart.Series.Count)
            {
                _lstDevisST[index].series.Visibility = (chk.Checked) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                _reportObject.TableInfo.chkseries[index] = (chk.Checked) ? 1 : 0;
            }
        }

        /// <summary>
        /// Both radio buttons raise CheckedChanged when the choice moves, so only the newly checked
        /// one acts. Its Tag, 0 for amounts and 1 for counts, is stored in the model's typegraph.
        /// Type 3 only refills the values; types 1 and 2 rebuild the series, because the view
        /// switches between three series and one.
        /// </summary>
        private void btnChartType_CheckChanged(object sender, EventArgs e)
        {
            var chkButton = (RadioButton)sender;

            if (chkButton.Checked)
            {
                int tag = Convert.ToInt32(chkButton.Tag);
                _reportObject.TableInfo.typegraph = tag;

                if (_syntheseType == 3)
                {
                    LoadTypeStatusPTTGraph(tag);
                    return;
                }
                else
                {
                    EnableOrDisableCheckBoxes(tag);
                    InitPTTStatusGraph();
                    LoadPTTStatusGraph(tag);
                }
            }
        }

        /// <summary>
        /// The series check boxes work only in the amount view (tag 0), since the count view has a
        /// single series.
        /// </summary>
        private void EnableOrDisableCheckBoxes(int tag)
        {
            string key;
            for (int i = 0; i < 3; ++i)
            {
                key = string.Format("chkSeries{0}", i.ToString());
                var radBox = chkLayoutPanel.Controls[key] as CheckBox;
                if (radBox != null)
                    radBox.Enabled = (tag == 0) ? true : false;
            }
        }

        /// <summary>
        /// Handles all three mode radio buttons. CheckedChanged also fires for the button losing
        /// its check, so only the checked one acts. List and details reload at once. Synthesis
        /// waits for a choice in the menu that radioSynthese_Click shows, so only the parent folder
        /// is set here.
        /// </summary>
        private void SearchType_Changed(object sender, EventArgs e)
        {
            if (!_doRefresh)
                return;

            var chkButton = (RadioButton)sender;

            if (chkButton.Checked)
            {
                if (Convert.ToInt32(chkButton.Tag) == 1)
                    _searchType = 1;
                else if (Convert.ToInt32(chkButton.Tag) == 2)
                    _searchType = 2;
                else if (Convert.ToInt32(chkButton.Tag) == 3)
                    _searchType = 3;
                if (_searchType == 1)
                    _modelFolder = "PTTSynthèse";
                else if (_searchType == 2)
                    _modelFolder = "PTTList";
                else if (_searchType == 3)
                    _modelFolder = "PTTDetails";

                if (_searchType != 1)
                {
                    EnableButtons(true);
                    _dataTable.Clear();
                    ReloadDatas(true);
                }
            }
        }

        /// <summary>
        /// While the synthesis menu is open, the criteria panel is emptied and the buttons are
        /// disabled; contextSyntheseStrip_Click rebuilds the panel and re-enables them. The menu
        /// opens just under the synthesis radio button, in screen coordinates.
        /// </summary>
        private void ShowSyntheseContextMenu()
        {
            EnableButtons(false);
            Point loc = new Point(0, radioSynthese.Height);
            loc = radioSynthese.PointToScreen(loc);
            searchTableLayoutPanel.SuspendLayout();
            searchTableLayoutPanel.Controls.Clear();
            searchTableLayoutPanel.RowStyles.Clear();
            searchTableLayoutPanel.ColumnStyles.Clear();
            searchTableLayoutPanel.ResumeLayout(true);
            contextSyntheseStrip.Show(loc);
        }

        /// <summary>
        /// RadioButton raises CheckedChanged before Click, so after a switch from list or details,
        /// SearchType_Changed has already set _searchType to 1 by the time this runs. A click on
        /// the already-checked radio also reopens the menu.
        /// </summary>
        private void radioSynthese_Click(object sender, EventArgs e)
        {
            if (_searchType != 1)
                return;

            ShowSyntheseContextMenu();
        }

        /// <summary>
        /// The item's Tag, 1 to 4, becomes _syntheseType and picks its model folder. The form then
        /// reloads with the criteria panel rebuilt for that folder.
        /// </summary>
        private void contextSyntheseStrip_Click(object sender, ToolStripItemClickedEventArgs e)
        {
            var selectedMenu = e.ClickedItem;
            _syntheseType = Convert.ToInt32(selectedMenu.Tag);
            if (_syntheseType == 1)
                _modelFolder = "PTTSynthèse\\statut";
            else if (_syntheseType == 2)
                _modelFolder = "PTTSynthèse\\type";
            else if (_syntheseType == 3)
                _modelFolder = "PTTSynthèse\\statut et type";
            else if (_syntheseType == 4)
                _modelFolder = "PTTSynthèse\\List";

            EnableButtons(true);
            _dataTable.Clear();
            ReloadDatas(true);
        }

        /// <summary>
        /// Row 1 holds the mode radio buttons. Lines drawn along its top and just above its bottom
        /// frame it; a new pen is made for each paint and disposed after drawing.
        /// </summary>
        private void mainTableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Row == 1)
            {
                Pen borderPen = new Pen(Color.FromArgb(80, 80, 80));
                Rectangle rectBounds = e.CellBounds;
                e.Graphics.DrawLine(borderPen, rectBounds.Left, rectBounds.Top, rectBounds.Right, rectBounds.Top);
                e.Graphics.DrawLine(borderPen, rectBounds.Left, rectBounds.Bottom - 2, rectBounds.Right, rectBounds.Bottom - 2);
                borderPen.Dispose();
            }
        }

        private void searchTableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (_reportObject.TableInfo.draw_line_at.Contains(e.Row))
            {
                Pen borderPen = new Pen(Color.FromArgb(80, 80, 80));
                Rectangle rectBounds = e.CellBounds;
                e.Graphics.DrawLine(borderPen, rectBounds.Left, rectBounds.Bottom - 10, rectBounds.Right, rectBounds.Bottom - 10);
                borderPen.Dispose();
            }
        }

        private string GetDate(string whichControl)
        {
            string foundDate = "";

            DateTimePicker dateCtl = mainTableLayoutPanel.Controls[whichControl] as DateTimePicker;
            if (dateCtl.Checked)
                foundDate = dateCtl.Value.ToString("yyyyMMdd");

            return foundDate;
        }
    }
}
