using System;
using System.Reflection;
using System.Xml;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics;

namespace CreateGidTask
{
  class Program
  {
    private static string _cmdLine = "";
    static void Main(string[] args)
    {

      Console.WriteLine("Going to get cmdline");

      if (args.Length == 0)
      {
        // Get local disk
        _cmdLine = GetCmdLine();
      }
      else
      {
        // A value passed in is used as the prefix unchanged, so it must end with a backslash for
        // the "wingid\..." paths to join correctly.
        _cmdLine = args[0];
      }

      if (_cmdLine.Length == 0)
      {
        return;
      }

      ModifyGidUpdateTaskDatas();
      ModifyExportClinicTaskDatas();
    }

    static string AssemblyDirectory()
    {
      var codeBase = Assembly.GetExecutingAssembly().Location;
      var uri = new UriBuilder(codeBase);
      var path = Uri.UnescapeDataString(uri.Path);
      return Path.GetDirectoryName(path) ?? "";
    }

    static string GetCmdLine()
    {
      string localDirectory = AssemblyDirectory();
      // A directory shorter than three characters cannot hold a drive root such as "c:\", so an
      // empty prefix is returned and Main stops.
      if (localDirectory.Length < 3)
      {
        return "";
      }
        else
      {
        localDirectory = localDirectory.ToLower();
        // Cut just past the backslash before "wingid", so "d:\apps\wingid\bin" gives "d:\apps\";
        // the task paths below append "wingid\..." to this prefix. Paths are lowercased first, so
        // "\WinGid" also matches.
        int pos = localDirectory.IndexOf("\\wingid");
        if (pos != -1)
        {
          localDirectory = localDirectory.Substring(0, pos + 1);
        }
          else
        {
          // With no "\wingid" in the path, fall back to the drive root, e.g. "c:\" from
          // "c:\tools".
          localDirectory = localDirectory.Substring(0, 3);
        }
        return localDirectory;
      }
    }

    static void ModifyExportClinicTaskDatas()
    {
      try
      {
        XmlDocument doc = new XmlDocument();
        string fileName = $"{_cmdLine}wingid\\datas\\Export_CliniqueDB.xml";
        doc.Load(fileName);

        XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
        ns.AddNamespace("Tk", "http://schemas.microsoft.com/windows/2004/02/mit/task");

        XmlNode registrationDateNode = doc.SelectSingleNode("/Tk:Task/Tk:RegistrationInfo/Tk:Date", ns);
        DateTime now = DateTime.Now;
        // The "zzz" offset records local time with its UTC offset, e.g.
        // "2024-03-10T14:05:09+01:00".
        string newValue = $"{now:yyyy-MM-ddTHH:mm:sszzz}";
        // SelectSingleNode returns null when a node is absent; the assignment then throws and the
        // catch skips saving and re-registering.
        registrationDateNode.InnerText = newValue;
        DateTime target = now.AddDays(1);
        XmlNode dateNode = doc.SelectSingleNode("/Tk:Task/Tk:Triggers/Tk:CalendarTrigger/Tk:StartBoundary", ns);
        // Only the date comes from tomorrow; the time is the literal 02:00:00 with no offset, so
        // the trigger starts at 2 a.m. local time the next day.
        string strNewDate = $"{target:yyyy-MM-ddT02:00:00}";
        dateNode.InnerText = strNewDate;

        XmlNode cmdLineNode = doc.SelectSingleNode("/Tk:Task/Tk:Actions/Tk:Exec/Tk:Command", ns);
        string newCommand = $"{_cmdLine}wingid\\ExportCliniqueDB.exe";
        cmdLineNode.InnerText = newCommand;
        // The file must be saved before the task is re-created, because schtasks reads the
        // definition from this file.
        doc.Save(fileName);

        LaunchExportClinicProcess();
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        // Pausing keeps the error visible in the console until Enter is pressed.
        Console.ReadLine();
      }

    }

