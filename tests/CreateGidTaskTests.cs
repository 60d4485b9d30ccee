using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

public class CreateGidTaskTests
{
  static readonly string Datas = Host.C + "wingid/datas/";
  static readonly string Tasks = Host.C + "windows/system32/Tasks/";
  static readonly XNamespace Tk = "http://schemas.microsoft.com/windows/2004/02/mit/task";

  static string Node(XDocument doc, string name) => doc.Descendants(Tk + name).Single().Value;

  // The task file is re-dated, points at its program under the prefix and is the one registered.
  static void AssertTask(string name, string file, string time, string command)
  {
    var doc = XDocument.Load(Datas + file);
    Assert.True(Math.Abs((DateTimeOffset.Now - DateTimeOffset.Parse(Node(doc, "Date"))).TotalMinutes) < 5);
    Assert.Equal($"{DateTime.Now.AddDays(1):yyyy-MM-dd}T{time}", Node(doc, "StartBoundary"));
    Assert.Equal(command, Node(doc, "Command"));
    Assert.Equal(File.ReadAllText(Datas + file), File.ReadAllText(Tasks + name));
  }

  [Fact]
  public void WithoutArgument_BothTasksAreRedatedAndRegisteredUnderTheInstallRoot()
  {
    Host.Reset();
    Host.Run("mono", Host.Programs + "CreateGidTask.exe", out _);
    AssertTask("GidUpdate_Task", "Gidupdate_Task.xml", "05:00:00", @"/c/wingid\Net6.0\Programs\GidProgramUpdater.exe");
    AssertTask("Export_CliniqueDB", "Export_CliniqueDB.xml", "02:00:00", @"/c/wingid\ExportCliniqueDB.exe");
  }

  [Fact]
  public void WithPrefixArgument_TheTasksReRegisterUnderThatPrefix()
  {
    Host.Reset();
    Host.Run("mono", Host.Programs + @"CreateGidTask.exe ""c:\\""", out _);
    Host.Run("mono", Host.Programs + @"CreateGidTask.exe ""c:\\""", out _);
    AssertTask("GidUpdate_Task", "Gidupdate_Task.xml", "05:00:00", @"c:\wingid\Net6.0\Programs\GidProgramUpdater.exe");
    AssertTask("Export_CliniqueDB", "Export_CliniqueDB.xml", "02:00:00", @"c:\wingid\ExportCliniqueDB.exe");
  }

  [Fact]
  public void MissingTaskFile_ItsMessageIsPrintedAndThatTaskIsNotRegistered()
  {
    Host.Reset();
    File.Delete(Datas + "Gidupdate_Task.xml");
    string output = Host.Run("mono", Host.Programs + "CreateGidTask.exe", out _);
    Assert.Contains("Could not find file \"/c/wingid/datas/Gidupdate_Task.xml\"", output);
    Assert.False(File.Exists(Tasks + "GidUpdate_Task"));
    AssertTask("Export_CliniqueDB", "Export_CliniqueDB.xml", "02:00:00", @"/c/wingid\ExportCliniqueDB.exe");
  }
}
