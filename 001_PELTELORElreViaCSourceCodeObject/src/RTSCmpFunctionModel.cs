using System;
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
            UnderlyingModel.AddColumn(Strings.RTSCmpFunctionModel_Function, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
        }

        internal void Clear()
        {
            UnderlyingModel.ClearRootNodes();
            this.RaiseChanged(new TreeTableModelEventArgs(null, -1, null));
        }

        internal void AddFunctions(IList<CFunctionDeclaration> functions)
        {
            UnderlyingModel.ClearRootNodes();
            foreach (CFunctionDeclaration f in functions)
            {
                ITreeTableNode node = new RTSCmpFunctionNode(f.Function);
                UnderlyingModel.AddRootNode(node);
                this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
            }
        }
    }

    internal class RTSCmpFunctionNode : ITreeTableNode2
    {
        private string _function;

        internal RTSCmpFunctionNode(string function)
        {
            _function = function;
        }

        public string GetToolTipText(int nColumnIndex)
        {
            return string.Empty;
        }

        public int ChildCount => 0;

        public ITreeTableNode GetChild(int nIndex)
        {
            throw new ArgumentOutOfRangeException("nIndex");
        }

        public int GetIndex(ITreeTableNode node)
        {
            return -1;
        }

        public object GetValue(int nColumnIndex)
        {
            if (nColumnIndex == 0)
            {
                return _function;
            }
            throw new ArgumentOutOfRangeException("nColumnIndex");
        }

        public bool HasChildren => false;

        public bool IsEditable(int nColumnIndex)
        {
            return false;
        }

        public ITreeTableNode Parent => null;

        public void SetValue(int nColumnIndex, object value)
        {
        }

        public void SwapChildren(int nIndex1, int nIndex2)
        {
        }
    }
}
