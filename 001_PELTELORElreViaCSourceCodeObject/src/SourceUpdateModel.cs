/*
 * Builds a flat, read-only tree-table listing the source file changes of a project update. The
 * model declares a file column and a change column. Init turns every entry of a
 * ProjectUpdateInfo's added, deleted and updated lists into a root node, and each node reports its
 * file and a localized action name. Nodes have no children or parent, and writes to them are
 * ignored.
 */
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using System;
using System.Text;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    internal class SourceUpdateModel : AbstractTreeTableModel
    {
        internal SourceUpdateModel()
        {
            // Column order must match SourceFileColumn in SourceFileUpdateNode: the first column
            // shows the file, the second the change.
            base.UnderlyingModel.AddColumn(Strings.SourceUpdateModel_ColFile, 
                HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
            base.UnderlyingModel.AddColumn(Strings.SourceUpdateModel_ColChange, 
                HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, true);
        }

        /// <summary>
        /// Nodes are appended in the order added, deleted, updated; nothing is cleared first, so a
        /// second call adds another full set.
        /// </summary>
        internal void Init(ProjectUpdateInfo projectUpInfo)
        {
            projectUpInfo.FilesAdded.Each(f => { AddNode(f, SourceFileAction.Add); });
            projectUpInfo.FilesDeleted.Each(f => { AddNode(f, SourceFileAction.Delete); });
            projectUpInfo.FilesUpdated.Each(f => { AddNode(f, SourceFileAction.Update); });
        }

        private void AddNode(String file, SourceFileAction action)
        {
            ITreeTableNode2 n = new SourceFileUpdateNode(file, action);
            // A change event is raised after every single node, with a null parent and index -1,
            // not once after all nodes.
            base.UnderlyingModel.AddRootNode(n);
            base.RaiseChanged(new TreeTableModelEventArgs(null, -1, n));
        }
        
    }

    internal class SourceFileUpdateNode : ITreeTableNode2
    {
        enum SourceFileColumn : int
        {
            FILE = 0,
            CHANGE = 1
        }

        private SourceFileAction _action;
        private String _file = String.Empty;

        internal SourceFileUpdateNode(String file, SourceFileAction action)
        {
            _file = file;
            _action = action;
        }

        public string GetToolTipText(int nColumnIndex)
        {
            return String.Empty;
        }

        public int ChildCount => 0;

        public ITreeTableNode GetChild(int nIndex)
        {
            return null;
        }

        public int GetIndex(ITreeTableNode node)
        {
            return -1;
        }

        public object GetValue(int nColumnIndex)
        {
            switch ((SourceFileColumn)nColumnIndex)
            {
                case SourceFileColumn.FILE: return _file;
                // The resource key is built from the enum name: SourceFileAction.Delete looks up
                // "SourceFileAction_Delete" in Strings, so renaming a member changes the key
                // looked up.
                case SourceFileColumn.CHANGE: return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), String.Format("SourceFileAction_{0}", _action.ToString()));
                default: return null;
            }
        }

        public bool HasChildren => false;

        /// <summary>
        /// Always false, so no cell of these nodes is editable even though both columns are set up
        /// with a text box editor.
        /// </summary>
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
