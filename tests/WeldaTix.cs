using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WeldaTix;

// Steps shared by the WeldaTix tests: the editor started through its Main, its text control and
// ribbon, and documents written in the text control's format.
public static class Editor
{
  // Runs Program.Main; once the main window shows, the test acts on it and closes it. A failure
  // of the test ends the program and is raised once Main has returned.
  public static void Run(string[] args, Action<MainFrm> act)
  {
    Exception failure = null;
    var timer = new Timer { Interval = 100 };
    timer.Tick += (s, e) =>
    {
      MainFrm form = Application.OpenForms.OfType<MainFrm>().FirstOrDefault(f => f.Visible);
      if (form == null) return;
      timer.Dispose();
      try
      {
        act(form);
      }
      catch (Exception exc)
      {
        failure = exc;
        form.Dispose();
      }
    };
    timer.Start();
    typeof(MainFrm).Assembly.GetType("WeldaTix.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
    // The process would end here, and the splash screen with it.
    foreach (Form splash in Application.OpenForms.Cast<Form>().Where(f => !(f is MainFrm)).ToList())
      splash.Close();
    if (failure != null) throw new Exception(failure.Message, failure);
  }

  public static TXTextControl.TextControl Text(MainFrm form) => Ui.Get<TXTextControl.TextControl>(form, "m_textControl");

  public static string Document(string path, string xml)
  {
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    File.WriteAllText(path, xml);
    return path;
  }
}