    static void ModifyGidUpdateTaskDatas()
    {
      try
      {
        XmlDocument doc = new XmlDocument();
        string fileName = $"{_cmdLine}wingid\\datas\\Gidupdate_Task.xml";
        doc.Load(fileName);

        XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
        ns.AddNamespace("Tk", "http://schemas.microsoft.com/windows/2004/02/mit/task");

        XmlNode registrationDateNode = doc.SelectSingleNode("/Tk:Task/Tk:RegistrationInfo/Tk:Date", ns);
        DateTime now = DateTime.Now;
        string newValue = $"{now:yyyy-MM-ddTHH:mm:sszzz}";
        registrationDateNode.InnerText = newValue;
        DateTime target = now.AddDays(1);
        XmlNode dateNode = doc.SelectSingleNode("/Tk:Task/Tk:Triggers/Tk:CalendarTrigger/Tk:StartBoundary", ns);
        // Same as the export task but at 05:00 the next morning.
        string strNewDate = $"{target:yyyy-MM-ddT05:00:00}";
        dateNode.InnerText = strNewDate;

        XmlNode cmdLineNode = doc.SelectSingleNode("/Tk:Task/Tk:Actions/Tk:Exec/Tk:Command", ns);
        string newCommand = $"{_cmdLine}wingid\\Net6.0\\Programs\\GidProgramUpdater.exe";
        cmdLineNode.InnerText = newCommand;
        doc.Save(fileName);

        LaunchGidUpdateProcess();
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        Console.ReadLine();
      }

    }

    static void LaunchGidUpdateProcess()
    {
      try
      {
        Process procScheduler = new Process();
        string exeApp = "c:\\windows\\system32\\schtasks.exe";
        // The task is deleted first so that /Create does not fail on an existing name; /F skips
        // the confirmation prompt.
        string args = "/Delete /TN \"GidUpdate_Task\" /F";
        // The "runas" verb takes effect only with UseShellExecute set to true, and it asks for
        // elevation each time.
        procScheduler.StartInfo.Verb = "runas";
        procScheduler.StartInfo.FileName = exeApp;
        procScheduler.StartInfo.Arguments = args;
        procScheduler.StartInfo.UseShellExecute = true;
        procScheduler.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        procScheduler.Start();
        // Waiting makes the delete finish before the create starts; the exit code is not checked,
        // so a failed delete does not stop the create.
        procScheduler.WaitForExit();

        // The prefix already ends with a backslash, so this path carries a doubled one before
        // "wingid".
        args = $"/Create /TN \"GidUpdate_Task\" /XML \"{_cmdLine.Replace("\"", "")}\\wingid\\datas\\Gidupdate_Task.xml\" ";
        procScheduler.StartInfo.Verb = "runas";
        procScheduler.StartInfo.FileName = exeApp;
        procScheduler.StartInfo.Arguments = args;
        procScheduler.StartInfo.UseShellExecute = true;
        procScheduler.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        procScheduler.Start();
        procScheduler.WaitForExit();
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        Console.ReadLine();
      }
    }

    static void LaunchExportClinicProcess()
    {
      try
      {
        Process procScheduler = new Process();
        string exeApp = "c:\\windows\\system32\\schtasks.exe";
        string args = "/Delete /TN \"Export_CliniqueDB\" /F";
        procScheduler.StartInfo.Verb = "runas";
        procScheduler.StartInfo.FileName = exeApp;
        procScheduler.StartInfo.Arguments = args;
        procScheduler.StartInfo.UseShellExecute = true;
        procScheduler.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        procScheduler.Start();
        procScheduler.WaitForExit();

        args = $"/Create /TN \"Export_CliniqueDB\" /XML \"{_cmdLine.Replace("\"", "")}\\wingid\\datas\\Export_CliniqueDB.xml\" ";
        procScheduler.StartInfo.Verb = "runas";
        procScheduler.StartInfo.FileName = exeApp;
        procScheduler.StartInfo.Arguments = args;
        procScheduler.StartInfo.UseShellExecute = true;
        procScheduler.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        procScheduler.Start();
        procScheduler.WaitForExit();
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        Console.ReadLine();
      }
    }
  }
}
