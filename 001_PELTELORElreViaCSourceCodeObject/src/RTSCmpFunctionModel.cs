/*
 * Holds the functions of one runtime component as flat, read-only rows in a one-column tree table.
 * Each CFunctionDeclaration becomes an RTSCmpNode carrying its function name, and changes are
 * announced through RaiseChanged so a bound view redraws.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.SharpedClang;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Read-only list of the functions declared in the selected component's Itf.h.
    /// </summary>
    internal class RTSCmpFunctionModel : AbstractTreeTableModel
    {
        internal RTSCmpFunctionModel()
        {
            // The only column is not editable (last argument false), which matches RTSCmpNode,
            // whose IsEditable always returns false.
            UnderlyingModel.AddColumn(Strings.RTSCmpFunctionModel_Function, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
        }

        internal void Clear()
        {
            UnderlyingModel.ClearRootNodes();
            this.RaiseChanged(new TreeTableModelEventArgs(null, -1, null));
        }

        internal void AddFunctions(IList<CFunctionDeclaration> functions)
        {
            // Old rows are dropped first, so a second call replaces the list instead of appending.
            // One change event follows each added row, and an empty list raises none.
            UnderlyingModel.ClearRootNodes();
            foreach (CFunctionDeclaration f in functions)
            {
                ITreeTableNode node = new RTSCmpNode(f.Function);
                UnderlyingModel.AddRootNode(node);
                this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
            }
        }
    }
}
