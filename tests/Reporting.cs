using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Npgsql;
using Xunit;

// Steps shared by the ReportingDevis and ReportingPTTT tests: the rows in the database, a started
// form, and a search run as the "Actualiser" button runs it once the licence check has passed.
public static class Reporting
{
  public const string Database = "Host=127.0.0.1;Port=5432;Username=gid_ef;Database=gid1";

  public static void Rows(string script) => Sql(File.ReadAllText($"{Host.Repo}/tests/data/{script}"));

  public static void Sql(string sql)
  {
    using var connection = new NpgsqlConnection(Database);
    connection.Open();
    using var command = new NpgsqlCommand(sql, connection);
    command.ExecuteNonQuery();
  }

  public static T Start<T>(params string[] args) where T : Form
  {
    var form = (T)Activator.CreateInstance(typeof(T), new object[] { args });
    form.Show();
    Application.DoEvents();
    return form;
  }

  // Fails on any message the search shows, unless the test asks for them.
  public static DataTable Search(Form form, List<string> messages = null)
  {
    using var dialogs = new Dialogs();
    Ui.Call(form, "EnableButtons", false);
    Ui.Set(form, "_connectionString", Ui.Call(form, "GetConnectionString"));
    Ui.Set(form, "_queryString", Ui.Call(form, "GetQueryString"));
    Ui.Set(form, "_startRow", 1);
    Task search = Task.Run(() => (Task)Ui.Call(form, "GetDataSetAsync"));
    while (!search.IsCompleted)
    {
      Application.DoEvents();
      Thread.Sleep(10);
    }
    Ui.Call(form, "EnableButtons", true);
    if (messages == null)
      Assert.Empty(dialogs.Messages);
    else
      messages.AddRange(dialogs.Messages);
    return Ui.Get<DataTable>(form, "_dataTable");
  }

  public static Control Criterion(Form form, string name) => Ui.Get<TableLayoutPanel>(form, "searchTableLayoutPanel").Controls[name];
}
