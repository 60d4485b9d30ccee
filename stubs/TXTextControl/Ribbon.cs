// Stand-in for TX Text Control's ribbon (not served), built from plain WinForms controls: the
// ribbon is a tab control, a tab holds groups, a group holds buttons a user can click; the
// application menu and the quick access toolbar are a row of buttons above the ribbon.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TXTextControl.DocumentServer.DataSources;

namespace TXTextControl.Windows.Forms.Ribbon
{
    using Image = System.Drawing.Image;

    public enum IconTextRelation { IconAndText, Icon, Text }

    public class RibbonToolTip
    {
        public string Title { get; set; } = "";
        public string Description { get; set; } = "";
        public event EventHandler Opening;

        internal void OnOpening(object sender) => Opening?.Invoke(sender, EventArgs.Empty);
    }

    public class RibbonButton : Button
    {
        private static readonly ToolTip tip = new ToolTip();
        private Image largeIcon;

        public RibbonButton()
        {
            AutoSize = true;
            TextImageRelation = TextImageRelation.ImageAboveText;
        }

        public IconTextRelation DisplayMode { get; set; }
        public Image SmallIcon { get; set; }
        public string Description { get; set; } = "";
        public string KeyTip { get; set; } = "";
        public bool IsAddToQuickAccessToolbarEnabled { get; set; } = true;
        public RibbonToolTip ToolTip { get; } = new RibbonToolTip();

        public Image LargeIcon
        {
            get => largeIcon;
            set => Image = largeIcon = value;
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            ToolTip.OnOpening(this);
            tip.SetToolTip(this, (ToolTip.Title + "\n" + ToolTip.Description).Trim());
        }
    }

    /// <summary>
    /// Clicking runs ButtonClick when it is handled, otherwise opens the drop-down items; a right
    /// click always opens them.
    /// </summary>
    public class RibbonSplitButton : RibbonButton
    {
        public List<RibbonButton> DropDownItems { get; } = new List<RibbonButton>();
        public event EventHandler ButtonClick;

        internal bool HasButtonClick => ButtonClick != null;

        internal void PerformButtonClick() => ButtonClick?.Invoke(this, EventArgs.Empty);

        internal ToolStripMenuItem ToMenuItem()
        {
            var item = new ToolStripMenuItem(Text, SmallIcon, (s, e) => PerformButtonClick()) { Enabled = Enabled, Name = Name };
            item.DropDownItems.AddRange(DropDownItems.Select(Ribbon.ToMenuItem).ToArray());
            return item;
        }

        protected override void OnClick(EventArgs e)
        {
            if (HasButtonClick)
                PerformButtonClick();
            else
                ShowDropDown();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right) ShowDropDown();
        }

