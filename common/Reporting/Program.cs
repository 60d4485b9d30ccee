using System;
using System.Windows.Forms;

#if PTTT
namespace ReportingPTTT
#else
namespace ReportingDevis
#endif
{
  static class Program
  {
    /// <summary>
    /// Program.exe numUser currentUser. The form closes itself in its constructor on other
    /// arguments or missing data, and is then not run.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      MainForm form = new MainForm(args);
      if (!form.IsDisposed)
        Application.Run(form);
    }
  }
}
