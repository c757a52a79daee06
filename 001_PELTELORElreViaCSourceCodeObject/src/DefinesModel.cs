/*
 * Backs a two-column name/value table of defines. AddDefines loads it from a dictionary,
 * DefineNode.SetValue applies edits, and GetDefinesList reads it back. The model keeps one blank
 * row at the end as the place to type a new entry. AddEmptyNode adds that row after loading or
 * removing, and a node whose empty name gets filled calls EmptyNodeChanged so a fresh blank row
 * appears. Each change raises Changed with the affected node.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.Controls.Controls;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    internal class DefinesModel : AbstractTreeTableModel
    {
        
        internal DefinesModel()
        {
            // Column 0 is the name and column 1 the value, matching the indices
            // DefineNode.GetValue accepts.
            UnderlyingModel.AddColumn(Strings.DefinesModel_Name, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
            UnderlyingModel.AddColumn(Strings.DefinesModel_Value, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
        }

        internal void EmptyNodeChanged()
        {
            AddEmptyNode();
        }

        private void AddEmptyNode()
        {
            // Adds a row only when the table is empty or its last row already has a name, so at
            // most one trailing blank is created. For example, rows A, B become A, B, blank, while
            // rows A, blank stay unchanged.
            bool add = UnderlyingModel.Sentinel.ChildCount < 1;
            if (!add)
            {
                add = !string.IsNullOrEmpty((string)UnderlyingModel.Sentinel.GetChild(UnderlyingModel.Sentinel.ChildCount-1).GetValue(0));
            }
            if (add)
            {
                ITreeTableNode node = new DefineNode(this, string.Empty);
                UnderlyingModel.AddRootNode(node);
                this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
            }
        }
        
        internal void AddDefines(IDictionary<string, string> defines)
        {
            UnderlyingModel.ClearRootNodes();
            ITreeTableNode lastNode = null;
            // Entries with a null or empty key are dropped, so loading never places blank rows
            // ahead of the trailing one.
            foreach (KeyValuePair<string, string> kvp in defines)
            {
                if (!string.IsNullOrEmpty(kvp.Key))
                {
                    lastNode = new DefineNode(this, kvp.Key, kvp.Value);
                    UnderlyingModel.AddRootNode(lastNode);
                    this.RaiseChanged(new TreeTableModelEventArgs(null, -1, lastNode));
                }
            }
            AddEmptyNode();
        }

        internal LDictionary<string, string> GetDefinesList()
        {
            LDictionary<string, string> defines = new LDictionary<string, string>();
            // Stops one short of ChildCount to leave out the trailing blank row. Rows A, B, blank
            // give ChildCount 3, so indices 0 and 1 are read.
            for (int i = 0; i < UnderlyingModel.Sentinel.ChildCount - 1; i++)
            {
                DefineNode node = UnderlyingModel.Sentinel.GetChild(i) as DefineNode;
                defines.Add((string)node.GetValue(0), (string)node.GetValue(1));
            }
            
            return defines;
        }

        internal void RemoveNodes(IEnumerable<ITreeTableNode> nodes)
        {
            foreach(ITreeTableNode node in nodes)
            {
                UnderlyingModel.RemoveRootNode(node);
                this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
            }
            // If the blank row was removed or the table emptied, a new blank row is added back.
            AddEmptyNode();
        }

    }
    /// <summary>
    /// One flat, childless row of the defines table, holding a back reference to its model so edits
    /// can be reported.
    /// </summary>
    internal class DefineNode : ITreeTableNode2
    {
        private DefinesModel _model;

        private string _name;
        private string _value;

        internal DefineNode(DefinesModel model, string name) : this(model, name, string.Empty)
        {
        }

        internal DefineNode(DefinesModel model, string name, string value)
        {
            _name = name;
            _model = model;
            _value = value;
        }

        #region ITreeTableNode2 Members

        public string GetToolTipText(int nColumnIndex)
        {
            return string.Empty;
        }

        #endregion

        #region ITreeTableNode Members

        public int ChildCount
        {
            get { return 0; }
        }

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
            switch (nColumnIndex)
            {
                case 0:
                    return _name;
                case 1:
                    return _value;
                default:
                    throw new ArgumentOutOfRangeException("nColumnIndex");

            }
        }

        public bool HasChildren
        {
            get { return false; }
        }

        public bool IsEditable(int nColumnIndex)
        {
            return true;
        }

        public ITreeTableNode Parent
        {
            get { return null; }
        }

        public void SetValue(int nColumnIndex, object value)
        {
            bool modelEmptyChanged = false;
            switch (nColumnIndex)
            {
                case 0:
                    // Fires only when the row had no name and receives a different one. This is
                    // how the trailing blank row becomes a real entry and asks the model for a new
                    // blank.
                    if (string.IsNullOrEmpty(_name) && !_name.Equals((string)value))
                    {
                        modelEmptyChanged = true;
                    }
                    _name = (string)value;
                    break;
                case 1:
                    _value = (string)value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("nColumnIndex");
            }
            if (modelEmptyChanged)
            {
                _model.EmptyNodeChanged();
            }
            // Every edit is reported, value changes included, after any new blank row has been
            // added.
            _model.RaiseChanged(new TreeTableModelEventArgs(null, -1, this));
        }

        public void SwapChildren(int nIndex1, int nIndex2)
        {
        }

        #endregion
    }
}
