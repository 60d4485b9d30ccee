using System.Collections.Generic;
using LiveCharts;
using LiveCharts.Wpf;

// The models of the two reporting programs, which read the same files: each compiles this file
// into its own namespace.
#if PTTT
namespace ReportingPTTT.Models
#else
namespace ReportingDevis.Models
#endif
{
  /// <summary>
  /// gid\userN\schemaConfig.json: where the practitioner's database is.
  /// </summary>
  public class ConnectionObject
  {
    public DatabaseConfigInfo databaseConfigInfo { get; set; }
  }
  public class DatabaseConfigInfo
  {
    public string hostadr { get; set; }
    public int portnb { get; set; }
    public string name { get; set; }
  }

  /// <summary>
  /// wingid\datas\TableInfo\devis_info.json: the status and type lists, each value with its name.
  /// </summary>
  public class DevisInfoObject
  {
    public List<Devisstatus> devisStatus { get; set; }
    public List<Devistype> devisType { get; set; }
    public List<Efstatus> efStatus { get; set; }
    public List<Devisstatus> planStatus { get; set; }
  }
  public class Devisstatus
  {
    public int value { get; set; }
    public string name { get; set; }
  }
  public class Devistype
  {
    public int value { get; set; }
    public string name { get; set; }
  }
  public class Efstatus
  {
    public int value { get; set; }
    public string name { get; set; }
  }

  /// <summary>
  /// A search model: the layout of the search panel, its criteria, the grid columns, the chart
  /// options and the export target.
  /// </summary>
  public class ReportObject
  {
    public TableInfo TableInfo { get; set; }
    public List<Labelinfo> LabelInfo { get; set; } = new List<Labelinfo>();
    public List<Textinfo> TextInfo { get; set; } = new List<Textinfo>();
    public List<Dateinfo> DateInfo { get; set; } = new List<Dateinfo>();
    public List<Listinfo> ListInfo { get; set; } = new List<Listinfo>();
    public List<Comboinfo> ComboInfo { get; set; } = new List<Comboinfo>();
    public List<Checkinfo> CheckInfo { get; set; }
    public List<Radioinfo> RadioInfo { get; set; }
    public List<Buttoninfo> ButtonInfo { get; set; } = new List<Buttoninfo>();
    public SearchCriteria searchcriteria { get; set; }
    public List<ColumnInfo> columnInfo { get; set; }
    public List<int> columnOrder { get; set; }
    public ExportInfo exportInfo { get; set; }
  }
  public class TableInfo
  {
    public int rows { get; set; }
    public int columns { get; set; }
    public List<int> rowstyle { get; set; }
    public List<int> columnstyle { get; set; }
    public List<int> draw_line_at { get; set; }
    public List<int> chkseries { get; set; }
    /// <summary>
    /// 0 amounts, 1 counts.
    /// </summary>
    public int typegraph { get; set; }
  }
  public class Labelinfo
  {
    public string name { get; set; }
    public string text { get; set; }
    public int anchor { get; set; }
    public bool autosize { get; set; }
    public string fontname { get; set; }
    public double fontsize { get; set; }
    public int fontstyle { get; set; }
    public int textalign { get; set; }
    public int width { get; set; }
    public int height { get; set; }
    public int column { get; set; }
    public int row { get; set; }
    public int columnspan { get; set; }
  }
  public class Textinfo
  {
    public string name { get; set; }
    public string text { get; set; }
    public int anchor { get; set; }
    public bool autosize { get; set; }
    public int textalign { get; set; }
    public int width { get; set; }
    public int height { get; set; }
    /// <summary>
    /// 1 digits only, 2 a decimal number.
    /// </summary>
    public int pressevent { get; set; }
    public int column { get; set; }
    public int row { get; set; }
    public int columnspan { get; set; }
  }
  public class Dateinfo
  {
    public string name { get; set; }
    public bool ischecked { get; set; }
    public int format { get; set; }
    public bool showcheck { get; set; }
    public int width { get; set; }
    public int height { get; set; }
    public int column { get; set; }
    public int row { get; set; }
    public int rowspan { get; set; }
  }
  public class Listinfo
  {
    public string name { get; set; }
    public int anchor { get; set; }
    public int itemheight { get; set; }
    public bool multicolumn { get; set; }
    public int selectionmode { get; set; }
    public int width { get; set; }
    public int height { get; set; }
    public int column { get; set; }
    public int row { get; set; }
    public int columnspan { get; set; }
  }
  public class Comboinfo
  {
    public string name { get; set; }
    public int anchor { get; set; }
    public bool enableformat { get; set; }
    public int dropdownstyle { get; set; }
    public int dropdownheight { get; set; }
    public int width { get; set; }
    public int height { get; set; }
    public int column { get; set; }
    public int row { get; set; }
    public int columnspan { get; set; }
  }
  public class Checkinfo
  {
    public string name { get; set; }
    public string text { get; set; }
    public bool autosize { get; set; }
    public bool usevisual { get; set; }
    public int width { get; set; }
    public int height { get; set; }
    public int column { get; set; }
    public int row { get; set; }
    public int columnspan { get; set; }
  }
  public class Radioinfo : Checkinfo { }
  public class Buttoninfo
  {
    public string name { get; set; }
    public string text { get; set; }
    public bool animation { get; set; }
    public int anchor { get; set; }
    public bool autosize { get; set; }
    public int round { get; set; }
    public int width { get; set; }
    public int height { get; set; }
    public bool visualstyle { get; set; }
    public int theme { get; set; }
    public string parent { get; set; }
    public int column { get; set; }
    public int row { get; set; }
    public int columnspan { get; set; }
  }
  public class SearchCriteria
  {
    public List<GidControl> gidcontrols { get; set; }
  }
  /// <summary>
  /// A criterion: the control it is read from and its value as GetSearchValues encodes it.
  /// </summary>
  public class GidControl
  {
    public string name { get; set; }
    public string title { get; set; }
    /// <summary>
    /// 1 text, 2 date, 3 combo, 4 check, 5 radio, 6 list.
    /// </summary>
    public int controltype { get; set; }
    public string searchvalue { get; set; }
  }
  /// <summary>
  /// A grid column and the field the query selects for it.
  /// </summary>
  public class ColumnInfo
  {
    public string fieldname { get; set; } = "";
    public string alias { get; set; } = "";
    public string displayname { get; set; }
    public string tooltip { get; set; }
    public bool isvisible { get; set; }
    public bool allowinmenu { get; set; }
    public int width { get; set; }
    /// <summary>
    /// 1 text, 2 integer, 3 amount, 4 date, 5 ratio.
    /// </summary>
    public int sorttype { get; set; }
    public int align { get; set; }
    public bool isdate { get; set; }
    public int displayindex { get; set; }
  }
  public class ExportInfo
  {
    public string foldername { get; set; }
    public string filename { get; set; }
  }

  /// <summary>
  /// One chart series with its amount and count values per x position.
  /// </summary>
  public class DevisST
  {
    public string title { get; set; }
    public ChartValues<int> amount { get; set; }
    public ChartValues<int> nbdevis { get; set; }
    public ColumnSeries series { get; set; }
  }

  /// <summary>
  /// What the chart shows: the checked series, the x labels, the series names and the status and
  /// type values behind them.
  /// </summary>
  public class GraphItems
  {
    public List<int> lstChecked { get; set; }
    public List<string> xLabels { get; set; }
    public List<string> seriesNames { get; set; }
    public List<int> lstStatusNb { get; set; }
    public List<int> lstTypeNb { get; set; }
    public string searchTypeDevis { get; set; }
  }
}
