/*
 * Backs a one-column table of folder paths with a blank row kept at the end for entering a new
 * path. AddPaths loads a list, AddPath inserts one entry above the blank row, and RemoveNodes
 * deletes rows. PathNode edits call back through EmptyNodeChanged so the blank row is restored
 * once it is filled. GetPathList returns every row except that trailing blank.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls.Controls; 
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    internal class FolderPathsModel : AbstractTreeTableModel
    {
        internal FolderPathsModel()
        {
            // The single column uses the path renderer; PathNode answers only for column 0.
            UnderlyingModel.AddColumn(Strings.IncludePathModel_Path, HorizontalAlignment.Left, LabelTreeTableViewRenderer.PathString, TextBoxTreeTableViewEditor.TextBox, true);
        }

        internal void EmptyNodeChanged()
        {
            AddEmptyNode();
        }

        private void AddEmptyNode()
        {
            // Adds a blank row when there are no rows or the last one holds a path. Rows p1, blank
            // are left unchanged.
            bool add = UnderlyingModel.Sentinel.ChildCount < 1;
            if (!add)
            {
                add = !string.IsNullOrEmpty((string)UnderlyingModel.Sentinel.GetChild(UnderlyingModel.Sentinel.ChildCount - 1).GetValue(0));
            }
            if (add)
            {
                ITreeTableNode node = new PathNode(this, string.Empty);
                UnderlyingModel.AddRootNode(node);
                this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
            }
        }
        
        /// <summary>
        /// As for libraries, empty and null paths are skipped.
        /// </summary>
        internal void AddPaths(IList<string> paths)
        {
            UnderlyingModel.ClearRootNodes();
            // Null and empty paths are skipped, so the only blank row is the one AddEmptyNode
            // appends.
            PathNode lastNode =  null;
            foreach (string path in paths)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    lastNode = new PathNode(this, path);
                    UnderlyingModel.AddRootNode(lastNode);
                    this.RaiseChanged(new TreeTableModelEventArgs(null, -1, lastNode));
                }
            }
            AddEmptyNode();
        }

        internal void AddPath(string path)
        {
            // This is the index of the trailing blank row, so the new path lands just above it.
            // Rows p1, blank give 1 and end as p1, new, blank. With no rows the index is -1 and
            // the node is appended instead.
            int insertPos = UnderlyingModel.Sentinel.ChildCount -1;

            PathNode node = new PathNode(this, path);
            if (insertPos < 0)
            {
                UnderlyingModel.AddRootNode(node);
            }
            else
            {
                UnderlyingModel.InsertRootNode(insertPos, node);
            }
            this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
            // Adds nothing while the blank row stays last. It adds one when the table started
            // empty and the new path is not empty.
            AddEmptyNode();
        }

        internal LList<string> GetPathList()
        {
            LList<string> paths = new LList<string>();
            // Skips the last row, taken to be the blank placeholder. Rows emptied by editing
            // elsewhere are still returned as empty strings.
            for (int i = 0; i < UnderlyingModel.Sentinel.ChildCount - 1; i++)
            {
                PathNode node = UnderlyingModel.Sentinel.GetChild(i) as PathNode;
                paths.Add((string)node.GetValue(0));
            }
            
            return paths;
        }

        internal void RemoveNodes(IEnumerable<PathNode> nodes)
        {
            foreach(PathNode node in nodes)
            {
                UnderlyingModel.RemoveRootNode(node);
                this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
            }
            // Restores the trailing blank row if it was among the removed nodes.
            AddEmptyNode();
        }

    }
    internal class PathNode : ITreeTableNode2
    {
        private string _path;
        private FolderPathsModel _model;

        internal PathNode(FolderPathsModel model, string path)
        {
            _path = path;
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
                return _path;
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
                // string.Equals accepts a null old path. The model is told only when an empty row
                // receives a different value.
                if (string.IsNullOrEmpty(_path) && !string.Equals(_path, (string)value))
                {
                    modelEmptyChanged = true;
                }
                _path = (string)value;
            }
            else
            {
                throw new ArgumentOutOfRangeException("nColumnIndex");
            }
            if(modelEmptyChanged)
            {
                _model.EmptyNodeChanged();
            }
            // Raised after any new blank row has been added, so listeners see that row's change
            // first.
            _model.RaiseChanged(new TreeTableModelEventArgs(null, -1, this));
        }

        public void SwapChildren(int nIndex1, int nIndex2)
        {
        }

        #endregion
    }
}
