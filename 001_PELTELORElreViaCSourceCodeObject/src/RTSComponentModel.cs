/*
 * Keeps a list of runtime component names as the root rows of a one-column tree table.
 * AddComponents loads a whole set, Add and Remove change single rows, and GetComponents reads the
 * names back in row order. Each change raises a change event carrying the affected node, or null
 * after clearing, so the view redraws. RTSCmpNode is the row type: a leaf with no children that
 * returns its name for column 0 and ignores every edit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Read-only list of runtime-system component names (e.g. "CmpLog"), one row per component.
    /// </summary>
    internal class RTSComponentModel : AbstractTreeTableModel
    {
        internal RTSComponentModel()
        {
            UnderlyingModel.AddColumn(Strings.RTSComponentModel_Name, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
        }

        /// <summary>
        /// Replaces all rows, so a second Reload does not duplicate them.
        /// </summary>
        internal void AddComponents(IEnumerable<string> components)
        {
            // Clearing raises its own change with a null node before the new rows are added. This
            // way the view drops the old rows even when components is empty.
            UnderlyingModel.ClearRootNodes();
            this.RaiseChanged(new TreeTableModelEventArgs(null, -1, null));
            foreach (string cmp in components)
            {
                Add(new RTSCmpNode(cmp));
            }
        }

        internal void Add(RTSCmpNode node)
        {
            UnderlyingModel.AddRootNode(node);
            this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
        }

        internal void Remove(RTSCmpNode node)
        {
            UnderlyingModel.RemoveRootNode(node);
            this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
        }

        internal LList<string> GetComponents()
        {
            LList<string> components = new LList<string>();
            for (int i = 0; i < UnderlyingModel.Sentinel.ChildCount; i++)
            {
                // Column 0 of a root row holds the name. The cast to string relies on every row
                // returning a string there, as RTSCmpNode does.
                components.Add((string)UnderlyingModel.Sentinel.GetChild(i).GetValue(0));
            }
            return components;
        }
    }

    /// <summary>
    /// A read-only row holding one name: a runtime component, or a function of its interface.
    /// </summary>
    internal class RTSCmpNode : ITreeTableNode2
    {
        private string _name;

        internal RTSCmpNode(string name)
        {
            _name = name;
        }

        #region ITreeTableNode2 Members

        public string GetToolTipText(int nColumnIndex)
        {
            return string.Empty;
        }

        #endregion

        #region ITreeTableNode Members

        public int ChildCount => 0;

        public ITreeTableNode GetChild(int nIndex)
        {
            // A leaf has no children, so every index is out of range.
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
                return _name;
            }
            // Only column 0 exists, so any other index throws.
            throw new ArgumentOutOfRangeException("nColumnIndex");
        }

        public bool HasChildren => false;

        public bool IsEditable(int nColumnIndex)
        {
            return false;
        }

        public ITreeTableNode Parent => null;

        /// <summary>
        /// Edits are ignored, and IsEditable reports every column as read-only.
        /// </summary>
        public void SetValue(int nColumnIndex, object value)
        {
        }

        public void SwapChildren(int nIndex1, int nIndex2)
        {
        }

        #endregion
    }
}
