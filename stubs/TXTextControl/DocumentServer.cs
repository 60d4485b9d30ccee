// Stand-in for TX Text Control's DocumentServer (not served): the merge block prefix, the data
// source of the reporting tab, and the property dialogs of the Word fields.
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TXTextControl.DocumentServer
{
    public static class MailMerge
    {
        public const string MergeBlockNamePrefix = "txmb_";
    }
}

namespace TXTextControl.DocumentServer.DataSources
{
    public class DataColumnInfo
    {
        internal DataColumnInfo(DataColumn column) { ColumnName = column.ColumnName; }

        public string ColumnName { get; }
    }

    public class DataTableInfo
    {
        internal DataTableInfo(DataTable table)
        {
            Table = table;
            TableName = table.TableName;
            Columns = table.Columns.Cast<DataColumn>().Select(c => new DataColumnInfo(c)).ToList();
            ChildTables = table.ChildRelations.Cast<DataRelation>().Select(r => new DataTableInfo(r.ChildTable)).ToList();
        }

        public DataTable Table { get; }
        public string TableName { get; }
        public List<DataColumnInfo> Columns { get; }
        public List<DataTableInfo> ChildTables { get; }
    }

    /// <summary>
    /// The data a document is merged with: the first table of a data set is the master table.
    /// </summary>
    public class DataSourceManager
    {
        public DataTableInfo MasterDataTableInfo { get; private set; }

        public void LoadXmlFile(string path)
        {
            var dataSet = new DataSet();
            dataSet.ReadXml(path);
            MasterDataTableInfo = dataSet.Tables.Count > 0 ? new DataTableInfo(dataSet.Tables[0]) : null;
        }
    }
}

namespace TXTextControl.DocumentServer.Fields
{
    /// <summary>
    /// A Word field seen through its type: the dialog edits its parameters (the merge field's name,
    /// the date format, the included file, the condition).
    /// </summary>
    public abstract class FieldAdapter
    {
        protected FieldAdapter(ApplicationField field) { ApplicationField = field; }

        public ApplicationField ApplicationField { get; }
        protected abstract string[] Labels { get; }

        public DialogResult ShowDialog(IWin32Window owner, bool rightToLeft)
        {
            using (var dialog = new Form { Text = ApplicationField.TypeName, RightToLeft = rightToLeft ? RightToLeft.Yes : RightToLeft.No, ClientSize = new Size(380, 30 * Labels.Length + 40) })
            {
                var boxes = new List<TextBox>();
                for (int i = 0; i < Labels.Length; ++i)
                {
                    dialog.Controls.Add(new Label { Text = Labels[i], Location = new Point(10, 10 + 30 * i), AutoSize = true });
                    var box = new TextBox { Name = "parameter" + i, Text = i < ApplicationField.Parameters.Length ? ApplicationField.Parameters[i] : "", Location = new Point(150, 8 + 30 * i), Width = 220 };
                    boxes.Add(box);
                    dialog.Controls.Add(box);
                }
                var ok = new Button { Name = "ok", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(290, 30 * Labels.Length + 8) };
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                DialogResult result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK) ApplicationField.Parameters = boxes.Select(b => b.Text).ToArray();
                return result;
            }
        }
    }

    public class MergeField : FieldAdapter
    {
        public MergeField(ApplicationField field) : base(field) { }

        public string Name
        {
            get => ApplicationField.Parameters[0];
            set => ApplicationField.Parameters = new[] { value };
        }

        protected override string[] Labels => new[] { "Nom du champ" };
    }

    public class DateField : FieldAdapter
    {
        public DateField(ApplicationField field) : base(field) { }

        protected override string[] Labels => new[] { "Format de date" };
    }

    public class IncludeText : FieldAdapter
    {
        public IncludeText(ApplicationField field) : base(field) { }

        protected override string[] Labels => new[] { "Fichier" };
    }

    public class IfField : FieldAdapter
    {
        public IfField(ApplicationField field) : base(field) { }

        protected override string[] Labels => new[] { "Expression", "Si vrai", "Si faux" };
    }

    public class NextIfField : FieldAdapter
    {
        public NextIfField(ApplicationField field) : base(field) { }

        protected override string[] Labels => new[] { "Expression" };
    }
}
