using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// Drives the programs' modal boxes while a test acts on a form: each message box that opens is
// read and answered, and each other modal form is handed once to the test's own handler.
public sealed class Dialogs : IDisposable
{
  public readonly List<string> Messages = new List<string>();
  public DialogResult Answer = DialogResult.OK;
  private readonly Action<Form> _drive;
  private readonly HashSet<Form> _driven = new HashSet<Form>();
  private readonly Timer _timer = new Timer { Interval = 50 };

  public Dialogs(Action<Form> drive = null)
  {
    _drive = drive;
    _timer.Tick += (s, e) =>
    {
      foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
      {
        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        if (text != null)
        {
          Messages.Add((string)text.GetValue(form));
          form.DialogResult = Answer;
        }
        else if (_drive != null && _driven.Add(form))
        {
          // Queued, so that the boxes the handler opens find this timer free.
          form.BeginInvoke(_drive, form);
        }
      }
    };
    _timer.Start();
  }

  public string Last => Messages.LastOrDefault();

  public void Dispose() => _timer.Dispose();
}

public static class Ui
{
  public static T Get<T>(object owner, string name) =>
    (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);

  public static void Set(object owner, string name, object value) =>
    owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(owner, value);

  public static object Call(object owner, string name, params object[] args) =>
    owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, args);

  public static void Click(Control control) => Call(control, "OnClick", EventArgs.Empty);
}
