/*
 * Routes every editing call for a tree-table cell to one of two editors. When the inherited
 * IsProjectNode check accepts the node, the call goes to a fixed-choice editor built from the
 * given action list. Otherwise it goes to the editor reached through
 * TextBoxTreeTableViewEditor.TextBox.
 */
using System;
using System.Windows.Forms;

using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Edits project nodes with a fixed choice of actions and all other nodes with a text box
    /// </summary>
    internal class ProjectActionTableViewEditor : TreeTableEditorRendererProxy, ITreeTableViewEditor
    {
        /// <summary>
        /// Built once in the constructor and reused for every project node.
        /// </summary>
        FixedChoiceTreeTableViewEditor _fixedChoiceEditor;

        internal ProjectActionTableViewEditor(LList<String> actions)
        {
            _fixedChoiceEditor = new FixedChoiceTreeTableViewEditor(actions);
        }

        #region ITreeTableViewEditor Members

        public Object AcceptEdit(TreeTableViewNode node, Control control)
        {
            if (IsProjectNode(node))
            {
                return _fixedChoiceEditor.AcceptEdit(node, control);
            }
            return TextBoxTreeTableViewEditor.TextBox.AcceptEdit(node, control);
        }

        /// <summary>
        /// Uses the same test as AcceptEdit, so for a given node the editor that builds the control
        /// here is also the one asked to read it back in AcceptEdit, as long as IsProjectNode
        /// answers the same both times.
        /// </summary>
        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if (IsProjectNode(node))
            {
                return _fixedChoiceEditor.BeginEdit(node, nColumnIndex, cImmediate, ref bEditComplete);
            }
            return TextBoxTreeTableViewEditor.TextBox.BeginEdit(node, nColumnIndex, cImmediate, ref bEditComplete);
        }

        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            if (IsProjectNode(node))
            {
                return _fixedChoiceEditor.OneClickEdit(node, nColumnIndex);
            }
            return TextBoxTreeTableViewEditor.TextBox.OneClickEdit(node, nColumnIndex);
        }

        #endregion
    }
}
