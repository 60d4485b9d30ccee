// Stand-in for LiveCharts 0.9 (LiveCharts, LiveCharts.Wpf, LiveCharts.WinForms), which is not
// served, and for the three WPF values the reporting forms name (WPF does not run on Mono).
// A renderer is not rebuilt: the chart keeps what the code sets (series, values, titles, axis
// labels, visibility) and draws the visible series as plain bars.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace System.Windows
{
  public enum Visibility { Visible, Hidden, Collapsed }
}

namespace System.Windows.Controls
{
  public enum Orientation { Horizontal, Vertical }
}

namespace System.Windows.Media
{
  public class Brush { }

  public static class Brushes
  {
    public static readonly Brush Black = new Brush();
  }
}

namespace LiveCharts
{
  public enum LegendLocation { None, Top, Bottom, Left, Right }

  public class ChartPoint
  {
    public double Y { get; set; }
  }

  public interface IChartValues : System.Collections.IList { }

  public class ChartValues<T> : ObservableCollection<T>, IChartValues { }

  public interface ISeriesView
  {
    string Title { get; set; }
    IChartValues Values { get; set; }
    System.Windows.Visibility Visibility { get; set; }
  }

  public class SeriesCollection : List<ISeriesView> { }
}

namespace LiveCharts.Wpf
{
  public class ColumnSeries : ISeriesView
  {
    public string Title { get; set; }
    public IChartValues Values { get; set; }
    public System.Windows.Visibility Visibility { get; set; }
    public Func<ChartPoint, string> LabelPoint { get; set; }
  }

  public class Separator
  {
    public double StrokeThickness { get; set; }
    public double Step { get; set; }
  }

  public class Axis
  {
    public IList<string> Labels { get; set; }
    public string Title { get; set; }
    public bool DisableAnimations { get; set; }
    public double LabelsRotation { get; set; }
    public double FontSize { get; set; }
    public System.Windows.Media.Brush Foreground { get; set; }
    public Separator Separator { get; set; }
    public double MinValue { get; set; }
    public Func<double, string> LabelFormatter { get; set; }
  }

  public class AxesCollection : List<Axis> { }

  public class DefaultLegend
  {
    public double BulletSize { get; set; }
    public System.Windows.Media.Brush Foreground { get; set; }
    public System.Windows.Controls.Orientation Orientation { get; set; }
    public double FontSize { get; set; }
  }
}

namespace LiveCharts.WinForms
{
  using LiveCharts.Wpf;

  public class CartesianChart : Control
  {
    private static readonly Color[] Colors = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple, Color.Gray, Color.Teal, Color.Sienna };

    public SeriesCollection Series { get; set; } = new SeriesCollection();
    public AxesCollection AxisX { get; set; } = new AxesCollection();
    public AxesCollection AxisY { get; set; } = new AxesCollection();
    public DefaultLegend DefaultLegend { get; set; }
    public LegendLocation LegendLocation { get; set; }

    public CartesianChart()
    {
      DoubleBuffered = true;
      ResizeRedraw = true;
    }

    // Bars side by side per x position, the x labels under them, the titles of the visible series
    // on the right.
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      List<ISeriesView> shown = Series.Where(s => s.Values != null && s.Visibility == System.Windows.Visibility.Visible).ToList();
      int count = shown.Count == 0 ? 0 : shown.Max(s => s.Values.Count);
      if (count == 0) return;
      double max = Math.Max(1, shown.SelectMany(s => s.Values.Cast<object>()).Max(v => Convert.ToDouble(v)));
      Rectangle plot = new Rectangle(10, 10, Math.Max(1, Width - 180), Math.Max(1, Height - 40));
      float slot = plot.Width / (float)count, bar = slot / (shown.Count + 1);
      IList<string> labels = AxisX.Count > 0 ? AxisX[0].Labels : null;
      for (int x = 0; x < count; ++x)
      {
        for (int s = 0; s < shown.Count; ++s)
        {
          double value = x < shown[s].Values.Count ? Convert.ToDouble(shown[s].Values[x]) : 0;
          float height = (float)(value / max * plot.Height);
          using (SolidBrush brush = new SolidBrush(Colors[Series.IndexOf(shown[s]) % Colors.Length]))
            e.Graphics.FillRectangle(brush, plot.Left + x * slot + (s + 0.5f) * bar, plot.Bottom - height, bar, height);
        }
        if (labels != null && x < labels.Count)
          e.Graphics.DrawString(labels[x], Font, Brushes.Black, plot.Left + x * slot, plot.Bottom + 5);
      }
      for (int s = 0; s < shown.Count; ++s)
      {
        using (SolidBrush brush = new SolidBrush(Colors[Series.IndexOf(shown[s]) % Colors.Length]))
          e.Graphics.FillRectangle(brush, plot.Right + 15, 15 + s * 20, 10, 10);
        e.Graphics.DrawString(shown[s].Title, Font, Brushes.Black, plot.Right + 30, 12 + s * 20);
      }
    }
  }
}
