using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

// The /c host layout of stubs/layout.sh, reset before each test that uses it.
public static class Host
{
  public const string C = "/c/";
  public static readonly string Programs = C + "wingid/Net6.0/Programs/";
  public static readonly string Repo = typeof(Host).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
    .First(a => a.Key == "RepoRoot").Value;

  public static void Reset()
  {
    string output = Run("bash", $"\"{Repo}/stubs/layout.sh\"", out int rc);
    Assert.True(rc == 0, output);
    Directory.SetCurrentDirectory(C);
    foreach (string program in new[] { "GalvaVo", "ReportingDevis", "ReportingPTTT" })
    {
      if (Directory.Exists(Path.GetDirectoryName(Prefs(program)))) Directory.Delete(Path.GetDirectoryName(Prefs(program)), true);
    }
  }

  // A program's UserPreferences file.
  public static string Prefs(string program) =>
    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), program, "UserPreferences.ini");

  // Runs a program as the README's start command does: from /c, with stdin closed.
  public static string Run(string file, string args, out int exitCode)
  {
    var info = new ProcessStartInfo(file, args)
    {
      UseShellExecute = false, WorkingDirectory = C,
      RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
    };
    info.EnvironmentVariables["MONO_IOMAP"] = "all";
    using var process = Process.Start(info);
    process.StandardInput.Close();
    var error = process.StandardError.ReadToEndAsync();
    string output = process.StandardOutput.ReadToEnd();
    Assert.True(process.WaitForExit(60000), file + " did not end");
    exitCode = process.ExitCode;
    return output + error.Result;
  }
}
