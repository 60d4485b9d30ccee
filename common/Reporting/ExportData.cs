using System;
using System.Drawing;
using System.Windows.Forms;

// The export dialog of the two reporting programs: each compiles this file against its own
// MainForm.
#if PTTT
namespace ReportingPTTT
#else
namespace ReportingDevis
#endif
{
  /// <summary>
  /// Asked before an export: the folder and the file name of the .xlsx, kept in the model's
  /// exportInfo (saved with the model).
  /// </summary>
  public class ExportData : Form
  {
    private readonly MainForm _owner;
    private readonly TextBox textFolder = new TextBox { Name = "textFolder", Width = 400 };
    private readonly TextBox textFileName = new TextBox { Name = "textFileName", Width = 400 };

    public ExportData(MainForm owner)
    {
      _owner = owner;
      textFolder.Text = owner._reportObject.exportInfo.foldername;
      textFileName.Text = owner._reportObject.exportInfo.filename;
      Button btnOk = new Button { Name = "btnOk", Text = "Exporter", DialogResult = DialogResult.OK, AutoSize = true };
      Button btnCancel = new Button { Name = "btnCancel", Text = "Annuler", DialogResult = DialogResult.Cancel, AutoSize = true };
      btnOk.Click += btnOk_Click;
      TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
      layout.Controls.Add(new Label { Text = "Dossier :", AutoSize = true });
      layout.Controls.Add(textFolder);
      layout.Controls.Add(new Label { Text = "Nom du fichier :", AutoSize = true });
      layout.Controls.Add(textFileName);
      layout.Controls.Add(btnOk);
      layout.Controls.Add(btnCancel);
      Controls.Add(layout);
      AcceptButton = btnOk;
      CancelButton = btnCancel;
      ClientSize = new Size(560, 130);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Exporter vers Excel";
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
      _owner._reportObject.exportInfo.foldername = textFolder.Text.Trim();
      _owner._reportObject.exportInfo.filename = textFileName.Text.Trim();
    }
  }
}
