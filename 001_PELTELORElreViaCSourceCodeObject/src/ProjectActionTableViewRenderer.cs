/*
 * Chooses how each tree-table cell is drawn, measured and turned into text. Nodes that pass the
 * inherited IsProjectNode check go to a fixed-choice renderer built from the action list, and all
 * others go to LabelTreeTableViewRenderer.NormalString. All four methods make the same test, so a
 * cell's drawing, editable area, preferred width and string form come from one renderer, and the
 * split matches the one made by ProjectActionTableViewEditor.
 */
using System;
using System.Drawing;

using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Draws project nodes as a fixed choice of actions and all other nodes as plain text
    /// </summary>
    internal class ProjectActionTableViewRenderer : TreeTableEditorRendererProxy, ITreeTableViewRenderer
    {
        /// <summary>
        /// Created once from the action list passed to the constructor; the list is only handed on
        /// here, never read.
        /// </summary>
        FixedChoiceTreeTableViewRenderer _fixedChoice;

        internal ProjectActionTableViewRenderer(LList<String> actions)
        {
            _fixedChoice = new FixedChoiceTreeTableViewRenderer(actions);
        }

        #region ITreeTableViewRenderer Members

        public void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (IsProjectNode(node))
            {
                // The return stops the plain-text renderer below from also drawing this cell.
                _fixedChoice.DrawCell(node, nColumnIndex, g); return;
            }
            LabelTreeTableViewRenderer.NormalString.DrawCell(node, nColumnIndex, g);
        }

        /// <summary>
        /// Branches exactly like DrawCell; changing the test in one method but not the others would
        /// mix two renderers in one cell.
        /// </summary>
        public Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (IsProjectNode(node))
            {
                return _fixedChoice.GetEditableArea(node, nColumnIndex, g);
            }
            return LabelTreeTableViewRenderer.NormalString.GetEditableArea(node, nColumnIndex, g);
        }

        public int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (IsProjectNode(node))
            { 
                return _fixedChoice.GetPreferredWidth(node, nColumnIndex, g);
            }
            return LabelTreeTableViewRenderer.NormalString.GetPreferredWidth(node, nColumnIndex, g);
        }

        public String GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
        {
            if (IsProjectNode(node))
            {
                return _fixedChoice.GetStringRepresentation(node, nColumnIndex);
            }
            return LabelTreeTableViewRenderer.NormalString.GetStringRepresentation(node, nColumnIndex);
        }
        
        #endregion
    }
}
