/*
 * Routes the editing calls for a tree-table cell by the inherited IsProjectNode check. Project
 * nodes are edited through a check box editor, and all other nodes through the editor reached via
 * TextBoxTreeTableViewEditor.TextBox. Unlike the fixed-choice variant, the constructor takes no
 * arguments.
 */
using System;
using System.Windows.Forms;

using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Edits project nodes with check boxes and all other nodes with a text box
    /// </summary>
    internal class ProjectInterfaceActionTableViewEditor : TreeTableEditorRendererProxy, ITreeTableViewEditor
    {
        /// <summary>
        /// One check box editor per instance, created in the constructor and used for every project
        /// node.
        /// </summary>
        CheckBoxTreeTableViewEditor _checkboxEditor;

        internal ProjectInterfaceActionTableViewEditor()
        {
            _checkboxEditor = new CheckBoxTreeTableViewEditor();
        }

        #region ITreeTableViewEditor Members

        public Object AcceptEdit(TreeTableViewNode node, Control control)
        {
            if (IsProjectNode(node))
            {
                return _checkboxEditor.AcceptEdit(node, control);
            }
            return TextBoxTreeTableViewEditor.TextBox.AcceptEdit(node, control);
        }

        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if (IsProjectNode(node))
            {
                return _checkboxEditor.BeginEdit(node, nColumnIndex, cImmediate, ref bEditComplete);
            }
            return TextBoxTreeTableViewEditor.TextBox.BeginEdit(node, nColumnIndex, cImmediate, ref bEditComplete);
        }

        /// <summary>
        /// For project nodes the check box editor decides whether one click starts an edit; other
        /// nodes get the text box editor's answer.
        /// </summary>
        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            if (IsProjectNode(node))
            {
                return _checkboxEditor.OneClickEdit(node, nColumnIndex);
            }
            return TextBoxTreeTableViewEditor.TextBox.OneClickEdit(node, nColumnIndex);
        }

        #endregion
    }
}