        public void ShowDropDown()
        {
            var menu = new ContextMenuStrip();
            menu.Items.AddRange(DropDownItems.Select(Ribbon.ToMenuItem).ToArray());
            menu.Show(this, new Point(0, Height));
        }
    }

    /// <summary>
    /// Its checked state toggles before Click is raised.
    /// </summary>
    public class RibbonToggleButton : RibbonButton
    {
        public bool Checked { get; set; }

        protected override void OnClick(EventArgs e)
        {
            Checked = !Checked;
            FlatStyle = Checked ? FlatStyle.Flat : FlatStyle.Standard;
            base.OnClick(e);
        }
    }

    public class RibbonLabel : Label
    {
        public RibbonLabel() { AutoSize = true; }
    }

    public class RibbonSeparator : Label
    {
        public RibbonSeparator() { Text = "-"; }
    }

    public class DialogBoxLauncher
    {
        public bool Visible { get; set; } = true;
    }

    public class RibbonGroup : GroupBox
    {
        private readonly FlowLayoutPanel items = new FlowLayoutPanel { Location = new Point(4, 16), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };

        public RibbonGroup()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(items);
        }

        public Control.ControlCollection RibbonItems => items.Controls;
        public Image LargeIcon { get; set; }
        public Image SmallIcon { get; set; }
        public bool IsAddToQuickAccessToolbarEnabled { get; set; }
        public DialogBoxLauncher DialogBoxLauncher { get; } = new DialogBoxLauncher();
    }

    public class RibbonGroupCollection : IEnumerable
    {
        private readonly Control.ControlCollection groups;

        internal RibbonGroupCollection(Control.ControlCollection groups) { this.groups = groups; }

        public int Count => groups.Count;
        public RibbonGroup this[int index] => (RibbonGroup)groups[index];
        public void Add(RibbonGroup group) => groups.Add(group);
        public IEnumerator GetEnumerator() => groups.Cast<RibbonGroup>().ToList().GetEnumerator();
    }

    public class RibbonTab : TabPage
    {
        private readonly FlowLayoutPanel groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };

        public RibbonTab()
        {
            Controls.Add(groups);
            RibbonGroups = new RibbonGroupCollection(groups.Controls);
        }

        public RibbonGroupCollection RibbonGroups { get; }
    }

    /// <summary>
    /// The reporting tab: its data source, the merge fields and merge blocks it inserts into the
    /// text control, and its field navigation group.
    /// </summary>
    public class RibbonReportingTab : RibbonTab
    {
        private readonly RibbonSplitButton insertField = new RibbonSplitButton { Name = "insertMergeField", Text = "Champ de fusion" };

        public RibbonReportingTab()
        {
            var load = new RibbonButton { Name = "loadDataSource", Text = "Charger un fichier XML" };
            load.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = "XML|*.xml" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK) LoadDataSource(dialog.FileName);
                }
            };
            var insertBlock = new RibbonButton { Name = "insertMergeBlock", Text = "Bloc de fusion" };
            insertBlock.Click += (s, e) => InsertMergeBlock();
            AddGroup("Source de données", load);
            AddGroup("Insérer", insertField, insertBlock);
            AddGroup("Champs");
            AddGroup("Navigation");
        }

        public DataSourceManager DataSourceManager { get; } = new DataSourceManager();
        public TextControl TextControl { get; set; }

        private void AddGroup(string text, params Control[] items)
        {
            var group = new RibbonGroup { Text = text };
            group.RibbonItems.AddRange(items);
            RibbonGroups.Add(group);
        }

        public void LoadDataSource(string path)
        {
            DataSourceManager.LoadXmlFile(path);
            insertField.DropDownItems.Clear();
            foreach (DataColumnInfo column in DataSourceManager.MasterDataTableInfo?.Columns ?? new List<DataColumnInfo>())
            {
                var item = new RibbonButton { Name = column.ColumnName, Text = column.ColumnName };
                item.Click += (s, e) => TextControl.ApplicationFields.Add(new ApplicationField("MERGEFIELD", "«" + column.ColumnName + "»", new[] { column.ColumnName }));
                insertField.DropDownItems.Add(item);
            }
        }

        // The selection becomes a merge block of the master table.
        private void InsertMergeBlock()
        {
            if (TextControl == null || DataSourceManager.MasterDataTableInfo == null) return;
            TextControl.SubTextParts.Add(new SubTextPart(DocumentServer.MailMerge.MergeBlockNamePrefix + DataSourceManager.MasterDataTableInfo.TableName),
                TextControl.Selection.Start, TextControl.Selection.Length);
        }
    }

    public class ContextualTabGroup
    {
        private readonly Ribbon ribbon;
        private bool visible;

        public ContextualTabGroup(Ribbon ribbon) { this.ribbon = ribbon; }

        public string Header { get; set; } = "";
        public List<RibbonTab> ContextualTabs { get; } = new List<RibbonTab>();

        /// <summary>
        /// Its tabs are on the ribbon only while it is visible.
        /// </summary>
        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;
                foreach (RibbonTab tab in ContextualTabs)
                {
                    if (value && !ribbon.TabPages.Contains(tab)) ribbon.TabPages.Add(tab);
                    else if (!value) ribbon.TabPages.Remove(tab);
                }
            }
        }
    }

    public class Ribbon : TabControl
    {
        public Ribbon() { Height = 130; }

        public List<Control> ApplicationMenuItems { get; } = new List<Control>();
        public List<Control> ApplicationMenuHelpPaneItems { get; } = new List<Control>();

        internal static ToolStripItem ToMenuItem(Control item)
        {
            switch (item)
            {
                case RibbonSplitButton split: return split.ToMenuItem();
                case RibbonButton button: return new ToolStripMenuItem(button.Text, button.SmallIcon, (s, e) => button.PerformClick()) { Enabled = button.Enabled, Name = button.Name, ToolTipText = button.ToolTip.Description };
                case RibbonSeparator _: return new ToolStripSeparator();
                default: return new ToolStripLabel(item.Text);
            }
        }

        /// <summary>
        /// The application menu: its items, then the help pane (the recent files).
        /// </summary>
        public ContextMenuStrip BuildApplicationMenu()
        {
            var menu = new ContextMenuStrip();
            menu.Items.AddRange(ApplicationMenuItems.Select(ToMenuItem).ToArray());
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.AddRange(ApplicationMenuHelpPaneItems.Select(ToMenuItem).ToArray());
            return menu;
        }
    }

    /// <summary>
    /// A form with a quick access toolbar and the application menu button above its ribbon.
    /// </summary>
    public class RibbonForm : Form
    {
        private readonly FlowLayoutPanel quickAccess = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };

        public RibbonForm()
        {
            var applicationMenu = new Button { Name = "applicationMenu", Text = "Fichier", AutoSize = true };
            applicationMenu.Click += (s, e) =>
            {
                Ribbon ribbon = Controls.OfType<Ribbon>().FirstOrDefault();
                ribbon?.BuildApplicationMenu().Show(applicationMenu, new Point(0, applicationMenu.Height));
            };
            quickAccess.Controls.Add(applicationMenu);
            Controls.Add(quickAccess);
        }

        public void SetQuickAccessToolbarStandardItems(RibbonButton[] items)
        {
            quickAccess.Controls.AddRange(items);
            quickAccess.SendToBack();
        }
    }
}
