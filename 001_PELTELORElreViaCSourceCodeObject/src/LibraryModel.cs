/*
 * Backs a one-column table of library names with a blank row kept at the end for typing a new
 * name. AddLibs loads a list and RemoveNodes deletes rows. A LibNameNode whose empty name gets
 * filled calls EmptyNodeChanged so a new blank row appears. GetLibList returns every row but the
 * trailing blank.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    internal class LibraryModel : AbstractTreeTableModel
    {
        
        internal LibraryModel()
        {
            UnderlyingModel.AddColumn(Strings.LibraryModel_Libname, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
        }

        internal void EmptyNodeChanged()
        {
            AddEmptyNode();
        }

        private void AddEmptyNode()
        {
            // Adds a blank row when there are no rows or the last row has a name; the cast expects
            // each row to be a LibNameNode.
            bool add = UnderlyingModel.Sentinel.ChildCount < 1;
            if (!add)
            {
                add = !string.IsNullOrEmpty((string)(UnderlyingModel.Sentinel.GetChild(UnderlyingModel.Sentinel.ChildCount - 1) as LibNameNode).GetValue(0));
            }
            if (add)
            {
                LibNameNode node = new LibNameNode(this, string.Empty);
                UnderlyingModel.AddRootNode(node);
                this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
            }
        }
        
        internal void AddLibs(IList<string> libs)
        {
            UnderlyingModel.ClearRootNodes();
            LibNameNode lastNode =  null;
            foreach (string lib in libs)
            {
                // Null and empty names are skipped, keeping the appended placeholder as the only
                // blank row after loading.
                if (!string.IsNullOrEmpty(lib))
                {
                    lastNode = new LibNameNode(this, lib);
                    UnderlyingModel.AddRootNode(lastNode);
                    this.RaiseChanged(new TreeTableModelEventArgs(null, -1, lastNode));
                }
            }
            AddEmptyNode();
        }

        internal LList<string> GetLibList()
        {
            LList<string> libs = new LList<string>();
            // Stops one short of ChildCount to leave out the trailing blank row. Rows a, b, blank
            // read indices 0 and 1.
            for (int i = 0; i < UnderlyingModel.Sentinel.ChildCount -1 ; i++)
            {
                LibNameNode node = UnderlyingModel.Sentinel.GetChild(i) as LibNameNode;
                libs.Add((string)node.GetValue(0));
            }
            
            return libs;
        }

        internal void RemoveNodes(IEnumerable<LibNameNode> nodes)
        {
            foreach(LibNameNode node in nodes)
            {
                UnderlyingModel.RemoveRootNode(node);
                this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
            }
            // Adds the trailing blank row back if it was removed.
            AddEmptyNode();
        }

    }
    /// <summary>
    /// One flat, childless row holding a library name and a back reference to its model for
    /// reporting edits.
    /// </summary>
    internal class LibNameNode : ITreeTableNode2
    {
        private string _name;
        private LibraryModel _model;

        internal LibNameNode(LibraryModel model, string name)
        {
            _name = name;
            _model = model;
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
            if (nColumnIndex == 0)
            {
                return _name;
            }
            throw new ArgumentOutOfRangeException("nColumnIndex");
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
            if (nColumnIndex == 0)
            {
                // Only a row that had no name and receives a different one triggers
                // EmptyNodeChanged. That turns the trailing blank row into a real entry and adds a
                // new blank below it.
                if (string.IsNullOrEmpty(_name) && !_name.Equals((string)value))
                {
                    modelEmptyChanged = true;
                }
                _name = (string)value;
            }
            else
            {
                throw new ArgumentOutOfRangeException("nColumnIndex");
            }
            if (modelEmptyChanged)
            {
                _model.EmptyNodeChanged();
            }
            // Each edit is reported, after any new blank row has been added.
            _model.RaiseChanged(new TreeTableModelEventArgs(null, -1, this));
        }

        public void SwapChildren(int nIndex1, int nIndex2)
        {
        }

        #endregion
    }
}
