using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TXTextControl;
using TXTextControl.DocumentServer;
using WeldaTix.Properties;

namespace WeldaTix
{
    /// <summary>
    /// The field navigation panel: the merge blocks of the document with the merge fields inside
    /// them, then the merge fields outside any block. Choosing one selects it in the text.
    /// </summary>
    public class FieldNavigator : UserControl
    {
        private readonly TextControl m_textControl;
        private readonly MainFrm m_mainFrm;
        private readonly TreeView m_tree = new TreeView { Name = "m_tree", Dock = DockStyle.Fill, HideSelection = false };
        private readonly TextBox m_search = new TextBox { Name = "m_search", Dock = DockStyle.Top };
        private MergeBlock m_highlightedBlock;

        public event EventHandler CloseClicked;
        public event EventHandler<FieldChangedEventArgs> FieldChanged;

        public FieldNavigator(TextControl textControl, MainFrm mainFrm)
        {
            m_textControl = textControl;
            m_mainFrm = mainFrm;

            Button btnClose = new Button { Name = "btnClose", Text = "X", Width = 24, Dock = DockStyle.Right };
            btnClose.Click += (s, e) => CloseClicked?.Invoke(this, EventArgs.Empty);
            Panel header = new Panel { Dock = DockStyle.Top, Height = 24 };
            header.Controls.Add(new Label { Text = Resources.FIELD_NAV_LBL_HEADER, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
            header.Controls.Add(btnClose);

            Button btnProperties = new Button { Name = "btnProperties", Text = Resources.FIELD_NAV_BTN_PROPERTIES, Dock = DockStyle.Left, AutoSize = true };
            btnProperties.Click += BtnProperties_Click;
            Button btnRemove = new Button { Name = "btnRemove", Text = Resources.FIELD_NAV_BTN_REMOVE, Dock = DockStyle.Right, AutoSize = true };
            btnRemove.Click += BtnRemove_Click;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(btnProperties);
            buttons.Controls.Add(btnRemove);

            m_search.TextChanged += (s, e) => FillTree();
            m_tree.AfterSelect += Tree_AfterSelect;
            Controls.Add(m_tree);
            Controls.Add(m_search);
            Controls.Add(header);
            Controls.Add(buttons);
            m_textControl.Changed += TextControl_Changed;
            FillTree();
        }

        private void TextControl_Changed(object sender, EventArgs e) => FillTree();

        // Once the panel is taken off the form it no longer follows the document.
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent == null)
                m_textControl.Changed -= TextControl_Changed;
        }

        /// <summary>
        /// Merge fields whose name holds the search text, in their blocks.
        /// </summary>
        private void FillTree()
        {
            m_tree.BeginUpdate();
            m_tree.Nodes.Clear();
            IList<MergeBlock> blocks = m_textControl.GetMergeBlocksFlattened();
            List<ApplicationField> fields = m_textControl.ApplicationFields.Cast<ApplicationField>()
                .Where(f => f.ToFieldAdapter() != null && f.ToFieldAdapter().Name.IndexOf(m_search.Text, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
            foreach (MergeBlock block in blocks)
            {
                TreeNode blockNode = m_tree.Nodes.Add(block.Name);
                blockNode.Tag = block;
                foreach (ApplicationField field in fields.Where(f => f.IsInside(block)))
                    blockNode.Nodes.Add(new TreeNode(field.ToFieldAdapter().Name) { Tag = field });
            }
            foreach (ApplicationField field in fields.Where(f => !f.IsInside(blocks)))
                m_tree.Nodes.Add(new TreeNode(field.ToFieldAdapter().Name) { Tag = field });
            m_tree.ExpandAll();
            m_tree.EndUpdate();
        }

        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ResetBlockHighlighting();
            if (e.Node.Tag is ApplicationField field)
            {
                m_textControl.Selection.Start = field.Start - 1;
                m_textControl.Selection.Length = field.Length;
                FieldChanged?.Invoke(this, new FieldChangedEventArgs(field.ToFieldAdapter()));
            }
            else if (e.Node.Tag is MergeBlock block)
            {
                m_highlightedBlock = block;
                m_textControl.Selection.Start = block.Start - 1;
                m_textControl.Selection.Length = block.Length;
            }
        }

        /// <summary>
        /// Takes the selection off a merge block chosen in the list.
        /// </summary>
        public void ResetBlockHighlighting()
        {
            if (m_highlightedBlock == null)
                return;
            m_highlightedBlock = null;
            m_textControl.Selection.Length = 0;
        }

        private void BtnProperties_Click(object sender, EventArgs e)
        {
            if (m_tree.SelectedNode?.Tag is ApplicationField field)
            {
                field.ToFieldAdapter().ShowDialog(m_mainFrm, m_mainFrm.RightToLeft == RightToLeft.Yes);
                FillTree();
            }
        }

        private void BtnRemove_Click(object sender, EventArgs e)
        {
            if (m_tree.SelectedNode?.Tag is ApplicationField field)
            {
                m_textControl.ApplicationFields.Remove(field);
                FillTree();
            }
        }

        /// <summary>
        /// A merge block: a part of the text named with the merge block prefix and the table name.
        /// </summary>
        public class MergeBlock
        {
            public static IComparer<MergeBlock> SortPosition = new MergeBlockPositionComparer();
            private readonly SubTextPart m_part;

            public MergeBlock(SubTextPart part, TextControl textControl)
            {
                m_part = part;
            }

            public string Name => m_part.Name.Substring(MailMerge.MergeBlockNamePrefix.Length);
            public int Start => m_part.Start;
            public int Length => m_part.Length;
            public int End => Start + Length;
        }
    }
}
