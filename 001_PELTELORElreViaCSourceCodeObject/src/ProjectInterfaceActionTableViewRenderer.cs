/*
 * Draws, measures and describes tree-table cells by the inherited IsProjectNode check. Project
 * nodes go to a check box renderer owned by this instance, and others go to
 * LabelTreeTableViewRenderer.NormalString. The four methods share that one test, so a cell's
 * drawing, editable area, width and text all come from the same renderer. The split matches the
 * one made in ProjectInterfaceActionTableViewEditor.
 */
using System;
using System.Drawing;

using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Draws project nodes as check boxes and all other nodes as plain text
    /// </summary>
    internal class ProjectInterfaceActionTableViewRenderer : TreeTableEditorRendererProxy, ITreeTableViewRenderer
    {
        /// <summary>
        /// Created in the constructor; no other state is kept.
        /// </summary>
        CheckBoxTreeTableViewRenderer _checkbox;

        internal ProjectInterfaceActionTableViewRenderer()
        {
            _checkbox = new CheckBoxTreeTableViewRenderer();
        }

        #region ITreeTableViewRenderer Members

        public void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (IsProjectNode(node))
            {
                _checkbox.DrawCell(node, nColumnIndex, g);
                // Returning here stops the label renderer below from also drawing this cell.
                return;
            }
            LabelTreeTableViewRenderer.NormalString.DrawCell(node, nColumnIndex, g);
        }

        public Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (IsProjectNode(node))
            {
                return _checkbox.GetEditableArea(node, nColumnIndex, g);
            }
            return LabelTreeTableViewRenderer.NormalString.GetEditableArea(node, nColumnIndex, g);
        }

        public int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (IsProjectNode(node))
            {
                return _checkbox.GetPreferredWidth(node, nColumnIndex, g);
            }
            return LabelTreeTableViewRenderer.NormalString.GetPreferredWidth(node, nColumnIndex, g);
        }

        /// <summary>
        /// Follows the same split, so the text form comes from the renderer that drew the cell.
        /// </summary>
        public String GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
        {
            if (IsProjectNode(node))
            {
                return _checkbox.GetStringRepresentation(node, nColumnIndex);
            }
            return LabelTreeTableViewRenderer.NormalString.GetStringRepresentation(node, nColumnIndex);
        }

        #endregion
    }
}
