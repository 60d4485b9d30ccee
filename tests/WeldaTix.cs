using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WeldaTix;
using Ribbon = TXTextControl.Windows.Forms.Ribbon;

// Steps shared by the WeldaTix tests: the editor started through its Main, its text control and
// ribbon, and documents written in the text control's format.
public static class Editor
{
  public static readonly string Gidrech = Host.C + "gprofile/Gidrech.ini";

  // Runs Program.Main; once the main window shows, the test acts on it and closes it. A failure
  // of the test ends the program and is raised once Main has returned.
  public static void Run(string[] args, Action<MainFrm> act)
  {
    Exception failure = null;
    var timer = new Timer { Interval = 100 };
    timer.Tick += (s, e) =>
    {
      // The form is visible while it loads; a box it opens then is modal.
      MainFrm form = Application.OpenForms.OfType<MainFrm>().FirstOrDefault(f => f.Visible);
      if (form == null || Application.OpenForms.Cast<Form>().Any(f => f.Modal)) return;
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

  public static WeldaTix.FileHandling.FileHandler Handler(MainFrm form) => Ui.Get<WeldaTix.FileHandling.FileHandler>(form, "m_fileHandler");

  public static void Click(MainFrm form, string button) => Ui.Click(Ui.Get<Control>(form, button));

  // A button of one of the form's split buttons, found by its name.
  public static void Click(MainFrm form, string split, string item) =>
    Ui.Click(Ui.Get<Ribbon.RibbonSplitButton>(form, split).DropDownItems.Single(b => b.Name == item));

  public static void Key(MainFrm form, Keys keys) => Ui.Call(Text(form), "OnKeyDown", new KeyEventArgs(keys));

  // Patient mode: the patient number the host gives the editor.
  public static void Patient(int number) => new IniFile().IniWriteValue("RECHERCHE", "NUMPAT", number.ToString(), Gidrech);

  // Answers Mono's file dialog: the name typed in its file name box (null keeps the one offered),
  // then Save or Open. A full path is typed as its folder, then its name.
  public static void Choose(Form dialog, string name)
  {
    var box = dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown);
    Button button = dialog.Controls.OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open");
    if (name != null && Path.IsPathRooted(name))
    {
      box.Text = Path.GetDirectoryName(name);
      Settle(dialog);
      button.PerformClick();
      name = Path.GetFileName(name);
    }
    if (name != null) box.Text = name;
    Settle(dialog);
    button.PerformClick();
  }

  // Mono's file dialog makes the thumbnails of a folder's images in a thread that waits for the
  // window while it holds the lock the window takes to stop it, on leaving the folder or closing:
  // it is stopped first from another thread, the window answering meanwhile.
  static void Settle(Form dialog)
  {
    Control view = dialog.Controls.Cast<Control>().Single(c => c.GetType().Name == "MWFFileView");
    object maker = view.GetType().GetField("thumbCreator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
    if (maker == null) return;
    var stop = System.Threading.Tasks.Task.Run(() => maker.GetType().GetMethod("Stop").Invoke(maker, null));
    while (!stop.IsCompleted) Application.DoEvents();
  }

  // The file type and the folder a file dialog offers.
  public static string Offered(Form dialog) => string.Join(" ", dialog.Controls.OfType<ComboBox>().Where(c => c.DropDownStyle == ComboBoxStyle.DropDownList).Select(c => c.Text));

  public static string Document(string path, string xml)
  {
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    File.WriteAllText(path, xml);
    return path;
  }

  // A letter template with one merge field «Nom», in the template folder.
  public static string Letter() =>
    Document(Host.C + "modeles/lettre.tx", "<Document><Text>Bonjour «Nom»</Text><TextField Start=\"9\" Length=\"5\" Name=\"Nom\" /></Document>");

  // The text of a document part whose «Name» marks are text fields of that name.
  public static string Fields(string text) =>
    $"<Text>{SecurityElement.Escape(text)}</Text>" + string.Concat(Regex.Matches(text, "«(\\w+)»").Cast<Match>()
      .Select(m => $"<TextField Start=\"{m.Index + 1}\" Length=\"{m.Length}\" Name=\"{m.Groups[1].Value}\" />"));

  // An image placeholder of the given size, with no file yet.
  public static string Placeholder(string name, int id, int width = 400, int height = 200) =>
    $"<Image Name=\"{name}\" ID=\"{id}\" FileName=\"\" HorizontalScaling=\"100\" VerticalScaling=\"100\" X=\"0\" Y=\"0\" Width=\"{width}\" Height=\"{height}\" />";

  public static string Picture(string path, int width, int height)
  {
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    using var bitmap = new Bitmap(width, height);
    bitmap.Save(path, path.EndsWith(".bmp") ? ImageFormat.Bmp : path.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Jpeg);
    return path;
  }

  // The editor's user settings, kept for the next start.
  public static readonly System.Configuration.ApplicationSettingsBase Settings = (System.Configuration.ApplicationSettingsBase)
    typeof(MainFrm).Assembly.GetType("WeldaTix.Properties.Settings").GetProperty("Default").GetValue(null);

  public static TXTextControl.TextField Field(MainFrm form, string name) =>
    Text(form).TextFields.Cast<TXTextControl.TextField>().Single(f => f.Name == name);
}
