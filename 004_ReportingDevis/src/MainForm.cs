/*
 * Drives a quote-reporting window. JSON models on the application drive describe the search
 * controls, grid columns and chart options for four search types: synthesis in five variants,
 * list, details and financial agreement. The constructor reads preferences, connection files and
 * the last-used model, then builds the criteria panel, and Load fills its lists and restores saved
 * values. Refresh builds a PostgreSQL query on the UI thread and loads _dataTable on a worker.
 * PopulateResults then adds totals, shows pages of 100 rows with row 0 repeated on top, and feeds
 * the LiveCharts graph. Saving, deleting and resetting models and the Excel export share
 * _reportObject, and _doRefresh mutes handlers while code sets values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using LiveCharts;
using LiveCharts.Wpf;
using Npgsql;
using Newtonsoft.Json;
using ReportingDevis.Models;

namespace ReportingDevis
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Win32 imports: SendMessage waits for the target window to handle the message, PostMessage
    /// queues it and returns, FindWindow returns the handle of a matching top-level window.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
    [DllImport("user32.dll", EntryPoint = "PostMessage")]
    public static extern IntPtr PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern IntPtr FindWindow(string lpWindowName, string lpCaptionName);
    /// <summary>
    /// Standard Win32 command message number.
    /// </summary>
    public const int WM_COMMAND = 0x111;
    public IntPtr WM_CLINIQUE = (IntPtr)7000;
    public IntPtr WM_DEVIS = (IntPtr)7001;
    public IntPtr MSG_REPORT_LINE = (IntPtr)8575;
    /// <summary>
    /// Drive root of the executable, three characters such as C:\, set by GetResearchInformation;
    /// every data and model path below is built from it.
    /// </summary>
    private string _assemblyPath = "";
    /// <summary>
    /// Deserialised from JSON by LoadConnectionInfo and LoadSearchDatas; _reportObject is the open
    /// model, changed in place by the UI and written back when the model is saved.
    /// </summary>
    public ConnectionObject _connectionObject;
    public DevisInfoObject _devisInfoObject;
    public ReportObject _reportObject;
    public LastModelObject _lastModelObject;
    /// <summary>
    /// File names, without .json, of the models in the current _modelFolder, in directory order;
    /// they fill comboModelChoice.
    /// </summary>
    public List<string> _listModels = new List<string>();
    /// <summary>
    /// _numUser picks the user folder and the database name suffix, with 0 reading folder user1 and
    /// the bare name; _currentUser is the fallback user for licence sections and patient launch.
    /// </summary>
    public int _numUser;
    public int _currentUser;
    /// <summary>
    /// While false, SearchType_Changed and comboModelChoice_SelectedIndexChanged return at once, so
    /// values set by code start no reload; every method that clears it sets it back to true.
    /// </summary>
    public bool _doRefresh = true;

    /// <summary>
    /// 1 synthesis, 2 list, 3 details, 4 financial agreement, the same numbers as the Tag of the
    /// four type radios.
    /// </summary>
    private int _searchType  = 2;
    /// <summary>
    /// Synthesis variant 1 to 5, the Tag of the context menu items; only read when _searchType is
    /// 1.
    /// </summary>
    private int _syntheseType = 1;
    /// <summary>
    /// Subfolder of MODELES\Recherche holding the models of the current type and variant.
    /// </summary>
    private string _modelFolder = "DevisList";
    /// <summary>
    /// Grid column last sorted by a header click, -1 when none; clicking it again flips _sortOrder.
    /// </summary>
    private int _sortedColumn = -1;
    /// <summary>
    /// Replaced by the saved value in the constructor before the split container is laid out.
    /// </summary>
    private int _splitterDistance = 400;
    /// <summary>
    /// Index in _dataTable of the first row of the page; starts at 1 because row 0, the total or
    /// header row, is repeated on every page.
    /// </summary>
    private int _startRow = 1;
    /// <summary>
    /// _totalPage counts pages of 100 rows after row 0; _currentPage is 1-based and moved by the
    /// paging buttons.
    /// </summary>
    private int _totalPage = 1;
    private int _currentPage;
    private SortOrder _sortOrder = SortOrder.Ascending;
    /// <summary>
    /// Full result of the last query, total row included; paging, sorting, charts and export read
    /// it, and sorting replaces it with a sorted copy.
    /// </summary>
    public DataTable _dataTable = new DataTable();
    private string _connectionString = "";
    private string _queryString = "";

    /// <summary>
    /// Positions in _dataTable of up to three header rows; the global synthesis fills all three,
    /// every other case leaves them at 0.
    /// </summary>
    private int[] _lstindex = new int[3];
    private UserPreferences _userPrefs;
    /// <summary>
    /// Chart state kept between refreshes: chosen statuses and types, x labels, series names and
    /// the ticked series.
    /// </summary>
    private GraphItems _graphItems;
    /// <summary>
    /// One entry per chart series, holding its amount and count values and the LiveCharts series
    /// drawn from one of them.
    /// </summary>
    private List<DevisST> _lstDevisST = new List<DevisST>();

    /// <summary>
    /// Needs exactly two arguments, the user number then the current user; an unparsable one stays
    /// 0. Preferences load before InitializeComponent because UpdateSearchType and the window
    /// bounds read them.
    /// </summary>
    public MainForm(string[] args)
    {
      if (args != null && args.Length == 2)
      {
        int.TryParse(args[0], out _numUser);
        int.TryParse(args[1], out _currentUser);
      }
      else
      {
        // Any other argument count skips the whole setup below.
        Close();
        return;
      }
      try
      {
        // Sets _searchType and _syntheseType, which UpdateSearchType reads just after the controls
        // exist.
        LoadUserPreferences();
        InitializeComponent();
        // An empty series collection lets the graph builders call Series.Clear and Add on it.
        graphChart.Series = new SeriesCollection();
        // Every list starts empty; with searchTypeDevis at "" a blank type criterion is not seen
        // as a change on the first GetSelectedStatusAndTypeDevis call.
        _graphItems = new GraphItems() { lstChecked = new List<int>(), xLabels = new List<string>(), seriesNames = new List<string>(),
          lstStatusNb = new List<int>(), lstTypeNb = new List<int>(), searchTypeDevis = ""};
        // Checks the saved type's radio with _doRefresh off, so SearchType_Changed does not reload
        // before any model is read.
        UpdateSearchType();
        // One pixel below the saved size; MainForm_Load sets the full size, so the form really
        // changes size when it loads.
        Size = new Size((int)_userPrefs.WindowWidth - 1, (int)_userPrefs.WindowHeight - 1);
        Location = new Point((int)_userPrefs.WindowLeft, (int)_userPrefs.WindowTop);
        _splitterDistance = _userPrefs.SplitterDistance;
        // The panels get explicit bounds from the saved splitter position before SplitterDistance
        // is applied; Panel2 takes the form width left after Panel1 and the splitter.
        int nPanelHeight = splitContainer1.Height;
        splitContainer1.Panel1.SetBounds(0, 0, _splitterDistance, nPanelHeight);
        splitContainer1.Panel2.SetBounds(_splitterDistance + splitContainer1.SplitterWidth, 0, Size.Width - (_splitterDistance + splitContainer1.SplitterWidth), nPanelHeight);
        splitContainer1.SplitterDistance = _splitterDistance;
        SetDoubleBuffered(splitContainer1);
        SetDoubleBuffered(splitContainer1.Panel1);
        SetDoubleBuffered(splitContainer1.Panel2);
        SetDoubleBuffered(mainTableLayoutPanel);
        SetDoubleBuffered(searchTableLayoutPanel);
        SetDoubleBuffered(radioPanel);
        SetDoubleBuffered(dataGridView1);
        // The criteria panel is built only when the drive, the connection files, the model list
        // and the model itself all load.
        if (GetResearchInformation())
          CreateTableControls(true);
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
    }
    /// <summary>
    /// Keeps the first three characters of the executable folder, e.g. C:\ from C:\Apps\Devis, as
    /// the root of all data paths, then runs the three loaders in order and stops at the first
    /// failure, closing the form.
    /// </summary>
    private bool GetResearchInformation()
    {
      string lecteur = AssemblyDirectory();
      // Fewer than three characters leave no drive root to build paths on.
      if (lecteur.Length < 3)
      {
        MessageBox.Show($"Le lecteur de l'application est non detecté => {lecteur} ", "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        Close();
        return false;
      }
      _assemblyPath = lecteur.Substring(0, 3);
      // Order matters: LoadConnectionInfo reads LastUsedModel.json, LoadModelList creates a
      // replacement when it was absent, and LoadSearchDatas needs the model list to fall back on
      // when the last model file is gone.
      if (!LoadConnectionInfo() || !LoadModelList() || !LoadSearchDatas())
      {
        Close();
        return false;
      }
      return true;
    }
    /// <summary>
    /// Controls were built in the constructor; lists are filled here before SetSearchValues selects
    /// stored indices in them, and the grid columns come from the same model.
    /// </summary>
    private void MainForm_Load(object sender, EventArgs e)
    {
      // Full saved size, one pixel more than the constructor set.
      Size = new Size((int)_userPrefs.WindowWidth, (int)_userPrefs.WindowHeight);
      Location = new Point((int)_userPrefs.WindowLeft, (int)_userPrefs.WindowTop);
      // Paging and export stay off until a search returns rows.
      btnNext.Enabled = false;
      btnPrevious.Enabled = false;
      btnExport.Enabled = false;
      ChangeGridDisplay();
      FillListValues();
      SetSearchValues();
      CreateColumnsForGrid();
      // The principal model of a type cannot be deleted from this form.
      btnDelete.Enabled = IsChosenModelPrincipal() ? false : true;
      ActiveControl = btnRefresh;
      // Vertical legend in black on the right of the chart, shared by every series.
      DefaultLegend dl = new DefaultLegend();
      dl.BulletSize = 15;
      dl.Foreground = System.Windows.Media.Brushes.Black;
      dl.Orientation = System.Windows.Controls.Orientation.Vertical;
      dl.FontSize = 14;
      graphChart.DefaultLegend = dl;
      graphChart.LegendLocation = LegendLocation.Right;
      // Builds empty series and the series check boxes for synthesis variants 1 to 4; other types
      // leave the chart untouched.
      InitGraph();
    }
    /// <summary>
    /// The chart and its check strip only show for synthesis variants 1 to 4; then the grid row
    /// sizes to its content, otherwise the grid row takes 100 percent of the panel height.
    /// </summary>
    private void ChangeGridDisplay()
    {
      if (_searchType == 1)
      {
        chkLayoutPanel.Visible = _syntheseType == 5 ? false : true;
        graphChart.Visible = _syntheseType == 5 ? false : true;
      }
      else
      {
        chkLayoutPanel.Visible = false;
        graphChart.Visible = false;
      }
      var cstyle = _searchType == 1 && _syntheseType != 5 ? new RowStyle() : new RowStyle(SizeType.Percent, 100);
      gridTableLayoutPanel.RowStyles[0] = cstyle;
    }
    /// <summary>
    /// Bounds, splitter, type and variant are saved on every close.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e) => SaveUserPreferences();
    /// <summary>
    /// bLoadModel true follows a change of type, variant or model file: the model list, chart,
    /// criteria controls and lists are rebuilt. False rereads the chosen model into the existing
    /// controls. Either way the grid columns are rebuilt, paging restarts and the previous results
    /// leave the grid.
    /// </summary>
    private void ReloadDatas(bool bLoadModel)
    {
      if (bLoadModel && !LoadModelList())
      {
        Close();
        return;
      }
      // Runs after LoadModelList so a missing model file can fall back to the first listed model.
      if(!LoadSearchDatas())
      {
        Close();
        return;
      }
      if (bLoadModel)
      {
        // Controls are rebuilt before FillListValues, which finds its lists by name, and
        // FillListValues runs before SetSearchValues, which selects indices in those lists.
        InitGraph();
        ChangeGridDisplay();
        CreateTableControls(false);
        FillListValues();
      }
      SetSearchValues();
      CreateColumnsForGrid();
      // Sorting and paging restart for the next search.
      _sortedColumn = -1;
      _startRow = 1;
      btnDelete.Enabled = IsChosenModelPrincipal() ? false : true;
      btnNext.Enabled = false;
      btnPrevious.Enabled = false;
      btnExport.Enabled = false;
      statusLabel.Text = "Saisir les critères et cliquer sur 'Actualiser' pour démarrer la recherche.";
      btnRefresh.Focus();
      ActiveControl = btnRefresh;
    }
    private void LoadUserPreferences()
    {
      // Only the type and variant are taken from the fresh preferences object here; window bounds
      // and splitter are read from _userPrefs later in the constructor.
      _userPrefs = new UserPreferences();
      _searchType = _userPrefs.SearchType;
      _syntheseType = _userPrefs.SyntheseType;
    }
    private void SaveUserPreferences()
    {
      // A hidden or minimized form has no bounds worth keeping, a minimized one reporting
      // off-screen coordinates, so nothing is saved then.
      if (!Visible || WindowState == FormWindowState.Minimized)
        return;
      UserPreferences currentUserPreferences = new UserPreferences()
      {
        WindowHeight = Height,
        WindowWidth = Width,
        WindowTop = Top,
        WindowLeft = Left,
        WindowState = WindowState,
        SplitterDistance = splitContainer1.SplitterDistance,
        SearchType = _searchType,
        SyntheseType = _syntheseType
      };
      currentUserPreferences.Save();
    }
    /// <summary>
    /// Maps the saved type and variant to a model folder and checks the matching radio, with
    /// _doRefresh off so the radio's CheckedChanged does not reload. A value outside the known ones
    /// keeps the current folder and leaves the radios as they are.
    /// </summary>
    private void UpdateSearchType()
    {
      _doRefresh = false;
      if (_searchType == 1)
      {
        if (_syntheseType == 1)
          _modelFolder = "DevisSynthèse\\statut";
        else if (_syntheseType == 2)
          _modelFolder = "DevisSynthèse\\type";
        else if (_syntheseType == 3)
          _modelFolder = "DevisSynthèse\\statut_ef";
        else if (_syntheseType == 4)
          _modelFolder = "DevisSynthèse\\statut et type";
        else if (_syntheseType == 5)
          _modelFolder = "DevisSynthèse\\List";
        radioSynthese.Checked = true;
      }
      else if (_searchType == 2)
      {
        _modelFolder = "DevisList";
        radioList.Checked = true;
      }
      else if (_searchType == 3)
      {
        _modelFolder = "DevisDetails";
        radioDetails.Checked = true;
      }
      else if (_searchType == 4)
      {
        _modelFolder = "EntenteFinancière";
        radioEF.Checked = true;
      }
      _doRefresh = true;
    }
    /// <summary>
    /// DoubleBuffered is protected on Control, so it is set through reflection for controls the
    /// form does not subclass.
    /// </summary>
    public static void SetDoubleBuffered(Control c)
    {
      //Taxes: Terminal Server is "slow" when it comes to painting 2 pages and serving Flip3D request...
      if(SystemInformation.TerminalServerSession)
        return;
      typeof(Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(c, true, null);
    }
    /// <summary>
    /// Adding WS_EX_COMPOSITED makes Windows paint the form and all its children bottom to top in
    /// one double-buffered pass.
    /// </summary>
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams createParams = base.CreateParams;
        createParams.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
        return createParams;
      }
    }
    /// <summary>
    /// Folder of the running assembly, built from its location with URI escapes decoded; "" when no
    /// folder part is found.
    /// </summary>
    private string AssemblyDirectory()
    {
      UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().Location);
      string path = Uri.UnescapeDataString(uri.Path);
      return Path.GetDirectoryName(path) ?? "";
    }
    /// <summary>
    /// Reads the user's schemaConfig.json for the database, devis_info.json for the status, type
    /// and EF status lists, and LastUsedModel.json when it exists. User number 0 reads folder
    /// user1. Any read or parse error shows its message and returns false, which closes the form.
    /// </summary>
    private bool LoadConnectionInfo()
    {
      try
      {
        string fileNameObject;
        fileNameObject = $"{_assemblyPath}gid\\user{(_numUser == 0 ? 1 : _numUser)}\\schemaConfig.json";
        _connectionObject = JsonConvert.DeserializeObject<ConnectionObject>(File.ReadAllText(fileNameObject));
        fileNameObject = $"{_assemblyPath}wingid\\datas\\TableInfo\\devis_info.json";
        _devisInfoObject = JsonConvert.DeserializeObject<DevisInfoObject>(File.ReadAllText(fileNameObject));
        fileNameObject = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\LastUsedModel.json";
        if (File.Exists(fileNameObject))
          _lastModelObject = JsonConvert.DeserializeObject<LastModelObject>(File.ReadAllText(fileNameObject));
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        return false;
      }
      return true;
    }
    /// <summary>
    /// Lists the models of _modelFolder by file name. Without a last-used model object, a new one
    /// gets the first file as current model for the current type and variant; with no file either,
    /// the models are reported missing. A missing folder throws and is reported the same way.
    /// </summary>
    private bool LoadModelList()
    {
      try
      {
        _listModels.Clear();
        foreach (var file in Directory.GetFiles($"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}", "*.json"))
          _listModels.Add(Path.GetFileNameWithoutExtension(file));
        if(_lastModelObject == null)
        {
          if (_listModels.Count > 0)
          {
            _lastModelObject = new LastModelObject();
            SetLastUsedModelName();
          }
        }
        if(_lastModelObject == null)
        {
          MessageBox.Show("Les modèles de recherche sont absents.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
          return false;
        }
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Opens the current model of the type, falling back to the first listed model when its file is
    /// gone, and for every type except synthesis builds the grid's column menu from it.
    /// </summary>
    private bool LoadSearchDatas()
    {
      string fileName = "";
      try
      {
        // Get the last used model name
        string sModelName = GetLastUsedModelName();
        // See if file exists, if not, use the first available model
        fileName = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}\\{sModelName}.json";

        // A model deleted outside the form, or renamed, is replaced by the first listed one, which
        // also becomes the last-used name.
        if (!File.Exists(fileName))
        {
          if (_listModels.Count > 0)
          {
            SetLastUsedModelName();
            sModelName = GetLastUsedModelName();
            fileName = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}\\{sModelName}.json";
          }
          else
          {
            MessageBox.Show($"Impossible de lire le modèle : {fileName}", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            return false;
          }
        }
        _reportObject = JsonConvert.DeserializeObject<ReportObject>(File.ReadAllText(fileName));
        // Synthesis grids get no column menu.
        dataGridView1.ContextMenuStrip = null;
        if (_searchType != 1)
        {
          // Menu layout: a disabled title item, a separator, then one checkable item per column
          // allowed in the menu, ticked when that column is visible.
          ContextMenuStrip gridStrip = new ContextMenuStrip();
          gridStrip.Items.Add("Afficher ou cacher les colonnes");
          gridStrip.Items.Add("-");
          foreach (ColumnInfo cInfo in _reportObject.columnInfo)
            if (cInfo.allowinmenu)
            {
              gridStrip.Items.Add(cInfo.displayname, null, ContextMenuClick);
              // Always true here, as the title and separator come first, so every added item gets
              // its tick.
              if (gridStrip.Items.Count > 1)
                ((ToolStripMenuItem)gridStrip.Items[gridStrip.Items.Count - 1]).Checked = cInfo.isvisible ? true : false;
            }
          dataGridView1.ContextMenuStrip = gridStrip;
          gridStrip.Items[0].Enabled = false;
        }
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        return false;
      }
      return true;
    }
    /// <summary>
    /// Stores, for each display position, the index of the column shown there. With three columns
    /// where the third was dragged to the front, DisplayIndex 1, 2, 0 gives columnOrder [2, 0, 1].
    /// A missing list or one of another length is rebuilt at the column count.
    /// </summary>
    private void SaveColumnOrder()
    {
      int columnCount = dataGridView1.Columns.Count;
      if (_reportObject.columnOrder == null || _reportObject.columnOrder.Count !=  columnCount)
      {
        if(_reportObject.columnOrder != null)
          _reportObject.columnOrder.Clear();
        _reportObject.columnOrder = Enumerable.Repeat(0, columnCount).ToList();
      }
      for (int i = 0; i < columnCount; i++)
      {
        DataGridViewColumn dgVColumn = dataGridView1.Columns[i];
        _reportObject.columnOrder[dgVColumn.DisplayIndex] = i;
      }
    }
    /// <summary>
    /// Reverse of SaveColumnOrder: [2, 0, 1] gives column 2 DisplayIndex 0, column 0 DisplayIndex 1
    /// and column 1 DisplayIndex 2. A saved order whose length differs from the grid is ignored.
    /// </summary>
    private void LoadColumnOrder()
    {
      if (_reportObject.columnOrder == null)
        return;
      int columnCount = dataGridView1.Columns.Count;
      if (_reportObject.columnOrder.Count != columnCount)
        return;
      for (int i = 0; i < columnCount; i++)
      {
        int nPos = _reportObject.columnOrder[i];
        dataGridView1.Columns[nPos].DisplayIndex = i;
      }
    }
    /// <summary>
    /// Each name array of LastModelObject keeps the current model at [0] and the principal one at
    /// [1]. This overload makes the first listed model current for the type or variant, so
    /// _listModels must not be empty.
    /// </summary>
    private void SetLastUsedModelName()
    {
      if (_searchType == 1)
      {
        if (_syntheseType == 1)
          _lastModelObject.syntheseDevisStatus[0] = _listModels[0];
        else if (_syntheseType == 2)
          _lastModelObject.syntheseDevisType[0] = _listModels[0];
        else if (_syntheseType == 3)
          _lastModelObject.syntheseEFStatus[0] = _listModels[0];
        else if (_syntheseType == 4)
          _lastModelObject.syntheseDevisBoth[0] = _listModels[0];
        else if (_syntheseType == 5)
          _lastModelObject.syntheseDevisList[0] = _listModels[0];
      }
      else
      {
        if (_searchType == 2)
          _lastModelObject.devisList[0] = _listModels[0];
        else if (_searchType == 3)
          _lastModelObject.devisDetails[0] = _listModels[0];
        else if (_searchType == 4)
          _lastModelObject.devisFinance[0] = _listModels[0];
      }
    }
    /// <summary>
    /// Makes the principal model, [1], the current one, [0], for the current type or variant.
    /// </summary>
    private void SetPrincipalModelName()
    {
      if (_searchType == 1)
      {
        if (_syntheseType == 1)
          _lastModelObject.syntheseDevisStatus[0] = _lastModelObject.syntheseDevisStatus[1];
        else if (_syntheseType == 2)
          _lastModelObject.syntheseDevisType[0] = _lastModelObject.syntheseDevisType[1];
        else if (_syntheseType == 3)
          _lastModelObject.syntheseEFStatus[0] = _lastModelObject.syntheseEFStatus[1];
        else if (_syntheseType == 4)
          _lastModelObject.syntheseDevisBoth[0] = _lastModelObject.syntheseDevisBoth[1];
        else if (_syntheseType == 5)
          _lastModelObject.syntheseDevisList[0] = _lastModelObject.syntheseDevisList[1];

      }
      else
      {
        if (_searchType == 2)
          _lastModelObject.devisList[0] = _lastModelObject.devisList[1];
        else if (_searchType == 3)
          _lastModelObject.devisDetails[0] = _lastModelObject.devisDetails[1];
        else if (_searchType == 4)
          _lastModelObject.devisFinance[0] = _lastModelObject.devisFinance[1];
      }
    }
    /// <summary>
    /// True when the current model is the principal one for the current type or variant; an unknown
    /// type or variant gives false.
    /// </summary>
    private bool IsChosenModelPrincipal()
    {
      if (_searchType == 1)
      {
        if (_syntheseType == 1 && _lastModelObject.syntheseDevisStatus[0] == _lastModelObject.syntheseDevisStatus[1])
          return true;
        else if (_syntheseType == 2 && _lastModelObject.syntheseDevisType[0] == _lastModelObject.syntheseDevisType[1])
          return true;
        else if (_syntheseType == 3 && _lastModelObject.syntheseEFStatus[0] == _lastModelObject.syntheseEFStatus[1])
          return true;
        else if (_syntheseType == 4 && _lastModelObject.syntheseDevisBoth[0] == _lastModelObject.syntheseDevisBoth[1])
          return true;
        else if (_syntheseType == 5 && _lastModelObject.syntheseDevisList[0] == _lastModelObject.syntheseDevisList[1])
          return true;
      }
      else
      {
        if (_searchType == 2 && _lastModelObject.devisList[0] == _lastModelObject.devisList[1])
          return true;
        else if (_searchType == 3 && _lastModelObject.devisDetails[0] == _lastModelObject.devisDetails[1])
          return true;
        else if (_searchType == 4 && _lastModelObject.devisFinance[0] == _lastModelObject.devisFinance[1])
          return true;
      }
      return false;
    }
    /// <summary>
    /// Same mapping as the overload without argument, storing the given name as current.
    /// </summary>
    private void SetLastUsedModelName(string modelName)
    {
      if(_searchType == 1)
      {
        if (_syntheseType == 1)
          _lastModelObject.syntheseDevisStatus[0] = modelName;
        else if (_syntheseType == 2)
          _lastModelObject.syntheseDevisType[0] = modelName;
        else if (_syntheseType == 3)
          _lastModelObject.syntheseEFStatus[0] = modelName;
        else if (_syntheseType == 4)
          _lastModelObject.syntheseDevisBoth[0] = modelName;
        else if (_syntheseType == 5)
          _lastModelObject.syntheseDevisList[0] = modelName;
      }
      else
      {
        if (_searchType == 2)
          _lastModelObject.devisList[0] = modelName;
        else if (_searchType == 3)
          _lastModelObject.devisDetails[0] = modelName;
        else if (_searchType == 4)
          _lastModelObject.devisFinance[0] = modelName;
      }
    }
    /// <summary>
    /// Current model name of the type or variant, or "" when none matches.
    /// </summary>
    public string GetLastUsedModelName()
    {
      string sModelName = "";
      if (_searchType == 1)
      {
        if (_syntheseType == 1)
          sModelName = _lastModelObject.syntheseDevisStatus[0];
        else if (_syntheseType == 2)
          sModelName = _lastModelObject.syntheseDevisType[0];
        else if (_syntheseType == 3)
          sModelName = _lastModelObject.syntheseEFStatus[0];
        else if (_syntheseType == 4)
          sModelName = _lastModelObject.syntheseDevisBoth[0];
        else if (_syntheseType == 5)
          sModelName = _lastModelObject.syntheseDevisList[0];
      }
      else if (_searchType == 2)
        sModelName = _lastModelObject.devisList[0];
      else if (_searchType == 3)
        sModelName = _lastModelObject.devisDetails[0];
      else if (_searchType == 4)
        sModelName = _lastModelObject.devisFinance[0];
      return sModelName;
    }
    /// <summary>
    /// Toggles the clicked column. columnInfo is walked in grid order, since CreateColumnsForGrid
    /// adds one column per entry in the same order, so the count at the matching display name is
    /// the grid column index. The first entry of that name wins.
    /// </summary>
    private void ContextMenuClick(object sender, EventArgs e)
    {
      int nCount = 0;
      (sender as ToolStripMenuItem).Checked = !(sender as ToolStripMenuItem).Checked;
      foreach (ColumnInfo cInfo in _reportObject.columnInfo)
      {
        if (cInfo.displayname == sender.ToString().Trim())
        {
          cInfo.isvisible = !cInfo.isvisible;
          dataGridView1.Columns[nCount].Visible = cInfo.isvisible;
          break;
        }
        nCount++;
      }
    }
    /// <summary>
    /// Returns true after one warning when the name holds any character of excludedFileChars;
    /// usedFileChars is only the spaced-out list shown to the user.
    /// </summary>
    private bool hasSpecialChar(string input)
    {
      string excludedFileChars = "\\/|\":!*#%=?»«@§{}.;<>,";
      string usedFileChars = " \\  /  |  \"  :  !  *  #  %  =  ?  »  «  @  §  {  }  .  ;  <  >  ,";
      foreach (var item in excludedFileChars)
        if (input.Contains(item))
        {
          MessageBox.Show("Les caractères suivants ne sont pas autorisés dans le nom du modèle. Veuillez les supprimer pour pouvoir enregistrer le modèle. \nCaractères :" + usedFileChars, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
          return true;
        }
      return false;
    }
    /// <summary>
    /// Copies the grid layout and the criteria into the model, then writes it under the typed name,
    /// or the current model name when the typed one is shorter than two characters. The written
    /// name becomes current, is saved in LastUsedModel.json and is added to the model combo. False
    /// after a forbidden character or any error.
    /// </summary>
    private bool SaveReportModelInfo()
    {
      int nCount = 0;
      try
      {
        // columnInfo and the grid columns share order, so entry nCount takes its column's
        // position, visibility and width.
        foreach (DataGridViewColumn dgColumn in dataGridView1.Columns)
        {
          _reportObject.columnInfo[nCount].displayindex = dgColumn.DisplayIndex;
          _reportObject.columnInfo[nCount].isvisible = dgColumn.Visible ? true : false;
          _reportObject.columnInfo[nCount].width = dgColumn.Width;
          nCount++;
        }
        SaveColumnOrder();
        GetSearchValues();
        // A one-character name such as "A" is ignored and the current model is written instead.
        string sModelName = searchTableLayoutPanel.Controls["textModelName"].Text.Length > 1 ?
          searchTableLayoutPanel.Controls["textModelName"].Text : GetLastUsedModelName();
        if (hasSpecialChar(sModelName))
          return false;
        string fileName = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}\\{sModelName}.json";
        string sContains = JsonConvert.SerializeObject(_reportObject, Newtonsoft.Json.Formatting.Indented);
        // An existing model file of that name is overwritten.
        File.WriteAllText(fileName, sContains);
        // Save last used model name file
        string fileNamelast = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\LastUsedModel.json";
        SetLastUsedModelName(sModelName);
        sContains = JsonConvert.SerializeObject(_lastModelObject, Newtonsoft.Json.Formatting.Indented);
        File.WriteAllText(fileNamelast, sContains);
        UpdateModelList(sModelName);
        btnDelete.Enabled = IsChosenModelPrincipal() ? false : true;
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        return false;
      }
      return true;
    }
    /// <summary>
    /// Adds a newly saved name to _listModels and refills the combo with it selected. Names compare
    /// without case, so "Mod" and "mod" count as one. _doRefresh is off so the combo selection does
    /// not reload the model just written.
    /// </summary>
    private void UpdateModelList(string modelName)
    {
      var comboBox = searchTableLayoutPanel.Controls["comboModelChoice"] as ComboBox;
      bool bFound = false;
      string lowerModelName = modelName.ToLower();
      _doRefresh = false;

      foreach (var item in _listModels)
      {
        if (item.ToLower() == lowerModelName)
        {
          bFound = true;
          break;
        }
      }
      if (!bFound && comboBox != null)
      {
        _listModels.Add(modelName);
        comboBox.Items.Clear();
        int nCount = 0;
        foreach (var pModelName in _listModels)
        {
          comboBox.Items.Add(pModelName);
          // Selection matches the exact name as written.
          if (pModelName == modelName)
          {
            comboBox.SelectedIndex = nCount;
            (searchTableLayoutPanel.Controls["textModelName"] as TextBox).Text = pModelName;
            SetLastUsedModelName(pModelName);
          }
          nCount += 1;
        }
      }
      _doRefresh = true;
    }
    /// <summary>
    /// Rebuilds the grid columns from columnInfo. Each column binds to the alias, or the field name
    /// when there is no alias, the same name GetConditionQueryForList gives that field in the
    /// select. sorttype sets type and format: 1 text, 2 integer N0, 3 decimal N2, 4 date
    /// dd/MM/yyyy, 5 decimal as percent, anything else text.
    /// </summary>
    private void CreateColumnsForGrid()
    {
      try
      {
        // Clear the DataGrid before filling it
        dataGridView1.DataSource = null;
        dataGridView1.Rows.Clear();
        dataGridView1.Columns.Clear();
        dataGridView1.AutoGenerateColumns = false;
        dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        foreach (ColumnInfo cInfo in _reportObject.columnInfo)
        {
          DataGridViewTextBoxColumn gColumn = new DataGridViewTextBoxColumn();
          gColumn.Name = cInfo.displayname;
          gColumn.HeaderText = cInfo.displayname;
          gColumn.ToolTipText = cInfo.tooltip;
          gColumn.DataPropertyName = cInfo.alias.Length == 0 ? cInfo.fieldname : cInfo.alias;
          gColumn.ReadOnly = true;
          // Programmatic: a header click does not sort the grid itself;
          // dataGridView1_ColumnHeaderMouseClick sorts _dataTable and redraws the page.
          gColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
          gColumn.Visible = cInfo.isvisible;
          gColumn.Width = cInfo.width;
          gColumn.ValueType = cInfo.sorttype == 1 ? typeof(string) : cInfo.sorttype == 2 ? typeof(int) : (cInfo.sorttype == 3 || cInfo.sorttype == 5) ?
            typeof(decimal) : cInfo.sorttype == 4 ? typeof(DateTime) : typeof(string);
          if (cInfo.sorttype == 4)
          {
            gColumn.DefaultCellStyle.Format = "dd/MM/yyyy";
          }
          if (cInfo.sorttype == 2 || cInfo.sorttype == 3 || cInfo.sorttype == 5)
          {
            // "P" multiplies by 100, so a value of 0.4 shows as 40 percent with two decimals and
            // the culture's sign.
            gColumn.DefaultCellStyle.Format = cInfo.sorttype == 2 ? "N0" : cInfo.sorttype == 3 ? "N2" : "P";
            // align 1 puts numbers on the left, any other value on the right.
            gColumn.DefaultCellStyle.Alignment = cInfo.align == 1 ? DataGridViewContentAlignment.MiddleLeft : DataGridViewContentAlignment.MiddleRight;
          }
          gColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
          dataGridView1.Columns.Add(gColumn);
        }
        dataGridView1.AllowUserToResizeRows = true;
        // The saved order is applied only once every column exists, since DisplayIndex values
        // refer to the full set.
        LoadColumnOrder();
        foreach (DataGridViewColumn dgCol in dataGridView1.Columns)
          dgCol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
    }
    /// <summary>
    /// Fills the status list, type combo and EF status combo from devis_info in file order, then
    /// the model combo. List and type positions therefore equal indices into devisStatus and
    /// devisType, which the query and export use; the EF combo skips value 0, shifting its
    /// positions by one. Items are appended, not replaced.
    /// </summary>
    private void FillListValues()
    {
      _doRefresh = false;
      try
      {
        if (_devisInfoObject != null && _devisInfoObject.devisStatus != null)
        {
          ListBox lbox = searchTableLayoutPanel.Controls["listDevisStatus"] as ListBox;
          if (lbox != null)
          {
            foreach (Devisstatus devStatus in _devisInfoObject.devisStatus)
              lbox.Items.Add(devStatus.value == 0 ? "Non renseigné" : devStatus.name);
          }
        }
        if (_devisInfoObject != null && _devisInfoObject.devisType != null)
        {
          ComboBox combo = searchTableLayoutPanel.Controls["comboDevisType"] as ComboBox;
          if (combo != null)
          {
            foreach (Devistype devType in _devisInfoObject.devisType)
              combo.Items.Add(devType.value == 0 ? "Non renseigné" : devType.name);
          }
        }
        if (_devisInfoObject != null && _devisInfoObject.efStatus != null)
        {
          ComboBox combo = searchTableLayoutPanel.Controls["comboStatusEF"] as ComboBox;
          if (combo != null)
          {
            foreach (Efstatus efStatus in _devisInfoObject.efStatus)
              if(efStatus.value != 0)
                combo.Items.Add(efStatus.name);
          }
        }
        ComboBox cBox = searchTableLayoutPanel.Controls["comboModelChoice"] as ComboBox;
        foreach (var item in _listModels)
          cBox.Items.Add(item);
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
      _doRefresh = true;
    }
    /// <summary>
    /// Writes each criterion's stored searchvalue into the control of the same name, with
    /// _doRefresh off so selections made here start no reload. Criteria without a matching control
    /// are skipped.
    /// </summary>
    private void SetSearchValues()
    {
      _doRefresh = false;
      foreach (GidControl gidControl in _reportObject.searchcriteria.gidcontrols)
      {
        if (string.IsNullOrEmpty(gidControl.searchvalue))
          gidControl.searchvalue = "";
        switch (gidControl.controltype)
        {
          case 1: // textbox
            TextBox tbox = searchTableLayoutPanel.Controls[gidControl.name] as TextBox;
            if (tbox != null)
              tbox.Text = gidControl.searchvalue;
            break;
          case 2: // datetimepicker
            DateTimePicker dPicker = searchTableLayoutPanel.Controls[gidControl.name] as DateTimePicker;
            // Dates are stored as yyyyMMdd, eight digits; any other length leaves the picker
            // unchanged.
            if (dPicker != null && gidControl.searchvalue.Length == 8)
            {
              int nYear = Convert.ToInt32(gidControl.searchvalue.Substring(0, 4));
              int nMonth = Convert.ToInt32(gidControl.searchvalue.Substring(4, 2));
              int nDay = Convert.ToInt32(gidControl.searchvalue.Substring(6, 2));
              dPicker.Checked = true;
              uint nTime = Convert.ToUInt32(DateTime.Now.ToString("yyyyMMdd"));
              uint nSearch = Convert.ToUInt32(gidControl.searchvalue);
              uint nMin = Convert.ToUInt32(dPicker.MinDate.ToString("yyyyMMdd"));
              // 23:59 keeps a stored date of today above a minimum of now on pickers built with
              // format 3.
              DateTime dTime = new DateTime(nYear, nMonth, nDay, 23, 59, 0);
              // Setting Value below MinDate throws, so on a picker whose minimum is today a past
              // stored date is skipped and the picker keeps its own value.
              if (nMin != nTime)
                dPicker.Value = dTime;
              else if(nMin == nTime)
              {
                if(nSearch >= nTime)
                  dPicker.Value = dTime;
              }
            }
            break;
          case 3: // ComboBox
            ComboBox combo = searchTableLayoutPanel.Controls[gidControl.name] as ComboBox;
            if (combo != null)
            {
              // The model combo follows the last-used model name, not searchvalue, and the name
              // box mirrors its selection.
              if (combo.Name == "comboModelChoice")
              {
                string lastModelName = GetLastUsedModelName();
                int nCount = 0;
                foreach (var item in combo.Items)
                {
                  if (item.ToString() == lastModelName)
                    combo.SelectedIndex = nCount;
                  nCount++;
                }
                (searchTableLayoutPanel.Controls["textModelName"] as TextBox).Text = combo.SelectedItem as string;
              }
              else
              {
                if (gidControl.searchvalue.Length > 0)
                {
                  // The stored value is the item index: "2" selects the third item.
                  int nIndex = Convert.ToInt32(gidControl.searchvalue);
                  combo.SelectedIndex = nIndex;
                }
                else
                  combo.SelectedIndex = -1;
              }
            }
            break;
          case 4: // Checkbox
            CheckBox chkBox = searchTableLayoutPanel.Controls[gidControl.name] as CheckBox;
            if (chkBox != null)
            {
              if (gidControl.searchvalue.Length > 0)
              {
                int nIndex = Convert.ToInt32(gidControl.searchvalue);
                // "1" checks the box, any other value clears it.
                if (nIndex == 1)
                  chkBox.Checked = true;
                else
                  chkBox.Checked = false;
              }
              else
                chkBox.Checked = false;
            }
            break;
          // "1" checks the radio, another non-empty value leaves it as it is, and an empty one
          // unchecks it.
          case 5: // Radio
            RadioButton radioBtn = searchTableLayoutPanel.Controls[gidControl.name] as RadioButton;
            if (radioBtn != null)
            {
              if (gidControl.searchvalue.Length > 0)
              {
                int nIndex = Convert.ToInt32(gidControl.searchvalue);
                if (nIndex == 1)
                  radioBtn.Checked = true;
              }
              else
                radioBtn.Checked = false;
            }
            break;
          case 6: // Listbox
            ListBox lBox = searchTableLayoutPanel.Controls[gidControl.name] as ListBox;
            if (lBox != null)
            {
              if (gidControl.searchvalue.Length > 0)
              {
                // Stored as comma-separated indices such as "0,3"; each one is selected in turn.
                string[] strArray = gidControl.searchvalue.Split(',');
                foreach (var item in strArray)
                {
                  int nIndex = Convert.ToInt32(item);
                  lBox.SelectedIndex = nIndex;
                }
              }
              else
                lBox.ClearSelected();
            }
            break;
        }
      }
      _doRefresh = true;
    }
    /// <summary>
    /// Inverse of SetSearchValues: every criterion is cleared, then read from its control as
    /// trimmed text, a checked date as yyyyMMdd, the combo index, "1" or "0" for check boxes and
    /// radios, and selected list indices joined by commas. A missing control, unchecked date or
    /// empty combo leaves "".
    /// </summary>
    private void GetSearchValues()
    {
      foreach (GidControl gidControl in _reportObject.searchcriteria.gidcontrols)
      {
        gidControl.searchvalue = "";
        switch (gidControl.controltype)
        {
          case 1: // textbox
            TextBox tbox = searchTableLayoutPanel.Controls[gidControl.name] as TextBox;
            if (tbox != null)
              gidControl.searchvalue = tbox.Text.Trim();
            break;
          case 2: // datetimepicker
            DateTimePicker dPicker = searchTableLayoutPanel.Controls[gidControl.name] as DateTimePicker;
            if (dPicker != null && dPicker.Checked)
            {
              DateTime dTime = dPicker.Value;
              // Year padded to four digits, month and day to two, so the ninth day of the third
              // month ends in 0309.
              gidControl.searchvalue = string.Format("{0:0000}{1:00}{2:00}", dTime.Year, dTime.Month, dTime.Day);
            }
            break;
          case 3: // ComboBox
            ComboBox combo = searchTableLayoutPanel.Controls[gidControl.name] as ComboBox;
            if (combo != null)
            {
              if (combo.SelectedIndex != -1)
              {
                gidControl.searchvalue = combo.SelectedIndex.ToString();
              }
            }
            break;
          case 4: // Checkbox
            CheckBox chkBox = searchTableLayoutPanel.Controls[gidControl.name] as CheckBox;
            if (chkBox != null)
            {
              gidControl.searchvalue = chkBox.Checked ? "1" : "0";
            }
            break;
          case 5: // Radio
            RadioButton radioBtn = searchTableLayoutPanel.Controls[gidControl.name] as RadioButton;
            if (radioBtn != null)
            {
              gidControl.searchvalue = radioBtn.Checked ? "1" : "0";
            }
            break;
          case 6: // Listbox
            ListBox lBox = searchTableLayoutPanel.Controls[gidControl.name] as ListBox;
            if (lBox != null)
            {
              // Indices 0 and 3 give "0,3," and the last comma is cut.
              foreach (int nValue in lBox.SelectedIndices)
                gidControl.searchvalue += nValue.ToString() + ",";
              if (gidControl.searchvalue.Length > 0)
                gidControl.searchvalue = gidControl.searchvalue.Substring(0, gidControl.searchvalue.Length - 1);
            }
            break;
        }
      }
    }
    /// <summary>
    /// Clears every criterion and its control except the model choice: text boxes are emptied but
    /// textModelName keeps its text, also kept as its searchvalue; dates are unchecked, combos
    /// deselected, boxes and radios unticked, list selections cleared.
    /// </summary>
    private void RAZCriteria()
    {
      foreach (GidControl gidControl in _reportObject.searchcriteria.gidcontrols)
      {
        gidControl.searchvalue = "";
        switch (gidControl.controltype)
        {
          case 1: // textbox
            TextBox tbox = searchTableLayoutPanel.Controls[gidControl.name] as TextBox;
            if (tbox != null)
              if (tbox.Name == "textModelName")
                gidControl.searchvalue = tbox.Text;
              else
                tbox.Text = gidControl.searchvalue;
            break;
          case 2: // datetimepicker
            DateTimePicker dPicker = searchTableLayoutPanel.Controls[gidControl.name] as DateTimePicker;
            if (dPicker != null)
              dPicker.Checked = false;
            break;
          case 3: // ComboBox
            ComboBox combo = searchTableLayoutPanel.Controls[gidControl.name] as ComboBox;
            if (combo != null)
            {
              if (combo.Name != "comboModelChoice")
                combo.SelectedIndex = -1;
            }
            break;
          case 4: // Checkbox
            CheckBox chkBox = searchTableLayoutPanel.Controls[gidControl.name] as CheckBox;
            if (chkBox != null)
            {
              chkBox.Checked = false;
            }
            break;
          case 5: // Radio
            RadioButton radioBtn = searchTableLayoutPanel.Controls[gidControl.name] as RadioButton;
            if (radioBtn != null)
            {
              radioBtn.Checked = false;
            }
            break;
          case 6: // Listbox
            ListBox lBox = searchTableLayoutPanel.Controls[gidControl.name] as ListBox;
            if (lBox != null)
            {
              lBox.ClearSelected();
            }
            break;
        }
      }
    }
    /// <summary>
    /// Writes a new .xlsx with two sheets: every result row for the visible grid columns in display
    /// order, and the search criteria in readable form. The file goes to the model's export folder,
    /// created when missing, named from the export file name plus the current date and time.
    /// </summary>
    private void ExportDatas()
    {
      string sTitle = "Inconnue";
      string sData = "";
      int nStatus;
      if (_searchType == 1)
      {
        if (_syntheseType == 1)
          sTitle = "Synthèse - Statut du devis";
        else if (_syntheseType == 2)
          sTitle = "Synthèse -Prédominance du devis";
        else if (_syntheseType == 3)
          sTitle = "Synthèse - Statut d'entente financière";
        else if (_syntheseType == 4)
          sTitle = "Synthèse - Statut et prédominance du devis";
        else
          sTitle = "Synthèse globale";
      }
      else if (_searchType == 2) sTitle = "Liste des devis";
      else if (_searchType == 3) sTitle = "Détails des devis";
      else if (_searchType == 4) sTitle = "Liste d'entente financière";
      // Criteria sheet: one title row for the search, then one row per criterion except the model
      // name and choice.
      DataTable dCritere = new DataTable();
      dCritere.Clear();
      dCritere.Columns.Add("Titre");
      dCritere.Columns.Add("Valeur");
      DataRow dRow = dCritere.NewRow();
      dRow["Titre"] = sTitle;
      dRow["Valeur"] = " ";
      dCritere.Rows.Add(dRow);
      foreach (GidControl gidControl in _reportObject.searchcriteria.gidcontrols)
      {
        if (gidControl.name != "comboModelChoice" && gidControl.name != "textModelName")
        {
          DataRow dCritereRow = dCritere.NewRow();
          dCritereRow["Titre"] = gidControl.title;
          sData = gidControl.searchvalue;
          if (gidControl.searchvalue.Length > 0)
          {
            switch (gidControl.controltype)
            {
              case 1: // textbox
                break;
              case 2: // datetimepicker
                {
                  if (sData.Length != 8)
                    break;
                  // A stored yyyyMMdd value is shown as dd/MM/yyyy.
                  int nYear = Convert.ToInt32(sData.Substring(0, 4));
                  int nMonth = Convert.ToInt32(sData.Substring(4, 2));
                  int nDay = Convert.ToInt32(sData.Substring(6, 2));
                  sData = string.Format("{0:00}/{1:00}/{2:0000}", nDay, nMonth, nYear);
                }
                break;
              case 3: // ComboBox
                {
                  // The stored combo index is matched against devisType values; value 0 reads as
                  // Non renseigné.
                  nStatus = 0;
                  int.TryParse(sData, out nStatus);
                  if (gidControl.name == "comboDevisType")
                  {
                    foreach (Devistype dType in _devisInfoObject.devisType)
                    {
                      if (dType.value == nStatus)
                      {
                        if (nStatus == 0)
                          sData = "Non renseigné";
                        else
                          sData = dType.name;
                        break;
                      }
                    }
                  }
                  else if (gidControl.name == "comboStatusEF")
                  {
                    // The combo leaves out value 0: index n is efStatus[n + 1], as the query reads it.
                    sData = _devisInfoObject.efStatus[nStatus + 1].name;
                  }
                }
                break;
              case 4: // Checkbox
              case 5: // Radio
                nStatus = 0;
                int.TryParse(sData, out nStatus);
                // "1" reads as a ticked box, anything else as an unticked one.
                sData = nStatus == 1 ? "Case cochée" : "Case non cochée";
                break;
              case 6: // Listbox
                {
                  if (gidControl.name == "listDevisStatus")
                  {
                    // Each stored value is looked up among devisStatus values, and the names are
                    // joined by semicolons.
                    string[] strArray = sData.Split(',');
                    sData = "";
                    foreach (string str in strArray)
                    {
                      nStatus = Convert.ToInt32(str);
                      foreach (Devisstatus dStatus in _devisInfoObject.devisStatus)
                      {
                        if (dStatus.value == nStatus)
                        {
                          if (nStatus == 0)
                            sData += "Non renseigné;";
                          else
                            sData += dStatus.name + ";";
                          break;
                        }
                      }
                    }
                    if (sData.Length > 1)
                      sData = sData.Substring(0, sData.Length - 1);
                  }
                }
                break;
            }
          }
          dCritereRow["Valeur"] = sData;
          dCritere.Rows.Add(dCritereRow);
        }
      }
      DataTable exportTable = new DataTable();
      List<string> aliasArray = new List<string>();
      nStatus = 0;
      try
      {
        // Sheet column n is the visible grid column with DisplayIndex n, so hidden columns drop
        // out and the user's order is kept; aliasArray keeps the matching _dataTable column names.
        for (int nColumn = 0; nColumn < dataGridView1.Columns.Count; nColumn++)
        {
          foreach (DataGridViewColumn dgColumn in dataGridView1.Columns)
          {
            if (dgColumn.DisplayIndex == nColumn)
            {
              if (dgColumn.Visible)
              {
                exportTable.Columns.Add(dgColumn.HeaderText, dgColumn.ValueType);
                aliasArray.Add(dgColumn.DataPropertyName);
              }
            }
          }
        }
        // The whole of _dataTable is exported, not just the page. Row 0, the total row added by
        // AddTotalRow, is left out, except for synthesis, whose row 0 comes from the query and is
        // kept.
        int nCounter = 0;
        foreach (DataRow dataRow in _dataTable.Rows)
        {
          if (nCounter != 0 || _searchType == 1)
          {
            exportTable.Rows.Add();
            nStatus = 0;
            foreach (string str in aliasArray)
            {
              // Cells are copied by column name into the sheet column of the same position.
              exportTable.Rows[exportTable.Rows.Count - 1][nStatus] = dataRow[str];
              nStatus++;
            }
          }
          nCounter++;
        }

        if (!Directory.Exists(_reportObject.exportInfo.foldername))
          Directory.CreateDirectory(_reportObject.exportInfo.foldername);
        // The stamp uses h and - instead of colons, which a Windows file name cannot hold.
        string sdDate = DateTime.Now.ToString("dd-MM-yyyy à HH'h'mm-ss");
        string strFile = _reportObject.exportInfo.foldername + "\\" + _reportObject.exportInfo.filename + " " + sdDate;
        using (XLWorkbook wb = new XLWorkbook())
        {
          // Excel sheet names hold at most 31 characters.
          wb.Worksheets.Add(exportTable, sTitle.Length > 31 ? sTitle.Substring(0, 31) : sTitle);
          wb.Worksheets.Add(dCritere, "Critères de recherche");
          wb.SaveAs(strFile + ".xlsx");
        }
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
    }
    /// <summary>
    /// Export and paging are only turned off here: the results turn them back on.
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
    /// Checks the licence for the type, then builds the connection string and the query on the UI
    /// thread, as GetQueryString reads controls and renames grid headers; only the database work
    /// runs on a worker. The buttons come back once GetDataSetAsync completes, and an empty
    /// connection string skips the search.
    /// </summary>
    private async void btnRefresh_Click(object sender, EventArgs e)
    {
      if (!IsLicenceValid())
        return;
      EnableButtons(false);
      _connectionString = GetConnectionString();
      _queryString = GetQueryString();
      // Every new search starts on the first page.
      _startRow = 1;
      if (!string.IsNullOrEmpty(_connectionString))
        await Task.Run(() => GetDataSetAsync());
      EnableButtons(true);
    }
    private void btnSave_Click(object sender, EventArgs e)
    {
      SaveReportModelInfo();
    }
    /// <summary>
    /// After a Yes, deletes the model file selected in the combo, makes the principal model current
    /// and reloads the type with its controls. btnDelete is off while the principal model is
    /// current.
    /// </summary>
    private void btnDelete_Click(object sender, EventArgs e)
    {
      if (MessageBox.Show("Etes-vous sûr de vouloir supprimer le modèle d'affichage en cours définitivement ?", "Confirmation",
        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
        return;
      string modelName = (string)(searchTableLayoutPanel.Controls["comboModelChoice"] as ComboBox).SelectedItem;
      File.Delete($"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}\\{modelName}.json");
      SetPrincipalModelName();
      ReloadDatas(true);
    }
    private void btnExport_Click(object sender, EventArgs e)
    {
      // Export runs only when the ExportData dialog, which gets this form, returns OK.
      ExportData exportForm = new ExportData(this);
      if (exportForm.ShowDialog() != DialogResult.OK)
        return;
      ExportDatas();
    }
    private void btnClose_Click(object sender, EventArgs e) => Close();
    private void btnPreviousPage_Click(object sender, EventArgs e)
    {
      // From start 101 back to 1, 1 - 100 falls below 1 and turns Previous off on the first page;
      // Next depends on the row count.
      _startRow -= 100;
      _currentPage--;
      // Next stays available while rows remain beyond this page.
      btnNext.Enabled = _startRow + 100 >= _dataTable.Rows.Count ? false : true;
      if (_startRow - 100 < 1)
        btnPrevious.Enabled = false;
      PopulateResults(false);
    }
    private void btnNextPage_Click(object sender, EventArgs e)
    {
      _startRow += 100;
      _currentPage++;
      // With 251 rows, moving to start 201 gives 301 >= 251, which turns Next off on the last
      // page.
      if (_startRow + 100 >= _dataTable.Rows.Count)
        btnNext.Enabled = false;
      // Previous is on from the second page: a start of 101 gives 101 - 100 = 1, not below 1.
      btnPrevious.Enabled = _startRow - 100 < 1 ? false : true;
      PopulateResults(false);
    }
    /// <summary>
    /// Makes the principal model current, overwrites its file with the copy kept under AllModels
    /// and reloads the type. A missing copy shows the error and no file changes.
    /// </summary>
    private void btnInitCriteria_Click(object sender, EventArgs e)
    {
      SetPrincipalModelName();
      string sModelName = GetLastUsedModelName();
      string fileName = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\{_modelFolder}\\{sModelName}.json";
      string sourceFileName = $"{_assemblyPath}wingid\\datas\\MODELES\\Recherche\\AllModels\\{sModelName}.json";
      try
      {
        File.Copy(sourceFileName, fileName, true);
        ReloadDatas(true);
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
    }
    private void tableButton_Click(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// The user picked another model: the name box and last-used name follow, and
    /// ReloadDatas(false) rereads that model into the existing controls without rebuilding them.
    /// Selections made by code are ignored through _doRefresh.
    /// </summary>
    private void comboModelChoice_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!_doRefresh)
        return;
      ComboBox combo = (ComboBox)sender;
      TextBox textBox = searchTableLayoutPanel.Controls["textModelName"] as TextBox;
      textBox.Text = (string)combo.SelectedItem;
      SetLastUsedModelName(textBox.Text);
      ReloadDatas(false);
    }
    /// <summary>
    /// Digits and control keys such as Backspace pass; every other key is dropped.
    /// </summary>
    private void textBoxNumber_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
        e.Handled = true;
    }
    /// <summary>
    /// Same as textBoxNumber_KeyPress plus a single dot: in "12." a second '.' is dropped.
    /// </summary>
    private void textBoxDecimal_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
        e.Handled = true;
      if (e.KeyChar == '.' && (sender as TextBox).Text.IndexOf('.') > -1)
        e.Handled = true;
    }
    /// <summary>
    /// Completes once the results are shown. Exceptions are handled only by the catch inside.
    /// </summary>
    public async Task GetDataSetAsync()
    {
      // The query runs on a pool thread: open, prepare and read are awaited, _dataTable is filled
      // there, and Invoke moves PopulateResults onto the UI thread, the only thread allowed to
      // touch the grid and chart. Any error shows its message from the worker.
      await Task.Run(async () =>
      {
        try
        {
          // Rows and columns from the previous search are dropped. The same table object is reused
          // by paging, sorting and export.
          _dataTable.Reset();
          using (var conn = new NpgsqlConnection(_connectionString))
          {
            await conn.OpenAsync();
            using (var command = new NpgsqlCommand(_queryString, conn))
            {
              // Prepare has the server parse the query before it runs.
              command.Prepare();
              using (var rdr = await command.ExecuteReaderAsync())
              {
                // Load reads every row before the connection is closed.
                _dataTable.Load(rdr);
                conn.Close();
                Invoke(new Action(() =>
                {
                  // Populate the DataGridView
                  PopulateResults(true);
                }));
              }
            }
          }
        }
        catch (Exception exc)
        {
          MessageBox.Show(exc.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }
      });
    }
    /// <summary>
    /// Adds totals. For list, details and financial agreement a new row with sort_order 1 gets the
    /// row count under fullname and the column sums; it is inserted at row 0 only at the end, so
    /// each Compute sums data rows alone. For synthesis the query's own row 0, or three header rows
    /// for variant 5, is filled in, the chart loaded, and each data row gets its share of quotes
    /// and average amount.
    /// </summary>
    private void AddTotalRow()
    {
      DataRow newRow = null;
      // Reset so that every synthesis but the global one reads its single total row at index 0.
      _lstindex[0] = _lstindex[1] = _lstindex[2] = 0;

      if (_searchType != 1)
      {
        newRow = _dataTable.NewRow();
        // Counted before the total row is inserted: 250 data rows give "Total : 250".
        newRow["fullname"] = "Total : " + _dataTable.Rows.Count.ToString();
      }
      if (_searchType == 2)
      {
        // Update sort order
        newRow["sort_order"] = 1;
        newRow["totaldevis"] = _dataTable.Compute("SUM(totaldevis)", string.Empty);
        newRow["baseamo"] = _dataTable.Compute("SUM(baseamo)", string.Empty);
        newRow["rembamo"] = _dataTable.Compute("SUM(rembamo)", string.Empty);
        newRow["rembamc"] = _dataTable.Compute("SUM(rembamc)", string.Empty);
        newRow["partpat"] = _dataTable.Compute("SUM(partpat)", string.Empty);
        newRow["nonrembamo"] = _dataTable.Compute("SUM(nonrembamo)", string.Empty);
        newRow["solde_ef"] = _dataTable.Compute("SUM(solde_ef)", string.Empty);
        newRow["planned_amount"] = _dataTable.Compute("SUM(planned_amount)", string.Empty);
        newRow["paid_amount"] = _dataTable.Compute("SUM(paid_amount)", string.Empty);
      }
      else if (_searchType == 3)
      {
        // Update sort order
        newRow["sort_order"] = 1;
        newRow["prix"] = _dataTable.Compute("SUM(prix)", string.Empty);
        newRow["base_amo"] = _dataTable.Compute("SUM(base_amo)", string.Empty);
        newRow["remb_amo"] = _dataTable.Compute("SUM(remb_amo)", string.Empty);
        newRow["remb_amc"] = _dataTable.Compute("SUM(remb_amc)", string.Empty);
        newRow["part_assure"] = _dataTable.Compute("SUM(part_assure)", string.Empty);
        newRow["nremb_amo"] = _dataTable.Compute("SUM(nremb_amo)", string.Empty);
      }
      else if (_searchType == 4)
      {
        // Update sort order
        newRow["sort_order"] = 1;
        object recState = _dataTable.Compute("SUM(received_amount)", string.Empty);
        object plState = _dataTable.Compute("SUM(planned_amount)", string.Empty);
        object tdState = _dataTable.Compute("SUM(total_devis)", string.Empty);
        double receivedAmount = 0;
        double plannedAmount = 0;
        double totalDevis = 0;
        double solde = 0;
        double.TryParse(recState.ToString(), out receivedAmount);
        double.TryParse(plState.ToString(), out plannedAmount);
        double.TryParse(tdState.ToString(), out totalDevis);
        // Balance not yet planned: a total of 10000 with 4000 received and 3000 planned leaves
        // 3000. A null sum parses to 0.
        solde = totalDevis - receivedAmount - plannedAmount;
        newRow["solde_notplanned"] = solde;
        // Outstanding balance: total of quotes minus amounts received.
        newRow["solde"] = _dataTable.Compute("SUM(total_devis)-SUM(received_amount)", string.Empty);
        newRow["total_devis"] = _dataTable.Compute("SUM(total_devis)", string.Empty);
        newRow["received_amount"] = _dataTable.Compute("SUM(received_amount)", string.Empty);
        newRow["planned_amount"] = _dataTable.Compute("SUM(planned_amount)", string.Empty);
        newRow["pastsolde"] = _dataTable.Compute("SUM(pastsolde)", string.Empty);
        newRow["solde0"] = _dataTable.Compute("SUM(solde0)", string.Empty);
        newRow["solde1"] = _dataTable.Compute("SUM(solde1)", string.Empty);
        newRow["solde2"] = _dataTable.Compute("SUM(solde2)", string.Empty);
        newRow["solde3"] = _dataTable.Compute("SUM(solde3)", string.Empty);
        newRow["solde4"] = _dataTable.Compute("SUM(solde4)", string.Empty);
        newRow["solde5"] = _dataTable.Compute("SUM(solde5)", string.Empty);
      }
      else if (_searchType == 1)
      {
        if (_syntheseType == 4)
        {
          // The chart is loaded before the totals are written into row 0, and it skips row 0.
          LoadTypeStatusDevisGraph(_reportObject.TableInfo.typegraph);
        }
        else if (_syntheseType != 5)
        {
          LoadDevisStatusGraph(-1);
        }
        if (_syntheseType != 5)
        {
          // solde is computed while row 0 still holds the query's nulls for total and paidamount;
          // computed after them, row 0's own total would be summed a second time.
          _dataTable.Rows[0]["nb_devis"] = _dataTable.Compute("SUM(nb_devis)", string.Empty);
          _dataTable.Rows[0]["solde"] = _dataTable.Compute("SUM(total)-SUM(paidamount)", string.Empty);
          _dataTable.Rows[0]["total"] = _dataTable.Compute("SUM(total)", string.Empty);
          _dataTable.Rows[0]["paidamount"] = _dataTable.Compute("SUM(paidamount)", string.Empty);
        }
        else
        {
          // For the global synthesis, header rows have order 0, 2 and 4; their totals come from rows of order 1, 3 and 5
          int nPos = 0;
          int nRowPos = 0;
          DataTable dtStatus = _dataTable.Clone();
          DataTable dtType = _dataTable.Clone();
          DataTable dtEF = _dataTable.Clone();
          // Header rows record their position and are skipped; data rows go into the clone of
          // their group so each group can be summed alone.
          foreach (DataRow dRow in _dataTable.Rows)
          {
            int nOrder = Convert.ToInt32(dRow["sort_order"]);
            switch (nOrder)
            {
              case 0  :
              case 2  :
              case 4  :
                // Rows with sort_order 0, 1, 1, 2, 3, 4, 5 give header positions 0, 3 and 5.
                _lstindex[nPos++] = nRowPos++;
                continue;
            }
            object[] arrValue = new object[dRow.ItemArray.Length];
            // A DataRow belongs to one table, so a copy of its values is added to the clone
            // instead of the row itself.
            Array.ConstrainedCopy(dRow.ItemArray, 0, arrValue, 0, arrValue.Length);
            if (nOrder == 1)
              dtStatus.Rows.Add(arrValue);
            else if (nOrder == 3)
              dtType.Rows.Add(arrValue);
            else if (nOrder == 5)
              dtEF.Rows.Add(arrValue);
            nRowPos++;
          }
          // Calculate total line for status
          _dataTable.Rows[_lstindex[0]]["nb_devis"] = dtStatus.Compute("SUM(nb_devis)", string.Empty);
          _dataTable.Rows[_lstindex[0]]["total"] = dtStatus.Compute("SUM(total)", string.Empty);
          _dataTable.Rows[_lstindex[0]]["paidamount"] = dtStatus.Compute("SUM(paidamount)", string.Empty);
          _dataTable.Rows[_lstindex[0]]["solde"] = dtStatus.Compute("SUM(total)-SUM(paidamount)", string.Empty);
          // Calculate total line for type
          _dataTable.Rows[_lstindex[1]]["nb_devis"] = dtType.Compute("SUM(nb_devis)", string.Empty);
          _dataTable.Rows[_lstindex[1]]["total"] = dtType.Compute("SUM(total)", string.Empty);
          _dataTable.Rows[_lstindex[1]]["paidamount"] = dtType.Compute("SUM(paidamount)", string.Empty);
          _dataTable.Rows[_lstindex[1]]["solde"] = dtType.Compute("SUM(total)-SUM(paidamount)", string.Empty);
          // Calculate total line for EF
          _dataTable.Rows[_lstindex[2]]["nb_devis"] = dtEF.Compute("SUM(nb_devis)", string.Empty);
          _dataTable.Rows[_lstindex[2]]["total"] = dtEF.Compute("SUM(total)", string.Empty);
          _dataTable.Rows[_lstindex[2]]["paidamount"] = dtEF.Compute("SUM(paidamount)", string.Empty);
          _dataTable.Rows[_lstindex[2]]["solde"] = dtEF.Compute("SUM(total)-SUM(paidamount)", string.Empty);
        }
        double nbdevis_total = 0; // First line with sum all devis for nb_devis and total
        double total = 0;
        double nbdevis_percent = 0;
        double moyen_total = 0;
        int whichStatus = 0;
        // The global synthesis walks three groups, any other synthesis one; compColumn is the
        // column that tells a row's group.
        int maxcount = _syntheseType == 5 ? 3 : 1;
        string compColumn = _syntheseType == 5 ? "sort_order" : "indexnb";
        for (int nValue = 0; nValue < maxcount; nValue++)
        {
          // Groups 0, 1 and 2 take data rows of sort_order 1, 3 and 5, divided by the totals of
          // header rows _lstindex[0], [1] and [2]; -1 takes every row against row 0.
          whichStatus = nValue == 1 ? 3 : nValue == 0 ? 1 : 5;
          if (_syntheseType != 5)
            whichStatus = -1;
          double.TryParse(_dataTable.Rows[_lstindex[nValue]]["nb_devis"].ToString(), out nbdevis_total);
          double.TryParse(_dataTable.Rows[_lstindex[nValue]]["total"].ToString(), out total);
          // A total row shows 100 percent when it counts any quote, else 0.
          _dataTable.Rows[_lstindex[nValue]]["nbdevis_percent"] = nbdevis_total > 0 ? 1d : 0d;
          if(nbdevis_total > 0)
            _dataTable.Rows[_lstindex[nValue]]["moyen_total"] = total / nbdevis_total;
          for (int i = 1; i < _dataTable.Rows.Count; i++)
          {
            int whichOrder = 0;
            if (_syntheseType != 4)
              int.TryParse(_dataTable.Rows[i][compColumn].ToString(), out whichOrder);
            // With 10 quotes in the total row, a row of 4 quotes worth 2000 gets 0.4 and an
            // average of 500. In the global synthesis header rows drop out, their sort_order 0, 2
            // or 4 matching no group.
            if (whichStatus == -1 || whichOrder == whichStatus)
            {
              double.TryParse(_dataTable.Rows[i]["nb_devis"].ToString(), out nbdevis_percent);
              double.TryParse(_dataTable.Rows[i]["total"].ToString(), out moyen_total);
              moyen_total /= nbdevis_percent;
              nbdevis_percent /= nbdevis_total;
              _dataTable.Rows[i]["nbdevis_percent"] = nbdevis_percent;
              _dataTable.Rows[i]["moyen_total"] = moyen_total;
            }
          }
        }
      }
      // Inserted last, so none of the sums above included it.
      if (_searchType != 1)
        _dataTable.Rows.InsertAt(newRow, 0);
    }
    /// <summary>
    /// bAdd true follows a new query: totals are added, pages counted and the paging and export
    /// buttons reset; false redraws the current page. startPos counts leading rows that are not
    /// results: 0 when the total row is added here, 1 for a synthesis total row, 3 for the global
    /// synthesis.
    /// </summary>
    private void PopulateResults(bool bAdd)
    {
      int startPos = _searchType == 1 && _syntheseType != 5 ? 1 : _searchType == 1 && _syntheseType == 5 ? 3 : 0;
      if (_dataTable.Rows.Count > startPos)
      {
        if (bAdd)
        {
          AddTotalRow();
          // Pages of 100 rows after row 0: 251 rows give 250 / 100 = 2, and the remainder of 50
          // adds a third page.
          _totalPage = (_dataTable.Rows.Count - 1) / 100;
          if ((_dataTable.Rows.Count - 1) % 100 > 0)
            _totalPage += 1;
          _currentPage = 1;
        }
        GetRowsForPage();
        // The count leaves out leading rows: 251 rows with an added total report 250, a global
        // synthesis of 12 rows reports 9.
        statusLabel.Text = string.Format("{0} lignes correspondent à la recherche - Page : {1}/{2}", startPos == 0 ? _dataTable.Rows.Count - 1 : _dataTable.Rows.Count - startPos, _currentPage, _totalPage);
      }
      else
      {
        // No results: the grid is emptied and the chart drawn with zeros.
        statusLabel.Text = "0 ligne correspond à la recherche";
        DataTable table = dataGridView1.DataSource as DataTable;
        table?.Clear();
        dataGridView1.Refresh();
        if (_searchType == 1)
        {
          if (_syntheseType == 4)
          {
            LoadTypeStatusDevisGraph(_reportObject.TableInfo.typegraph);
          }
          else if (_syntheseType != 5)
          {
            LoadDevisStatusGraph(-1);
          }
        }
      }
      if (bAdd)
      {
        // Next only when more than 100 rows follow row 0; export whenever the search found
        // results.
        btnNext.Enabled = _dataTable.Rows.Count - 1 > 100 ? true : false;
        btnPrevious.Enabled = false;
        btnExport.Enabled = _dataTable.Rows.Count > startPos ? true : false;
      }
    }
    /// <summary>
    /// Shows one page: up to 100 rows from _startRow with a copy of row 0 put back on top, so the
    /// total or header row is always visible. On the first page row k of _dataTable stays row k of
    /// the grid, so the positions in _lstindex still point at the rows to highlight.
    /// </summary>
    private void GetRowsForPage()
    {
      DataRow dRowOrg = _dataTable.Rows[0];
      dataGridView1.SuspendLayout();
      int startRow = _startRow;
      // A synthesis with a single row shows from row 0.
      if (_searchType == 1 && _dataTable.Rows.Count == 1)
        startRow = 0;
      DataTable table = _dataTable.AsEnumerable().Skip(startRow).Take(100).CopyToDataTable();
      DataRow dRow = table.NewRow();
      // Values are copied into a new row: a DataRow belongs to one table and cannot be moved.
      dRow.ItemArray = dRowOrg.ItemArray.Clone() as object[];
      table.Rows.InsertAt(dRow, 0);
      dataGridView1.DataSource = table;
      // The first highlight is always grid row 0; the global synthesis also highlights rows
      // _lstindex[1] and [2].
      _lstindex[0] = 0;
      if (dataGridView1.Rows.Count > 0)
      {
        Color[] color = { Color.FromArgb(255, 190, 159), Color.FromArgb(0, 171, 253), Color.FromArgb(0x66, 0xCC, 00) };
        int maxRow = _searchType == 1 && _syntheseType == 5 ? 3 : 1;
        for (int nPos = 0; nPos < maxRow; nPos++)
        {
          DataGridViewRow dgvRow = dataGridView1.Rows[_lstindex[nPos]];
          // A style of its own: on Mono the rows share the row template's style.
          dgvRow.DefaultCellStyle = new DataGridViewCellStyle(dgvRow.DefaultCellStyle);
          dgvRow.DefaultCellStyle.BackColor = color[nPos];
          dgvRow.DefaultCellStyle.ForeColor = Color.Black;
          dgvRow.DefaultCellStyle.Font = new System.Drawing.Font("Segoe UI Semibold", 13F, FontStyle.Bold, GraphicsUnit.Point);
        }
      }
      dataGridView1.ResumeLayout(true);
    }
    /// <summary>
    /// Sorts the whole result, not just the page: sort_order DESC keeps the total row, tagged 1,
    /// ahead of the data, then the clicked column's bound field ascending, or descending on a
    /// repeated click. Synthesis grids are not sortable.
    /// </summary>
    private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (_searchType == 1)
        return;
      if (_dataTable.Rows.Count < 1) return;
      if (e.ColumnIndex == _sortedColumn)
      {
        _sortOrder = _sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
      }
      else
      {
        _sortedColumn = e.ColumnIndex;
        _sortOrder = SortOrder.Ascending;
      }
      string sortExpression = "sort_order DESC, ";
      // Add the column name to the sort expression.
      sortExpression += dataGridView1.Columns[_sortedColumn].DataPropertyName;
      // Add "DESC" to the sort expression if we're sorting descending:
      sortExpression += _sortOrder == SortOrder.Descending ? " DESC" : " ASC";
      _dataTable.DefaultView.Sort = sortExpression;
      // The sorted view becomes the new _dataTable, with the total row again at index 0 for
      // GetRowsForPage; the current page is redrawn.
      _dataTable = _dataTable.DefaultView.ToTable();
      GetRowsForPage();
    }
    /// <summary>
    /// Cell conversion and formatting errors are swallowed instead of thrown.
    /// </summary>
    private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e) => e.ThrowException = false;
    private void dataGridView1_SelectionChanged(object sender, EventArgs e)
    {
      // Row 0 is the total or header row and cannot stay selected.
      if (dataGridView1.CurrentRow != null && dataGridView1.CurrentRow.Index == 0)
        dataGridView1.ClearSelection();
    }
    /// <summary>
    /// A left double-click on the row header of a result row opens that patient through
    /// LaunchProcess; row 0 and synthesis grids are excluded. Values come from the page table,
    /// whose row indices match the grid's.
    /// </summary>
    private void dataGridView1_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      if (_searchType == 1)
        return;
      DataGridView.HitTestInfo info = dataGridView1.HitTest(e.X, e.Y);
      if (e.Button == MouseButtons.Left && info.Type == DataGridViewHitTestType.RowHeader && info.RowIndex > 0)
      {
        int hitRowIndex = info.RowIndex;
        DataTable table = dataGridView1.DataSource as DataTable;
        if (table != null && hitRowIndex < table.Rows.Count)
        {
          DataRow whichRow = table.Rows[hitRowIndex];
          int numps = 0;
          // The page row must hold numps, numpat, numdevis and fullname; a missing column or null
          // value throws.
          numps = Convert.ToInt32(whichRow["numps"]);
          int numpat = Convert.ToInt32(whichRow["numpat"]);
          int numitem = Convert.ToInt32(whichRow["numdevis"]);
          string strName = (string)whichRow["fullname"];
          LaunchProcess(numps, numpat, numitem, strName);
        }
      }
    }
    /// <summary>
    /// Hands a patient to an external program: the Patient_info section of an INI file is written,
    /// a helper executable under wingid runs hidden and is awaited, then the Hwnd entry is read
    /// back, and an empty one asks the user to open the patient program. A patient number of 0 or
    /// less does nothing.
    /// </summary>
    public void LaunchProcess(int numps, int numpat, int numitem, string patname)
    {
      if (numpat <= 0) return;      // Sanity check
      IniFile myINI = new IniFile();
      string iniFilePath = "c:\\tmp\\agenda.inf";
      TextBox tmpTBxNumPS = searchTableLayoutPanel.Controls["textNumPS"] as TextBox;
      myINI.IniWriteValue("Patient_info", "Numpat", numpat.ToString(), iniFilePath);
      // User is the row's practitioner when positive, else the number typed in textNumPS, else the
      // current user.
      myINI.IniWriteValue("Patient_info", "User", numps > 0 ? numps.ToString() : tmpTBxNumPS.Text.Trim().Length > 0 ? tmpTBxNumPS.Text.Trim() : _currentUser.ToString(), iniFilePath);
      myINI.IniWriteValue("Patient_info", "PatientName", patname, iniFilePath);
      myINI.IniWriteValue("Patient_info", "NumItem", numitem.ToString(), iniFilePath);
      // Hwnd starts at 0 and is read back after the helper exits.
      myINI.IniWriteValue("Patient_info", "Hwnd", "0", iniFilePath);
      myINI.IniWriteValue("Patient_info", "Module", "WDEVIS.EXE", iniFilePath);
      Process process = new Process();
      string pathApp = $"{_assemblyPath}wingid\\CallGidPatient.exe";
      process.StartInfo.FileName = pathApp;
      process.StartInfo.Arguments = "";
      process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
      process.Start();
      // The UI thread blocks until the helper exits.
      process.WaitForExit();
      process.Dispose();
      iniFilePath = myINI.IniReadValue("Patient_info", "Hwnd", iniFilePath);
      if (iniFilePath.Length <= 0)
        MessageBox.Show("Veuillez ouvrir le programme \"Dossier des patients\" de GiD.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
    }
    /// <summary>
    /// Rebuilds the criteria panel from the model: grid size and row and column styles, then
    /// labels, text boxes, date pickers, lists, combos, check boxes, radios and buttons placed in
    /// their cells. Each control takes its model name, which is how every other method finds it.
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
        // Style 0 gives an auto-size row, any other value an absolute height: [0, 30] makes row 0
        // auto and row 1 30 pixels.
        foreach (int value in _reportObject.TableInfo.rowstyle)
          searchTableLayoutPanel.RowStyles.Add(value == 0 ? new RowStyle() : new RowStyle(SizeType.Absolute, (float)value));
        foreach (int value in _reportObject.TableInfo.columnstyle)
          searchTableLayoutPanel.ColumnStyles.Add(value == 0 ? new ColumnStyle() : new ColumnStyle(SizeType.Absolute, (float)value));
        foreach (Labelinfo labelInfo in _reportObject.LabelInfo)
        {
          Label label = new Label();
          label.SuspendLayout();
          label.Name = labelInfo.name;
          label.Text = labelInfo.text;
          label.Anchor = (AnchorStyles)labelInfo.anchor;
          label.AutoSize = labelInfo.autosize;
          if (!string.IsNullOrEmpty(labelInfo.fontname))
            label.Font = new Font(labelInfo.fontname, Convert.ToSingle(labelInfo.fontsize), (FontStyle)labelInfo.fontstyle, GraphicsUnit.Point);
          label.TextAlign = (ContentAlignment)labelInfo.textalign;
          label.Size = new Size(labelInfo.width, labelInfo.height);
          searchTableLayoutPanel.Controls.Add(label, labelInfo.column, labelInfo.row);
          label.ResumeLayout(false);
          searchTableLayoutPanel.SetColumnSpan(label, labelInfo.columnspan);
        }
        // TextBox Zone
        foreach (Textinfo textInfo in _reportObject.TextInfo)
        {
          TextBox textBox = new TextBox();
          textBox.SuspendLayout();
          textBox.Name = textInfo.name;
          textBox.Text = textInfo.text;
          textBox.Anchor = (AnchorStyles)textInfo.anchor;
          textBox.AutoSize = textInfo.autosize;
          textBox.TextAlign = (HorizontalAlignment)textInfo.textalign;
          textBox.Size = new Size(textInfo.width, textInfo.height);
          // pressevent 2 accepts a decimal number, 1 digits only, any other value any text.
          if(textInfo.pressevent == 2)
            textBox.KeyPress += new KeyPressEventHandler(textBoxDecimal_KeyPress);
          if (textInfo.pressevent == 1)
            textBox.KeyPress += new KeyPressEventHandler(textBoxNumber_KeyPress);
          searchTableLayoutPanel.Controls.Add(textBox, textInfo.column, textInfo.row);
          textBox.ResumeLayout(false);
          searchTableLayoutPanel.SetColumnSpan(textBox, textInfo.columnspan);
        }
        // Date Picker
        foreach (Dateinfo dateInfo in _reportObject.DateInfo)
        {
          DateTimePicker datePicker = new DateTimePicker();
          datePicker.SuspendLayout();
          datePicker.Name = dateInfo.name;
          datePicker.Checked = dateInfo.ischecked;
          datePicker.AutoSize = true;
          // Format 3 is not a picker format: it becomes Short with now as minimum, so earlier
          // dates cannot be picked.
          if (dateInfo.format == 3)
            datePicker.MinDate = DateTime.Now;
          datePicker.Format = dateInfo.format == 3 ? DateTimePickerFormat.Short : (DateTimePickerFormat)dateInfo.format;
          datePicker.ShowCheckBox = dateInfo.showcheck;
          datePicker.Size = new Size(dateInfo.width, dateInfo.height);
          searchTableLayoutPanel.Controls.Add(datePicker, dateInfo.column, dateInfo.row);
          if (dateInfo.rowspan > 1)
            searchTableLayoutPanel.SetRowSpan(datePicker, dateInfo.rowspan);
          datePicker.ResumeLayout(false);
        }
        // ListBox Zone
        foreach (Listinfo listInfo in _reportObject.ListInfo)
        {
          ListBox lbox = new ListBox();
          lbox.SuspendLayout();
          lbox.Name = listInfo.name;
          lbox.Anchor = (AnchorStyles)listInfo.anchor;
          lbox.ItemHeight = listInfo.itemheight;
          lbox.MultiColumn = listInfo.multicolumn;
          lbox.SelectionMode = (SelectionMode)listInfo.selectionmode;
          lbox.Size = new Size(listInfo.width, listInfo.height);
          searchTableLayoutPanel.Controls.Add(lbox, listInfo.column, listInfo.row);
          lbox.ResumeLayout(false);
          searchTableLayoutPanel.SetColumnSpan(lbox, listInfo.columnspan);
        }
        // Combo Box Zone
        foreach (Comboinfo comboInfo in _reportObject.ComboInfo)
        {
          ComboBox comboBox = new ComboBox();
          comboBox.SuspendLayout();
          comboBox.Name = comboInfo.name;
          comboBox.Anchor = (AnchorStyles)comboInfo.anchor;
          comboBox.FormattingEnabled = comboInfo.enableformat;
          comboBox.DropDownStyle = (ComboBoxStyle)comboInfo.dropdownstyle;
          comboBox.DropDownHeight = comboInfo.dropdownheight;
          comboBox.Size = new Size(comboInfo.width, comboInfo.height);
          // Only the model combo reloads on selection; the other combos are read when searching.
          if (comboInfo.name == "comboModelChoice")
            comboBox.SelectedIndexChanged += new EventHandler(comboModelChoice_SelectedIndexChanged);
          searchTableLayoutPanel.Controls.Add(comboBox, comboInfo.column, comboInfo.row);
          comboBox.ResumeLayout(false);
          searchTableLayoutPanel.SetColumnSpan(comboBox, comboInfo.columnspan);
        }

        // CheckBox Zone
        if (_reportObject.CheckInfo != null)
        {
          foreach (Checkinfo chkInfo in _reportObject.CheckInfo)
          {
            CheckBox chkBox = new CheckBox();
            chkBox.SuspendLayout();
            chkBox.Name = chkInfo.name;
            chkBox.Text = chkInfo.text;
            chkBox.AutoSize = chkInfo.autosize;
            chkBox.UseVisualStyleBackColor = chkInfo.usevisual;
            chkBox.MinimumSize = new Size(0,21);
            chkBox.Size = new Size(chkInfo.width, chkInfo.height);
            chkBox.CheckedChanged += new EventHandler(chkInfo.name == "checkEFNo" ? (EventHandler)checkEFNo_CheckedChanged : checkEFYes_CheckedChanged);
            searchTableLayoutPanel.Controls.Add(chkBox, chkInfo.column, chkInfo.row);
            chkBox.ResumeLayout(false);
            searchTableLayoutPanel.SetColumnSpan(chkBox, chkInfo.columnspan);
          }
        }

        // RadioButton Zone
        if (_reportObject.RadioInfo != null)
        {
          foreach (Radioinfo radioInfo in _reportObject.RadioInfo)
          {
            GidControls.GCRadioButton radioBtn = new GidControls.GCRadioButton();
            radioBtn.SuspendLayout();
            radioBtn.Name = radioInfo.name;
            radioBtn.Text = radioInfo.text;
            radioBtn.AutoSize = radioInfo.autosize;
            radioBtn.UseVisualStyleBackColor = radioInfo.usevisual;
            radioBtn.Size = new Size(radioInfo.width, radioInfo.height);
            radioBtn.CheckedColor = Color.LawnGreen;
            radioBtn.UnCheckedColor = Color.Gray;
            // A radio named checkEFNo hides the EF criteria when ticked; any other radio unticks
            // checkEFNo when ticked.
            radioBtn.CheckedChanged += new EventHandler(radioInfo.name == "checkEFNo" ? (EventHandler)checkEFNo_CheckedChanged : checkEFYes_CheckedChanged);
            searchTableLayoutPanel.Controls.Add(radioBtn, radioInfo.column, radioInfo.row);
            radioBtn.ResumeLayout(false);
            searchTableLayoutPanel.SetColumnSpan(radioBtn, radioInfo.columnspan);
          }
        }
        // Button zone
        foreach (Buttoninfo buttonInfo in _reportObject.ButtonInfo)
        {
          var btn = new VIBlend.WinForms.Controls.vButton();
          btn.SuspendLayout();
          btn.AllowAnimations = buttonInfo.animation;
          btn.Anchor = (AnchorStyles)buttonInfo.anchor;
          btn.AutoSize = buttonInfo.autosize;
          btn.BackColor = Color.Transparent;
          btn.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
          btn.Name = buttonInfo.name;
          btn.RoundedCornersMask = (byte)buttonInfo.round;
          btn.Size = new Size(buttonInfo.width, buttonInfo.height);
          btn.Text = buttonInfo.text;
          btn.UseVisualStyleBackColor = buttonInfo.visualstyle;
          btn.VIBlendTheme = (VIBlend.Utilities.VIBLEND_THEME)buttonInfo.theme;
          btn.Click += new EventHandler(tableButton_Click);
          // A button with a parent goes into the control of that name, looked up as a Panel,
          // instead of a grid cell.
          if (string.IsNullOrEmpty(buttonInfo.parent))
          {
            searchTableLayoutPanel.Controls.Add(btn, buttonInfo.column, buttonInfo.row);
            searchTableLayoutPanel.SetColumnSpan(btn, buttonInfo.columnspan);
          }
          else
          {
            var grBox = searchTableLayoutPanel.Controls[buttonInfo.parent] as Panel;
            grBox.Controls.Add(btn);
          }
          btn.ResumeLayout(false);
        }
        searchTableLayoutPanel.PerformLayout();
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
    }
    /// <summary>
    /// Name of a status value; a blank name or an unknown value reads Non renseigné.
    /// </summary>
    private string GetStatusName(int whichStatus)
    {
      foreach (Devisstatus devisStatus in _devisInfoObject.devisStatus)
      {
        if (devisStatus.value == whichStatus)
          return string.IsNullOrEmpty(devisStatus.name) ? "Non renseigné" : devisStatus.name;
      }
      return "Non renseigné";
    }
    /// <summary>
    /// Only for synthesis variant 4. Reads the status list and type combo criteria into
    /// _graphItems: status values for the selected indices, or every value with none selected, and
    /// the chosen type or every type as x labels. Returns true, and sets hasToInitGraph, when the
    /// status selection differs from the ticked series, which it then replaces; a changed type
    /// criterion only sets hasToInitGraph.
    /// </summary>
    public bool GetSelectedStatusAndTypeDevis(ref bool hasToInitGraph)
    {
      if (_searchType != 1 || (_searchType == 1 && _syntheseType != 4))
        return false;
      var lstDevisStatus = new List<int>();
      bool hasToClearSeries = false;
      foreach (var gidControl in _reportObject.searchcriteria.gidcontrols)
      {
        if (gidControl.name == "listDevisStatus")
        {
          _graphItems.lstStatusNb.Clear();
          if (gidControl.searchvalue.Length > 0)
          {
            string[] strArray = gidControl.searchvalue.Split(',');
            foreach (string str in strArray)
            {
              int dStatus = Convert.ToInt32(str);
              lstDevisStatus.Add(dStatus);
              // The stored value is an index into devisStatus; its value is what the query returns
              // as status_nb.
              _graphItems.lstStatusNb.Add(_devisInfoObject.devisStatus[dStatus].value);
            }
          }
          else
          {
            foreach (Devisstatus dStatus in _devisInfoObject.devisStatus)
            {
              _graphItems.lstStatusNb.Add(dStatus.value);
              lstDevisStatus.Add(dStatus.value);
            }
          }
          // Compared element by element, so a selection of another length or other entries counts
          // as a change.
          if (lstDevisStatus.Count != _graphItems.lstChecked.Count)
            hasToClearSeries = true;
          else if (lstDevisStatus.Count == _graphItems.lstChecked.Count && !lstDevisStatus.SequenceEqual(_graphItems.lstChecked))
            hasToClearSeries = true;
        }
        else if(gidControl.name == "comboDevisType")
        {
          _graphItems.xLabels.Clear();
          _graphItems.lstTypeNb.Clear();
          if (gidControl.searchvalue.Length > 0)
          {
            int nIndex = Convert.ToInt32(gidControl.searchvalue);
            _graphItems.xLabels.Add(_devisInfoObject.devisType[nIndex].value == 0 ? "Non renseigné" : _devisInfoObject.devisType[nIndex].name);
            _graphItems.lstTypeNb.Add(_devisInfoObject.devisType[nIndex].value);
          }
          else
          {
            foreach (Devistype dType in _devisInfoObject.devisType)
            {
              _graphItems.xLabels.Add(dType.value == 0 ? "Non renseigné" : dType.name);
              _graphItems.lstTypeNb.Add(dType.value);
            }
          }
          if (gidControl.searchvalue != _graphItems.searchTypeDevis)
          {
            hasToInitGraph = true;
            _graphItems.searchTypeDevis = gidControl.searchvalue;
          }
        }
      }
      if (hasToClearSeries)
      {
        hasToInitGraph = true;
        _graphItems.lstChecked.Clear();
        _graphItems.lstChecked = lstDevisStatus.ToList<int>();
        // Resynchronise label and graph
        if (_graphItems.lstChecked.Count != _reportObject.TableInfo.chkseries.Count)
        {
          // A new count ticks every series: three statuses give chkseries [1, 1, 1].
          _reportObject.TableInfo.chkseries.Clear();
          foreach (int nValue in _graphItems.lstChecked)
            _reportObject.TableInfo.chkseries.Add(1);
        }
      }
      return hasToClearSeries;
    }
    /// <summary>
    /// Rebuilds the strip under the grid: one check box per chart series, centred, then a group of
    /// two radios for amount or count. Variant 4 uses one series per ticked status with widths from
    /// lstDefault, and makes no box for a single status; variants 1 to 3 use three fixed series
    /// ticked from chkseries. Other types hide the strip.
    /// </summary>
    public void ChangeCheckPanelContents()
    {
      if (_searchType != 1 || (_searchType == 1 && _syntheseType == 5))
      {
        chkLayoutPanel.Visible = false;
        return;
      }
      chkLayoutPanel.SuspendLayout();
      chkLayoutPanel.Controls.Clear();
      string checkBoxName;
      int nCount = 0;
      int startPos = 0;
      int colWidth = 0;
      List<int> lstWidths = null;
      string[] names = null;
      if (_syntheseType == 4)
      {
        // Width per status position; the last entry, 240, is the width kept for the radio group.
        var lstDefault = new List<int>() { 130, 110, 90, 130, 90, 80, 90, 240 };
        if (_graphItems.lstChecked.Count == 0)
        {
          names = new string[_devisInfoObject.devisStatus.Count];
          lstWidths = lstDefault.ToList<int>();
          foreach (int value in lstDefault)
          {
            colWidth += value;
            if(nCount < _devisInfoObject.devisStatus.Count)
              names[nCount] = GetStatusName(nCount);
            nCount++;
          }
        }
        else if (_graphItems.lstChecked.Count > 1)
        {
          names = new string[_graphItems.lstChecked.Count];
          lstWidths = new List<int>();
          foreach (int pValue in _graphItems.lstChecked)
          {
            colWidth += lstDefault[pValue];
            lstWidths.Add(lstDefault[pValue]);
            names[nCount] = GetStatusName(pValue);
            nCount++;
          }
          colWidth += lstDefault[lstDefault.Count - 1];
        }
        else if (_graphItems.lstChecked.Count == 1)
        {
          names = new string[_graphItems.lstChecked.Count];
          lstWidths = new List<int>();
          foreach (int pValue in _graphItems.lstChecked)
          {
            lstWidths.Add(lstDefault[pValue]);
            names[nCount] = GetStatusName(pValue);
            nCount++;
          }
          colWidth += lstDefault[lstDefault.Count - 1];
        }
      }
      else
      {
        lstWidths = new List<int>() { 110, 130, 150, 240 };
        names = new[] { "Honoraires", "Montant versé", "Solde restant dû" };
        _graphItems.lstChecked.Clear();
        _graphItems.lstChecked = _reportObject.TableInfo.chkseries.ToList<int>();
        colWidth = 630;
      }
      if (_graphItems.seriesNames != null)
        _graphItems.seriesNames.Clear();
      _graphItems.seriesNames = names.ToList<string>();
      // Centred start: a 970-pixel panel with 630 pixels of content starts at 170.
      startPos = (chkLayoutPanel.Width - colWidth) / 2;
      // Boxes to draw: every status when none is ticked, the ticked ones when more than one, none
      // for a single status; three for variants 1 to 3.
      nCount = _syntheseType == 4 ? (_graphItems.lstChecked.Count == 0 ? _devisInfoObject.devisStatus.Count : _graphItems.lstChecked.Count > 1 ? _graphItems.lstChecked.Count : 0) : 3;
      for (int nValue = 0; nValue < nCount; nValue++)
      {
        checkBoxName = string.Format("chkSeries{0}", nValue);
        CheckBox checkBox = new CheckBox();
        checkBox.SuspendLayout();
        checkBox.AutoSize = true;
        checkBox.Location = new Point(startPos, 0);
        checkBox.ForeColor = Color.Black;
        checkBox.Padding = new Padding(0,10,0,0);
        checkBox.Name = checkBoxName;
        checkBox.TabIndex = 0;
        checkBox.Text = names[nValue];
        checkBox.UseVisualStyleBackColor = true;
        checkBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
        checkBox.Tag = nValue;
        // chkseries needs an entry for each box, indexed by the box Tag.
        checkBox.Checked = _reportObject.TableInfo.chkseries[nValue] == 1 ? true : false;
        checkBox.CheckedChanged += new EventHandler(checkSeries_CheckChanged);
        checkBox.ResumeLayout(false);
        chkLayoutPanel.Controls.Add(checkBox);
        startPos += lstWidths[nValue];
      }
      GroupBox gBox = new GroupBox() { Name = "groupBox1", Location = new Point(startPos, 0), Size = new Size(240, 60) };
      gBox.SuspendLayout();
      for (int nValue = 0; nValue < 2; nValue++)
      {
        // Two radios 116 pixels apart, at x 19 and 135 inside the group.
        startPos = 19 + (nValue * 116);
        // typegraph 0 checks the amount radio and 1 the count radio; the amount radio reads
        // Honoraires in variant 4 and Valeur otherwise.
        RadioButton rBtn = new GidControls.GCRadioButton() { AutoSize = true, Checked = nValue == 0 && _reportObject.TableInfo.typegraph == 0 ? true :
          nValue == 1 && _reportObject.TableInfo.typegraph == 1 ? true : false, CheckedColor = Color.Green, ForeColor = Color.Black,
          Location = new Point(startPos, 10), MinimumSize = new Size(0, 25), Name = nValue == 0 ? "btnRadioAmount" : "btnRadioDevis",
          Tag = nValue == 0 ? 0 : 1, Padding = new Padding(10, 0, 0, 0), Size = new Size(73, 30), Text = nValue == 0 && _syntheseType == 4 ? "Honoraires" : nValue == 0 ? "Valeur" : "NB Devis",
          UnCheckedColor = Color.Gray, UseVisualStyleBackColor = true };
        rBtn.CheckedChanged += new EventHandler(btnChartType_CheckChanged);
        gBox.Controls.Add(rBtn);
      }
      gBox.ResumeLayout(false);
      chkLayoutPanel.Controls.Add(gBox);
      chkLayoutPanel.ResumeLayout(true);
    }
    public void InitGraph()
    {
      // Init list of seriesNames etc...
      bool hasToInitGraph = false;
      // For synthesis variants 1 to 4: refresh the status and type state, rebuild the check strip,
      // then build empty series; variants 1 to 3 also enable series boxes only in the amount view.
      if (_searchType == 1 && _syntheseType != 5)
      {
        GetSelectedStatusAndTypeDevis(ref hasToInitGraph);
        ChangeCheckPanelContents();
        if (_syntheseType == 4)
        {
          InitTypeStatusDevisGraph();
        }
        else
        {
          EnableOrDisableCheckBoxes(_reportObject.TableInfo.typegraph);
          InitDevisStatusGraph();
        }
      }
    }
    /// <summary>
    /// One column series per status in seriesNames, each with a zero per type label and bound to
    /// its amount values; LoadTypeStatusDevisGraph refills them later.
    /// </summary>
    public void InitTypeStatusDevisGraph()
    {
      graphChart.Series.Clear();
      graphChart.AxisX.Clear();
      graphChart.AxisY.Clear();
      _lstDevisST.Clear();
      int nPos = 0;
      foreach (string title in _graphItems.seriesNames)
      {
        DevisST dSt = new DevisST();
        dSt.title = title;
        dSt.amount = new ChartValues<int>();
        dSt.nbdevis = new ChartValues<int>();
        foreach (string xLabel in _graphItems.xLabels)
        {
          dSt.amount.Add(0);
          dSt.nbdevis.Add(0);
        }
        _lstDevisST.Add(dSt);
        var stValue = _lstDevisST[nPos];
        stValue.series = new ColumnSeries
        {
          Title = _lstDevisST[nPos].title,
          Values = _lstDevisST[nPos].amount
        };
        graphChart.Series.Add(_lstDevisST[nPos].series);
        nPos++;
      }
      // Draw the graph
      graphChart.AxisX = new AxesCollection();
      graphChart.AxisY = new AxesCollection();
      // With a single type the axis shows one blank label and the type name goes into the axis
      // title.
      var lblTemp = new List<string>() { " " };
      graphChart.AxisX.Add(new Axis
      {
        Labels = _graphItems.xLabels.Count > 1 ? _graphItems.xLabels : lblTemp,
        Title = _graphItems.xLabels.Count > 1 ? "Prédominance du devis" : "Prédominance du devis - " + _graphItems.xLabels[0],
        DisableAnimations = true,
        LabelsRotation = -15,
        FontSize = 14,
        Foreground = System.Windows.Media.Brushes.Black,
        Separator = new Separator
        {
          StrokeThickness = 1,
          Step = 1
        }
      });
      graphChart.AxisY.Add(new Axis
      {
        Title = "Honoraires du devis",
        MinValue = 0,
        FontSize = 14,
        DisableAnimations = true,
        LabelFormatter = value => value.ToString() + " €",
        Foreground = System.Windows.Media.Brushes.Black,
        Separator = new Separator
        {
          StrokeThickness = 1
        }
      });
      graphChart.Refresh();
    }
    /// <summary>
    /// Rebuilds empty series for variants 1 to 3: typegraph 0 gives three amount series for fees,
    /// paid and remaining, any other value one count series. Each series gets one zero point per
    /// status, type or EF status, by variant, named as x labels with Non renseigné for value 0.
    /// Ticks come from chkseries.
    /// </summary>
    public void InitDevisStatusGraph()
    {
      graphChart.Series.Clear();
      graphChart.AxisX.Clear();
      graphChart.AxisY.Clear();
      _lstDevisST.Clear();
      _graphItems.xLabels.Clear();
      _graphItems.seriesNames.Clear();
      _graphItems.lstChecked.Clear();
      _graphItems.lstChecked = _reportObject.TableInfo.chkseries.ToList<int>();
      int nMax = _reportObject.TableInfo.typegraph == 0 ? 3 : 1;
      if (nMax == 3)
      {
        var names = new List<string>() { "Honoraires", "Montant versé", "Solde restant dû" };
        _graphItems.seriesNames = names.ToList<string>();
      }
      else
      {
        var names = new List<string>() { "Nombre de devis" };
        _graphItems.seriesNames = names.ToList<string>();
      }
      for (int nPos = 0; nPos < nMax; nPos++)
      {
        DevisST dSt = new DevisST();
        dSt.title = _graphItems.seriesNames[nPos];
        dSt.amount = new ChartValues<int>();
        dSt.nbdevis = new ChartValues<int>();
        if (_syntheseType == 1)
        {
          foreach (Devisstatus dStatus in _devisInfoObject.devisStatus)
          {
            _graphItems.xLabels.Add(dStatus.value == 0 ? "Non renseigné" : dStatus.name);
            dSt.amount.Add(0);
            dSt.nbdevis.Add(0);
          }
        }
        else if (_syntheseType == 2)
        {
          foreach (Devistype dType in _devisInfoObject.devisType)
          {
            _graphItems.xLabels.Add(dType.value == 0 ? "Non renseigné" : dType.name);
            dSt.amount.Add(0);
            dSt.nbdevis.Add(0);
          }
        }
        else
        {
          foreach (Efstatus dType in _devisInfoObject.efStatus)
          {
            _graphItems.xLabels.Add(dType.value == 0 ? "Non renseigné" : dType.name);
            dSt.amount.Add(0);
            dSt.nbdevis.Add(0);
          }
        }
        dSt.series = new ColumnSeries
        {
          Title = dSt.title,
          Values = dSt.amount
        };
        _lstDevisST.Add(dSt);
        graphChart.Series.Add(_lstDevisST[nPos].series);
      }
      // Draw the graph
      graphChart.AxisX = new AxesCollection
      {
        new Axis
        {
          Labels = _graphItems.xLabels,
          Title = _syntheseType == 1 ? "Statut du devis" : _syntheseType == 2 ? "Prédominance du devis" : "Statut de l'entente financière",
          DisableAnimations = true,
          LabelsRotation = -15,
          FontSize = 14,
          Foreground = System.Windows.Media.Brushes.Black,
          Separator = new Separator
          {
            StrokeThickness = 1,
            Step = 1
          }
        }
      };
      graphChart.AxisY = new AxesCollection
      {
        new Axis
        {
          Title = nMax == 3 ? "Valeur" : "Nombre de devis",
          MinValue = 0,
          FontSize = 14,
          DisableAnimations = true,
          LabelFormatter = value => value.ToString() + "  ",
          Foreground = System.Windows.Media.Brushes.Black,
          Separator = new Separator
          {
            StrokeThickness = 1
          }
        }
      };
      graphChart.Refresh();
    }
    /// <summary>
    /// Fills the variant 4 chart from _dataTable. whichOne 0 shows amounts, 1 counts, -1 follows
    /// the amount radio. A changed status selection first rebuilds the strip, and any change
    /// rebuilds the series; then each row from row 1 sets the point of its status series at its
    /// type position.
    /// </summary>
    public void LoadTypeStatusDevisGraph(int whichOne)
    {
      graphChart.SuspendLayout();
      var graphTag = whichOne;
      bool clearedValues = false;
      if (GetSelectedStatusAndTypeDevis(ref clearedValues))
        ChangeCheckPanelContents();
      if (clearedValues)
        InitTypeStatusDevisGraph();
      if (whichOne == -1)
      {
        GroupBox gBox = chkLayoutPanel.Controls["groupBox1"] as GroupBox;
        RadioButton radioBtn = gBox.Controls["btnRadioAmount"] as RadioButton;
        graphTag = radioBtn.Checked ? 0 : 1;
      }
      if (graphTag == 0)
      {
        graphChart.AxisY[0].Title = "Honoraires du devis";
        graphChart.AxisY[0].LabelFormatter = value => value.ToString() + " €";
      }
      else
      {
        graphChart.AxisY[0].Title = "Nombre de devis";
        graphChart.AxisY[0].LabelFormatter = value => value.ToString() + " ";
      }
      int whichStatus = 0;
      int whichType = 0;
      int nCount = 0;
      int nbDevis;
      int nRow = 0;
      double total;
      foreach (string title in _graphItems.seriesNames)
      {
        _lstDevisST[nCount].amount.Clear();
        _lstDevisST[nCount].nbdevis.Clear();
        foreach (string xLabel in _graphItems.xLabels)
        {
          _lstDevisST[nCount].amount.Add(0);
          _lstDevisST[nCount].nbdevis.Add(0);
        }
        nCount++;
      }
      foreach (DataRow dRow  in _dataTable.Rows)
      {
        if(nRow != 0)
        {
          whichStatus = Convert.ToInt32(dRow["status_nb"]);
          whichType = Convert.ToInt32(dRow["type_nb"]);
          int.TryParse(dRow["nb_devis"].ToString(), out nbDevis);
          double.TryParse(dRow["total"].ToString(), out total);
          // status_nb and type_nb are values; these helpers turn them into series and point
          // positions, falling back to 0.
          whichStatus = GetStatusIndex(whichStatus);
          whichType = GetTypeIndex(whichType);
          // Amounts are cut to whole numbers: 1234.56 plots as 1234.
          _lstDevisST[whichStatus].amount[whichType] = (int)total;
          _lstDevisST[whichStatus].nbdevis[whichType] = nbDevis;
        }
        nRow++;
      }
      for(int nPos = 0; nPos < graphChart.Series.Count; nPos++)
      {
        if (graphTag == 0)
        {
          _lstDevisST[nPos].series.LabelPoint = point => "Honoraires : " + point.Y.ToString() + " €";
          graphChart.Series[nPos].Values = _lstDevisST[nPos].amount;
          // A series whose box is unticked collapses.
          _lstDevisST[nPos].series.Visibility = _reportObject.TableInfo.chkseries[nPos] == 1 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
        else
        {
          _lstDevisST[nPos].series.LabelPoint = point => "Nombre de devis : " + point.Y.ToString();
          graphChart.Series[nPos].Values = _lstDevisST[nPos].nbdevis;
          _lstDevisST[nPos].series.Visibility = _reportObject.TableInfo.chkseries[nPos] == 1 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
      }
      graphChart.ResumeLayout(true);
      graphChart.Refresh();
      // Need to be refreshed: one pixel less, then the size back
      var size = Size;
      Size = new Size(size.Width-1, size.Height-1);
      Size = size;
    }
    /// <summary>
    /// Position of a status value in lstStatusNb, or 0 when absent, so an unknown status lands in
    /// the first series.
    /// </summary>
    public int GetStatusIndex(int statusnb)
    {
      for(int i = 0; i < _graphItems.lstStatusNb.Count; i++)
      {
        if (_graphItems.lstStatusNb[i] == statusnb)
          return i;
      }
      return 0;
    }
    /// <summary>
    /// Position of a type value in lstTypeNb, or 0 when absent.
    /// </summary>
    public int GetTypeIndex(int typenb)
    {
      for (int i = 0; i < _graphItems.lstTypeNb.Count; i++)
      {
        if (_graphItems.lstTypeNb[i] == typenb)
          return i;
      }
      return 0;
    }
    /// <summary>
    /// Fills the variant 1 to 3 chart from rows 1 onward: the amount view writes total, paid and
    /// balance into its three series, the count view writes nb_devis into its one. indexnb is used
    /// directly as the point position, so it must stay below the number of statuses, types or EF
    /// statuses of the variant.
    /// </summary>
    public void LoadDevisStatusGraph(int whichOne)
    {
      graphChart.SuspendLayout();
      int whichStatus;
      int nbDevis;
      double total, paid, solde;
      int nRow = 0;
      int nMax = _reportObject.TableInfo.typegraph == 0 ? 3 : 1;
      int iMax = _syntheseType == 1 ? _devisInfoObject.devisStatus.Count : _syntheseType == 2 ? _devisInfoObject.devisType.Count
        : _devisInfoObject.efStatus.Count;
      for (int nValue = 0; nValue < nMax; nValue++)
      {
        _lstDevisST[nValue].amount.Clear();
        _lstDevisST[nValue].nbdevis.Clear();
        for (int nPos = 0; nPos < iMax; nPos++)
        {
          _lstDevisST[nValue].amount.Add(0);
          _lstDevisST[nValue].nbdevis.Add(0);
        }
      }
      foreach (DataRow dRow in _dataTable.Rows)
      {
        if (nRow != 0)
        {
          whichStatus = Convert.ToInt32(dRow["indexnb"]);
          int.TryParse(dRow["nb_devis"].ToString(), out nbDevis);
          double.TryParse(dRow["total"].ToString(), out total);
          double.TryParse(dRow["paidamount"].ToString(), out paid);
          double.TryParse(dRow["solde"].ToString(), out solde);
          if (nMax == 3)
          {
            // Amounts are cut to whole numbers.
            _lstDevisST[0].amount[whichStatus] = (int)total;
            _lstDevisST[1].amount[whichStatus] = (int)paid;
            _lstDevisST[2].amount[whichStatus] = (int)solde;
          }
          else
            _lstDevisST[0].amount[whichStatus] = nbDevis;
        }
        nRow++;
      }
      for(int nPos = 0; nPos < graphChart.Series.Count; nPos++)
      {
        _lstDevisST[nPos].series.Visibility = _reportObject.TableInfo.chkseries[nPos] == 1 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        graphChart.Series[nPos].Values = _lstDevisST[nPos].amount;
      }
      graphChart.ResumeLayout(true);
      graphChart.Refresh();
      // Need to be refreshed: one pixel less, then the size back
      var size = Size;
      Size = new Size(size.Width - 1, size.Height - 1);
      Size = size;
    }
    /// <summary>
    /// Handles the four type radios. The tag sets _searchType and the folder; list, details and
    /// financial agreement reload at once with the new type's model and controls. Synthesis waits
    /// for the variant menu from radioSynthese_Click, which sets the variant folder. Radios being
    /// unchecked also fire here and are ignored.
    /// </summary>
    private void SearchType_Changed(object sender, EventArgs e)
    {
      if (!_doRefresh)
        return;
      RadioButton radioBtn = (RadioButton)sender;
      if (radioBtn.Checked)
      {
        if (Convert.ToInt32(radioBtn.Tag) == 1)
          _searchType = 1;
        else if (Convert.ToInt32(radioBtn.Tag) == 2)
          _searchType = 2;
        else if (Convert.ToInt32(radioBtn.Tag) == 3)
          _searchType = 3;
        else if (Convert.ToInt32(radioBtn.Tag) == 4)
          _searchType = 4;
        if (_searchType == 1)
          _modelFolder = "DevisSynthèse";
        else if (_searchType == 2)
          _modelFolder = "DevisList";
        else if (_searchType == 3)
          _modelFolder = "DevisDetails";
        else if (_searchType == 4)
          _modelFolder = "EntenteFinancière";
        if (_searchType != 1)
        {
          EnableButtons(true);
          // Old results are cleared so paging and export never show another type's rows.
          _dataTable.Clear();
          ReloadDatas(true);
        }
      }
    }
    /// <summary>
    /// Empties the criteria panel, disables the search buttons and shows the variant menu under the
    /// synthesis radio; the choice continues in contextSyntheseStrip_Click.
    /// </summary>
    private void ShowSyntheseContextMenu()
    {
      EnableButtons(false);
      statusLabel.Text = "Cette recherche est en cours de développement ...";
      // Bottom-left corner of the radio, turned into screen coordinates for the menu.
      Point cMouse = new Point(0, radioSynthese.Height);
      cMouse = radioSynthese.PointToScreen(cMouse);
      searchTableLayoutPanel.SuspendLayout();
      searchTableLayoutPanel.Controls.Clear();
      searchTableLayoutPanel.RowStyles.Clear();
      searchTableLayoutPanel.ColumnStyles.Clear();
      searchTableLayoutPanel.ResumeLayout(true);
      contextSyntheseStrip.Show(cMouse);
    }
    private void radioSynthese_Click(object sender, EventArgs e)
    {
      // Acts only once synthesis is the current type, so a click on an already checked synthesis
      // radio reopens the menu.
      if (_searchType == 1)
      {
        ShowSyntheseContextMenu();
      }
    }
    private void contextSyntheseStrip_Click(object sender, ToolStripItemClickedEventArgs e)
    {
      // Item Tag 1 to 5 sets the variant and its model folder, then the type reloads with its
      // controls; an unknown tag keeps the previous folder.
      ToolStripItem tStrip = e.ClickedItem;
      _syntheseType = Convert.ToInt32(tStrip.Tag);
      if (_syntheseType == 1)
        _modelFolder = "DevisSynthèse\\statut";
      else if (_syntheseType == 2)
        _modelFolder = "DevisSynthèse\\type";
      else if (_syntheseType == 3)
        _modelFolder = "DevisSynthèse\\statut_ef";
      else if (_syntheseType == 4)
        _modelFolder = "DevisSynthèse\\statut et type";
      else if (_syntheseType == 5)
        _modelFolder = "DevisSynthèse\\List";
      EnableButtons(true);
      _dataTable.Clear();
      ReloadDatas(true);
    }
    private void mainTableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
    {
      // Draws lines along the top and two pixels above the bottom of row 1, the row holding the
      // type radios.
      if (e.Row == 1)
      {
        Pen selectPen = new Pen(Color.FromArgb(80, 80, 80));
        Rectangle newRec = e.CellBounds;
        e.Graphics.DrawLine(selectPen, newRec.Left, newRec.Top, newRec.Right, newRec.Top);
        e.Graphics.DrawLine(selectPen, newRec.Left, (newRec.Bottom - 2), newRec.Right, (newRec.Bottom - 2));
        selectPen.Dispose();
      }
    }
    private void searchTableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
    {
      // Rows listed in the model's draw_line_at get a line ten pixels above their bottom edge.
      if (_reportObject.TableInfo.draw_line_at.Contains(e.Row))
      {
        Pen selectPen = new Pen(Color.FromArgb(80, 80, 80));
        Rectangle newRec = e.CellBounds;
        e.Graphics.DrawLine(selectPen, newRec.Left, (newRec.Bottom - 10), newRec.Right, (newRec.Bottom - 10));
        selectPen.Dispose();
      }
    }
    /// <summary>
    /// Licence check for option nType, accepted only from 50 to 200. The section is LICENCE_USER
    /// plus the practitioner typed in textNumPS, else the current user. The section needs a name,
    /// and a value computed from it and nType must equal the entry keyed by nType; any failure
    /// shows the same message and returns false.
    /// </summary>
    public bool IsLicenceOK(int nType)
    {
      string name, data;
      string sUser;
      string sVal;
      IniFile myIni = new IniFile();
      int nValue = nType;
      TextBox tmpTBxNumPS = searchTableLayoutPanel.Controls["textNumPS"] as TextBox;
      if (tmpTBxNumPS != null && tmpTBxNumPS.Text.Trim().Length > 0)
        sUser = "LICENCE_USER" + tmpTBxNumPS.Text.Trim();
      else
        sUser = "LICENCE_USER" + _currentUser.ToString();
      var path = $"{_assemblyPath}wingid\\licence.dat";
      if (nType < 50 || nType > 200) return false;
      name = myIni.IniReadValue(sUser, "Name", path);
      name.Trim();
      if (name.Length <= 0)
      {
        MessageBox.Show("Vous n'avez pas encore la licence pour utiliser cette option.\nVous pouvez contacter notre équipe support ou équipe commerciale.",
          "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return false;
      }
      uint nCount = 0;
      double fValue;
      foreach (byte chName in name)
        nCount += Convert.ToUInt32(chName) * 1007;
      fValue = (double)nCount / nValue;
      name = string.Format("{0:F5}", fValue);
      name = name.Replace('.', '_');
      name = name.Replace(',', '_');
      data = string.Format("{0:D}", nValue);
      sVal = myIni.IniReadValue(sUser, data, path);
      if (name != sVal)
      {
        MessageBox.Show("Vous n'avez pas encore la licence pour utiliser cette option.\nVous pouvez contacter notre équipe support ou équipe commerciale.",
          "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return false;
      }
      return true;
    }
    private bool IsLicenceValid()
    {
      // Each search type needs its own licence option; an unknown type passes.
      if(_searchType == 1)
        return IsLicenceOK(97);
      else if (_searchType == 2)
        return IsLicenceOK(98);
      else if (_searchType == 3)
        return IsLicenceOK(99);
      else if (_searchType == 4)
        return IsLicenceOK(100);
      return true;
    }
    /// <summary>
    /// Npgsql connection string from schemaConfig: host, port and database name, the name followed
    /// by the user number when it is not 0, so base with user 3 gives base3. A missing
    /// configuration shows the error and returns "", which skips the search.
    /// </summary>
    public string GetConnectionString()
    {
      string strReturn = "";
      try
      {
        if (_numUser == 0)
          strReturn = string.Format("Host={0};Port={1} ;Username=gid_ef;Password=DB_PASSWORD_PLACEHOLDER;Database={2}", _connectionObject.databaseConfigInfo.hostadr,
            _connectionObject.databaseConfigInfo.portnb, _connectionObject.databaseConfigInfo.name);
        else
          strReturn = string.Format("Host={0};Port={1} ;Username=gid_ef;Password=DB_PASSWORD_PLACEHOLDER;Database={2}{3}", _connectionObject.databaseConfigInfo.hostadr,
             _connectionObject.databaseConfigInfo.portnb, _connectionObject.databaseConfigInfo.name, _numUser);
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
      return strReturn;
    }
    private string GetQueryString()
    {
      string strReturn = "";
      bool chkEFYes = false;
      bool chkEFNo = false;
      // The criteria are refreshed from the controls before either builder reads them; the EF
      // flags are only used while building.
      GetSearchValues();
      if (_searchType == 4)
        strReturn = GetConditionQueryForFinance();
      else
        strReturn = GetConditionQueryForList(ref chkEFYes, ref chkEFNo);
      return strReturn;
    }
    /// <summary>
    /// Returns an invariant-culture number for the SQL text, or NULL when the text is not one:
    /// "12.5" stays 12.5, "12,5" and "abc" become NULL, and a comparison with NULL matches no row.
    /// </summary>
    private static string ToSqlNumber(string value)
    {
      decimal number;
      if (value != null && decimal.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        return number.ToString(CultureInfo.InvariantCulture);
      return "NULL";
    }
    /// <summary>
    /// Query for financial agreements in status 1 or 2: per agreement the amount received by the
    /// reference date, the amount planned and not yet received, the planned sums before the
    /// reference month and in each of six months from it, and two balances. The reference is the
    /// checked dateStartSearch, else today. It also renames the month column headers, so it runs on
    /// the UI thread.
    /// </summary>
    private string GetConditionQueryForFinance()
    {
      string selectStr = "";
      string strTemp = "";
      string dateStr = DateTime.Now.ToString("yyyyMMdd");
      string[] dateStart = { dateStr, dateStr, dateStr, dateStr, dateStr, dateStr };
      string[] dateEnd = { dateStr, dateStr, dateStr, dateStr, dateStr, dateStr };
      string[] bColName = { dateStr, dateStr, dateStr, dateStr, dateStr, dateStr };
      string pastColName = "Montant planifié passé";
      DateTime dTime = DateTime.Now;
      DateTimePicker dPicker = searchTableLayoutPanel.Controls["dateStartSearch"] as DateTimePicker;
      if (dPicker != null && dPicker.Checked)
      {
        dTime = dPicker.Value;
        dateStr = dTime.ToString("yyyyMMdd");
      }
      TextBox tClinicTBox = searchTableLayoutPanel.Controls["textNumPS"] as TextBox;
      // Practitioner and balance bounds go into the final where clause; textSoldeMin sets the
      // lower bound and textSoldeMax the upper one.
      if (tClinicTBox != null && tClinicTBox.Text.Trim().Length > 0)
        strTemp = " and numps=" + ToSqlNumber(tClinicTBox.Text);
      TextBox tSoldeMax = searchTableLayoutPanel.Controls["textSoldeMin"] as TextBox;
      if (tSoldeMax != null && tSoldeMax.Text.Trim().Length > 0)
        strTemp += " and (total_devis-paid_amount) >=" + ToSqlNumber(tSoldeMax.Text);
      TextBox tSoldeMin = searchTableLayoutPanel.Controls["textSoldeMax"] as TextBox;
      if (tSoldeMin != null && tSoldeMin.Text.Trim().Length > 0)
        strTemp += " and (total_devis-paid_amount) <=" + ToSqlNumber(tSoldeMin.Text);
      int nMax = 0;
      // Six month windows from the reference month: March gives 0301 to 0331, then 0401 to 0430,
      // up to August, each after its year, with the year moving on past December.
      for (int i = 0; i < 6; i++)
      {
        dateStart[i] = dTime.Year.ToString() + string.Format("{0:00}", dTime.Month) + "01";
        bColName[i] = "Montant planifié " + string.Format("{0:00}", dTime.Month) + "/" + dTime.Year.ToString();
        if (i == 0)
          pastColName = "Montant planifié avant " + string.Format("{0:00}", dTime.Month) + "/" + dTime.Year.ToString();
        // Month length from the calendar: February ends on 28 or 29.
        nMax = DateTime.DaysInMonth(dTime.Year, dTime.Month);
        dateEnd[i] = dTime.Year.ToString() + string.Format("{0:00}", dTime.Month) + string.Format("{0:00}", nMax);
        dTime = dTime.AddMonths(1);
      }
      selectStr = "select 0 as sort_order, fullname, j.numpat, numps, numdevis, to_date(to_char(date_ef, '00000000'), 'yyyymmdd') as dateef, ef.status, total_devis , b.received_amount, c.planned_amount, " +
                    "(case when b.received_amount is null then total_devis else (total_devis-b.received_amount) end) as solde, (case when b.received_amount is null and c.planned_amount is null then total_devis when b.received_amount is null " +
                    "then (total_devis-c.planned_amount) when c.planned_amount is null then (total_devis-b.received_amount) else (total_devis-b.received_amount-c.planned_amount) end) as solde_notplanned,l.pastsolde,d.solde0, e.solde1, " +
                    "f.solde2, g.solde3, h.solde4, i.solde5 ";
      selectStr += "from financeinfo as a inner join ";
      selectStr += "(select efstatus_nb, efstatus_name as status from efstatus) as ef  ";
      selectStr += "on ef.efstatus_nb = a.status left join ";
      selectStr += "(select id_efinf, sum(prix) as received_amount from financedetails ";
      // Only payments received by the reference date count as received.
      selectStr += "where date_received > 0 and date_received <= " + dateStr + " group by id_efinf) as b ";
      selectStr += "on a.id_efinf = b.id_efinf left join ";
      selectStr += "(select id_efinf, sum(prix) as planned_amount from financedetails ";
      // Planned and not yet received means a date_received of 0 or less.
      selectStr += "where date_planned > 0 and date_received <= 0 group by id_efinf) as c ";
      selectStr += "on a.id_efinf = c.id_efinf left join ";

      selectStr += "(select id_efinf, sum(prix) as pastsolde from financedetails ";
      selectStr += "where date_planned > 0 and date_planned < " + dateStart[0] + " and date_received <= 0 group by id_efinf) as l ";
      selectStr += "on a.id_efinf = l.id_efinf left join ";

      selectStr += "(select id_efinf, sum(prix) as solde0 from financedetails ";
      selectStr += "where date_planned >= " + dateStart[0] + " and date_planned <= " + dateEnd[0] + " and date_received <= 0 group by id_efinf) as d ";
      selectStr += "on a.id_efinf = d.id_efinf left join ";

      selectStr += "(select id_efinf, sum(prix) as solde1 from financedetails ";
      selectStr += "where date_planned >= " + dateStart[1] + " and date_planned <= " + dateEnd[1] + " and date_received <= 0 group by id_efinf) as e ";
      selectStr += "on a.id_efinf = e.id_efinf left join ";

      selectStr += "(select id_efinf, sum(prix) as solde2 from financedetails ";
      selectStr += "where date_planned >= " + dateStart[2] + " and date_planned <= " + dateEnd[2] + " and date_received <= 0 group by id_efinf) as f ";
      selectStr += "on a.id_efinf = f.id_efinf left join ";

      selectStr += "(select id_efinf, sum(prix) as solde3 from financedetails ";
      selectStr += "where date_planned >= " + dateStart[3] + " and date_planned <= " + dateEnd[3] + " and date_received <= 0 group by id_efinf) as g ";
      selectStr += "on a.id_efinf = g.id_efinf left join ";

      selectStr += "(select id_efinf, sum(prix) as solde4 from financedetails ";
      selectStr += "where date_planned >= " + dateStart[4]+ " and date_planned <= " + dateEnd[4] + " and date_received <= 0 group by id_efinf) as h ";
      selectStr += "on a.id_efinf = h.id_efinf left join ";

      selectStr += "(select id_efinf, sum(prix) as solde5 from financedetails ";
      selectStr += "where date_planned >= " + dateStart[5] + " and date_planned <= " + dateEnd[5] + " and date_received <= 0 group by id_efinf) as i ";
      selectStr += "on a.id_efinf = i.id_efinf left join ";
      selectStr += "(select id_devisinf, numpat, numps, numdevis from devisinfo ) as j ";
      selectStr += "on a.id_devisinf = j.id_devisinf inner join ";
      selectStr += "(select numpat, fullname from patient) as k ";
      selectStr += "on j.numpat = k.numpat ";
      selectStr += "where (a.status = 1 or a.status = 2)" + strTemp;
      foreach (DataGridViewColumn dgColumn in dataGridView1.Columns)
      {
        if (dgColumn.DataPropertyName == "pastsolde")
          dgColumn.HeaderText = pastColName;
        else if (dgColumn.DataPropertyName == "solde0")
          dgColumn.HeaderText = bColName[0];
        else if (dgColumn.DataPropertyName == "solde1")
          dgColumn.HeaderText = bColName[1];
        else if (dgColumn.DataPropertyName == "solde2")
          dgColumn.HeaderText = bColName[2];
        else if (dgColumn.DataPropertyName == "solde3")
          dgColumn.HeaderText = bColName[3];
        else if (dgColumn.DataPropertyName == "solde4")
          dgColumn.HeaderText = bColName[4];
        else if (dgColumn.DataPropertyName == "solde5")
          dgColumn.HeaderText = bColName[5];
      }

      return selectStr;
    }
    /// <summary>
    /// Builds the list, details and synthesis queries. Variants 1 to 4 open with a select of the
    /// total row joined by union all to the grouped data; variant 5 opens with its first header row
    /// and status select. Each criterion with a value adds a condition joined by and, the select
    /// list comes from columnInfo, and joins, grouping and order follow type and variant. chkEFYes
    /// and chkEFNo return the EF radios to the caller.
    /// </summary>
    private string GetConditionQueryForList(ref bool chkEFYes, ref bool chkEFNo)
    {
      string selectStr = "select 0 ";
      string tmpStr = "";
      if (_searchType == 1)
      {
        if (_syntheseType == 1)
          selectStr = "select  0 as indexnb, 'Total' as given_name, null as nb_devis, null as nbdevis_percent, null as total, null as moyen_total, null as paidamount, null as solde union all (select ";
        else if (_syntheseType == 2)
          selectStr = "select 0 as indexnb, 'Total' as given_name, null as nb_devis, null as nbdevis_percent, null as total, null as moyen_total, null as paidamount, null as solde union all (select ";
        else if (_syntheseType == 3)
          selectStr = "select  0 as indexnb, 'Total' as given_name, null as nb_devis, null as nbdevis_percent, null as total, null as moyen_total, null as paidamount, null as solde union all (select ";
        else if (_syntheseType == 4)
          selectStr = "select  0 as type_nb, 'Total' as predominance, 0 as status_nb, null as status_name, null as nb_devis, null as nbdevis_percent, null as total, null as moyen_total, null as paidamount, null as solde union all (select ";
        else if (_syntheseType == 5)
        {
          selectStr = "select 0 as sort_order, 'Statut du devis' as given_name, null as nb_devis, null as nbdevis_percent, null as total, null as moyen_total, null as paidamount, null as solde union all ";
          selectStr += "(select 1 as sort_order, (case when length(devisstatus_name) > 0 then devisstatus_name else 'Non renseigné' end) as given_name,";
          selectStr += " count(a.id_devisinf) as nb_devis, 0.0 as nbdevis_percent, sum(totaldevis) as total, 0.0 as moyen_total, sum(b.paid_amount) as paidamount, sum(totaldevis) - sum(b.paid_amount) as solde ";
          selectStr += "from devisinfo as a inner join devisstatus on a.status = devisstatus.devisstatus_nb left join financeinfo as b on a.id_devisinf = b.id_devisinf ";
        }
      }
      // Prefix of the status filter: the quotes are b in synthese 3, a in the other syntheses,
      // devisinfo for list and detail.
      string statusStr = _searchType == 1 && _syntheseType != 3 ? "a.status = " : _searchType == 1 ? "b.status = "  : "devisinfo.status = ";
      foreach (GidControl devControl in _reportObject.searchcriteria.gidcontrols)
      {
        switch (devControl.name)
        {
          case "textNumPS":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "numps=" + ToSqlNumber(devControl.searchvalue) + " and ";
            break;
          case "dateCreateStart":
            // Dates are yyyyMMdd numbers compared with integer columns.
            if(devControl.searchvalue.Length > 0)
              tmpStr += "datedevis >= " + devControl.searchvalue + " and ";
            break;
          case "dateCreateEnd":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "datedevis <= " + devControl.searchvalue + " and ";
            break;
          case "dateModifStart":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "date_devismodif >=" + devControl.searchvalue + " and ";
            break;
          case "dateModifEnd":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "date_devismodif <=" + devControl.searchvalue + " and ";
            break;
          case "dateStatusStart":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "date_devisstatus >= " + devControl.searchvalue + " and ";
            break;
          case "dateStatusEnd":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "date_devisstatus <= " + devControl.searchvalue + " and ";
            break;
          case "dateRappelStart":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "daterappel >= " + devControl.searchvalue + " and ";
            break;
          case "dateRappelEnd":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "daterappel <= " + devControl.searchvalue + " and ";
            break;
          case "textTitle":
            if (devControl.searchvalue.Length > 0)
            {
              // Every word must appear, in any case: "pont fixe" gives titre ilike all
              // (array['%pont%','%fixe%']). Quotes are doubled, so l'arc becomes l''arc.
              string[] strArray = devControl.searchvalue.Split(' ');
              tmpStr += "titre ilike all (array[";
              foreach (string str in strArray)
              {
                string tmpString = str.Replace("'", "''");
                tmpStr += "'%" + tmpString + "%',";
              }
              if (tmpStr.EndsWith(","))
                tmpStr = tmpStr.Substring(0, tmpStr.Length - 1);
              tmpStr += "]) and ";
            }
            break;
          case "listDevisStatus":
            if (devControl.searchvalue.Length > 0)
            {
              tmpStr += "(";
              string[] strArray = devControl.searchvalue.Split(',');
              foreach (string str in strArray)
              {
                int nValue = Convert.ToInt32(str);
                // Indices "0,2" give (status = v0 or status = v2) with the values of those two
                // statuses and the prefix chosen above.
                tmpStr += statusStr + _devisInfoObject.devisStatus[nValue].value.ToString() + " or ";
              }
              // Cuts the last " or ", four characters.
              if (tmpStr.EndsWith(" or "))
                tmpStr = tmpStr.Substring(0, tmpStr.Length - 4);
              tmpStr += ") and ";
            }
            break;
          case "comboDevisType":
            if (devControl.searchvalue.Length > 0)
            {
              int nValue = Convert.ToInt32(devControl.searchvalue);
              tmpStr += "typedevis = " + _devisInfoObject.devisType[nValue].value.ToString() + " and ";
            }
            break;
          case "textMinDevisPrice":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "totaldevis >= " + ToSqlNumber(devControl.searchvalue) + " and ";
            break;
          case "textMaxDevisPrice":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "totaldevis <= " + ToSqlNumber(devControl.searchvalue) + " and ";
            break;
          case "textMinPrixActe":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "prix >= " + ToSqlNumber(devControl.searchvalue) + " and ";
            break;
          case "textMaxPrixActe":
            if (devControl.searchvalue.Length > 0)
              tmpStr += "prix <= " + ToSqlNumber(devControl.searchvalue) + " and ";
            break;
          case "textLibActe":
            if (devControl.searchvalue.Length > 0)
            {
              string[] strArray = devControl.searchvalue.Split(' ');
              tmpStr += "libelle ilike all (array[";
              foreach (string str in strArray)
              {
                string tmpString = str.Replace("'", "''");
                tmpStr += "'%" + tmpString + "%',";
              }
              if (tmpStr.EndsWith(","))
                tmpStr = tmpStr.Substring(0, tmpStr.Length - 1);
              tmpStr += "]) and ";
            }
            break;
          case "textCodeActe":
            if (devControl.searchvalue.Length > 0)
            {
              string[] strArray = devControl.searchvalue.Split(' ');
              // Words become a case-insensitive regular expression of alternatives: "A1 B2" gives
              // code_ss ~* 'A1|B2'.
              tmpStr += "code_ss ~* '";
              foreach (string str in strArray)
              {
                string tmpString = str.Replace("'", "''");
                tmpStr += tmpString + "|";
              }
              if (tmpStr.EndsWith("|"))
                tmpStr = tmpStr.Substring(0, tmpStr.Length - 1);
              tmpStr += "' and ";
            }
            break;
          case "textObservation":
            if (devControl.searchvalue.Length > 0)
            {
              string[] strArray = devControl.searchvalue.Split(' ');
              // Full-text match in which every word must appear: two words give 'w1 & w2'.
              tmpStr += "observ_text @@ to_tsquery('gid_dict','";
              foreach (string str in strArray)
              {
                string tmpString = str.Replace("'", "''");
                tmpStr += tmpString + " & ";
              }
              if (tmpStr.EndsWith(" & "))
                tmpStr = tmpStr.Substring(0, tmpStr.Length - 3);
              tmpStr += "') and ";
            }
            break;
          case "checkEFYes":
            if (devControl.searchvalue.Length > 0)
            {
              int nValue = Convert.ToInt32(devControl.searchvalue);
              // A ticked yes radio keeps quotes with an agreement, a ticked no radio those
              // without.
              chkEFYes = nValue == 1;
            }
            if(chkEFYes)
              tmpStr += "id_efinf is not null and ";
            break;
          case "checkEFNo":
            if (devControl.searchvalue.Length > 0)
            {
              int nValue = Convert.ToInt32(devControl.searchvalue);
              chkEFNo = nValue == 1;
            }
            if (chkEFNo)
              tmpStr += "id_efinf is null and ";
            break;
          case "comboStatusEF":
            // chkEFNo is set only when checkEFNo comes earlier in the model's criteria, so that
            // order decides whether the EF filters are skipped.
            if (devControl.searchvalue.Length > 0 && !chkEFNo)
            {
              int nValue = Convert.ToInt32(devControl.searchvalue);
              // The EF status column is on financeinfo for list and details, on a in variant 3 and
              // on b in the other syntheses.
              tmpStr += (_searchType != 1 ? "financeinfo" : _syntheseType == 3 ? "a" : "b") + ".status = " + _devisInfoObject.efStatus[nValue+1].value.ToString() + " and ";
            }
            break;
          case "textMinEFPrice":
            if (devControl.searchvalue.Length > 0 && !chkEFNo)
              tmpStr += "(planned_amount-paid_amount) >= " + ToSqlNumber(devControl.searchvalue) + " and ";
            break;
          case "textMaxEFPrice":
            if (!chkEFNo && devControl.searchvalue.Length > 0)
              tmpStr += "(planned_amount-paid_amount) <= " + ToSqlNumber(devControl.searchvalue) + " and ";
            break;
        }
      }
      // Drops the last " and ", five characters.
      if (tmpStr.EndsWith(" and "))
        tmpStr = tmpStr.Substring(0, tmpStr.Length - 5);

      if (_searchType != 1 || (_searchType == 1 && _syntheseType != 5))
      {
        // Each column adds its field, or field as alias, matching the grid's DataPropertyName.
        // dent is trimmed, and date fields, stored as yyyymmdd numbers, are padded to eight digits
        // and turned into dates, with rappel dates of 0 or less replaced by a fixed date first.
        foreach (ColumnInfo cInfo in _reportObject.columnInfo)
        {
          if(cInfo.fieldname == "dent")
            selectStr += "trim(from " + cInfo.fieldname + ") as dent,";
          else if (!cInfo.isdate)
          {
            if (cInfo.alias.Length > 0)
              selectStr += cInfo.fieldname + " as " + cInfo.alias + ",";
            else
              selectStr += cInfo.fieldname + ",";
          }
          else
          {
            if(cInfo.fieldname == "daterappel")
              selectStr += "to_date(to_char( (case when daterappel <= 0 then 19700101 else daterappel end), '00000000'), 'yyyymmdd') as " + cInfo.alias + ",";
            else
              selectStr += "to_date(to_char(" + cInfo.fieldname + ", '00000000'), 'yyyymmdd') as " + cInfo.alias + ",";
          }
        }
        if (selectStr.EndsWith(","))
          selectStr = selectStr.Substring(0, selectStr.Length - 1);
      }
      if (_searchType == 2)
      {
        // Yes without no uses inner joins, keeping only quotes with an agreement; otherwise left
        // joins keep the quotes without one.
        if (!chkEFNo & chkEFYes)
          selectStr += " from devisinfo inner join devisstatus on devisinfo.status=devisstatus_nb inner join typedevis on devisinfo.typedevis=typedevis_nb inner join patient on patient.numpat=devisinfo.numpat inner join financeinfo on devisinfo.id_devisinf=financeinfo.id_devisinf inner join efstatus on efstatus_nb=financeinfo.status inner join tierspayant on tp_nb=financeinfo.tierspayant";
        else
          selectStr += " from devisinfo inner join devisstatus on devisinfo.status=devisstatus_nb inner join typedevis on devisinfo.typedevis=typedevis_nb inner join patient on patient.numpat=devisinfo.numpat left join financeinfo on devisinfo.id_devisinf=financeinfo.id_devisinf left join efstatus on efstatus_nb=financeinfo.status left join tierspayant on tp_nb=financeinfo.tierspayant";
      }
      else if (_searchType == 3)
        selectStr += " from devisinfo inner join devisstatus on devisinfo.status=devisstatus_nb inner join typedevis on devisinfo.typedevis=typedevis_nb inner join patient on patient.numpat=devisinfo.numpat inner join devisdetails on devisinfo.id_devisinf=devisdetails.id_devisinf";
      else if (_searchType == 1)
      {
        if (_syntheseType == 1)
          selectStr += " from devisinfo as a inner join devisstatus on a.status = devisstatus.devisstatus_nb left join financeinfo as b on a.id_devisinf = b.id_devisinf";
        else if (_syntheseType == 2)
          selectStr += " from devisinfo as a inner join typedevis on a.typedevis = typedevis.typedevis_nb left join financeinfo as b on  a.id_devisinf=b.id_devisinf";
        else if (_syntheseType == 3)
          selectStr += "  from financeinfo as a inner join efstatus on a.status = efstatus_nb inner join devisinfo as b on  a.id_devisinf=b.id_devisinf";
        else if (_syntheseType == 4)
          selectStr += " from devisinfo as a inner join devisstatus on a.status = devisstatus.devisstatus_nb inner join typedevis on a.typedevis = typedevis.typedevis_nb left join financeinfo as b on  a.id_devisinf=b.id_devisinf ";
      }
      // For variant 5 this condition applies to its status branch; the type and EF branches below
      // repeat it.
      if (tmpStr.Length > 0)
        selectStr += " where " + tmpStr;
      if (_searchType == 2)
        selectStr += " order by datedevis desc";
      else if (_searchType == 3)
        selectStr += " order by datedevis desc, fullname asc, numdevis desc";
      else if (_searchType == 1)
      {
        // The closing parenthesis ends the select opened after union all.
        if (_syntheseType == 1)
          selectStr += " group by devisstatus_nb,devisstatus_name order by devisstatus_nb);";
        else if (_syntheseType == 2)
          selectStr += " group by typedevis_nb,typedevis_name order by typedevis_nb);";
        else if (_syntheseType == 3)
          selectStr += " group by efstatus_nb,efstatus_name order by efstatus_nb);";
        else if (_syntheseType == 4)
          selectStr += " group by devisstatus_nb,devisstatus_name,typedevis_nb,typedevis_name order by typedevis_nb,devisstatus_nb);";
        else if (_syntheseType == 5)
        {
          selectStr += " group by devisstatus_nb,devisstatus_name order by devisstatus_nb) ";
          selectStr += "union all (select 2 as sort_order, 'Prédominance du devis' as given_name, null as nb_devis, null as nbdevis_percent, null as total, null as moyen_total, null as paidamount, null as solde) ";
          selectStr += "union all (select 3 as sort_order, (case when length(typedevis_name) > 0 then typedevis_name else 'Non renseigné' end) as given_name, count(a.id_devisinf) as nb_devis, 0.0 as nbdevis_percent, sum(totaldevis) as total, 0.0 as moyen_total,sum(b.paid_amount) as paidamount, sum(totaldevis)-sum(b.paid_amount) as solde ";
          selectStr += "from devisinfo as a inner join typedevis on a.typedevis = typedevis.typedevis_nb left join financeinfo as b on  a.id_devisinf=b.id_devisinf ";
          if (tmpStr.Length > 0)
            selectStr += " where " + tmpStr;
          selectStr += " group by typedevis_nb,typedevis_name order by typedevis_nb)  ";
          selectStr += "union all (select 4 as sort_order, 'Statut d''entente financière' as given_name, null as nb_devis, null as nbdevis_percent, null as total, null as moyen_total, null as paidamount, null as solde) ";
          selectStr += "union all (select 5 as sort_order,  (case when length(efstatus_name) > 0 then efstatus_name else 'Non renseigné' end) as efstatus, count(b.id_efinf) as nb_devis, 0.0 as nbdevis_percent, sum(totaldevis) as total, 0.0 as moyen_total,sum(paid_amount) as paidamount, sum(total_devis)-sum(paid_amount) as solde ";
          selectStr += "from financeinfo as b inner join efstatus on b.status = efstatus_nb inner join devisinfo as a on  a.id_devisinf=b.id_devisinf ";
          if (tmpStr.Length > 0)
            selectStr += " where " + tmpStr;
          selectStr += " group by efstatus_nb,efstatus_name order by efstatus_nb)  order by sort_order asc";
        }
      }
      return selectStr;
    }
    /// <summary>
    /// Date of the named picker as yyyyMMdd when checked, else ""; the picker is looked up in
    /// mainTableLayoutPanel.
    /// </summary>
    private string GetDate(string whichControl)
    {
      string foundDate = "";
      DateTimePicker dPicker = mainTableLayoutPanel.Controls[whichControl] as DateTimePicker;
      if (dPicker.Checked)
        foundDate = dPicker.Value.ToString("yyyyMMdd");
      return foundDate;
    }
    /// <summary>
    /// Series boxes are enabled only in the amount view, tag 0; boxes not yet built are skipped.
    /// </summary>
    private void EnableOrDisableCheckBoxes(int tag)
    {
      string checkBoxName;
      for (int nValue = 0; nValue < 3; nValue++)
      {
        checkBoxName = string.Format("chkSeries{0}", nValue);
        CheckBox checkBox = chkLayoutPanel.Controls[checkBoxName] as CheckBox;
        if (checkBox != null)
          checkBox.Enabled = tag == 0 ? true : false;
      }
    }
    // Checkbox EF No Click
    private void checkEFNo_CheckedChanged(object sender, EventArgs e)
    {
      // Hides the EF status and balance criteria while the no radio is ticked and unticks the yes
      // radio, since both cannot apply.
      GidControls.GCRadioButton radioBtn = sender as GidControls.GCRadioButton;
      // A check box of the model holds its criterion only.
      if (radioBtn == null) return;
      searchTableLayoutPanel.Controls["labelStatusEF"].Visible = !radioBtn.Checked;
      searchTableLayoutPanel.Controls["labelSoldeEFMin"].Visible = !radioBtn.Checked;
      searchTableLayoutPanel.Controls["labelSoldeEFMax"].Visible = !radioBtn.Checked;
      searchTableLayoutPanel.Controls["comboStatusEF"].Visible = !radioBtn.Checked;
      searchTableLayoutPanel.Controls["textMinEFPrice"].Visible = !radioBtn.Checked;
      searchTableLayoutPanel.Controls["textMaxEFPrice"].Visible = !radioBtn.Checked;
      if (radioBtn.Checked)
      {
        GidControls.GCRadioButton radioEFYes = searchTableLayoutPanel.Controls["checkEFYes"] as GidControls.GCRadioButton;
        radioEFYes.Checked = false;
      }
    }
    // Checkbox EF Yes Click
    private void checkEFYes_CheckedChanged(object sender, EventArgs e)
    {
      // Ticking yes unticks no, whose own handler then shows the EF criteria again.
      GidControls.GCRadioButton radioBtn = sender as GidControls.GCRadioButton;
      if (radioBtn == null) return;
      if (radioBtn.Checked)
      {
        GidControls.GCRadioButton radioEFNo = searchTableLayoutPanel.Controls["checkEFNo"] as GidControls.GCRadioButton;
        radioEFNo.Checked = false;
      }
    }
    /// <summary>
    /// A series box shows or hides its chart series and stores the tick in chkseries, saved with
    /// the model; a tag past the series count is ignored.
    /// </summary>
    private void checkSeries_CheckChanged(object sender, EventArgs e)
    {
      CheckBox chkBox = sender as CheckBox;
      int nTag = Convert.ToInt32(chkBox.Tag);
      if (graphChart.Series.Count > 0 && nTag < graphChart.Series.Count)
      {
        _lstDevisST[nTag].series.Visibility = chkBox.Checked ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        _reportObject.TableInfo.chkseries[nTag] = chkBox.Checked ? 1 : 0;
      }
    }
    /// <summary>
    /// Both radios fire when one is chosen; only the newly checked one acts. Its tag becomes
    /// typegraph. Variant 4 reloads in place, while variants 1 to 3 rebuild the series, the count
    /// view having one series instead of three, then reload.
    /// </summary>
    private void btnChartType_CheckChanged(object sender, EventArgs e)
    {
      RadioButton radioBtn = (RadioButton)sender;
      if (radioBtn.Checked)
      {
        int nTag = Convert.ToInt32(radioBtn.Tag);
        _reportObject.TableInfo.typegraph = nTag;
        if (_syntheseType == 4)
          LoadTypeStatusDevisGraph(nTag);
        else
        {
          EnableOrDisableCheckBoxes(nTag);
          InitDevisStatusGraph();
          LoadDevisStatusGraph(nTag);
        }
      }
    }
  }
}
