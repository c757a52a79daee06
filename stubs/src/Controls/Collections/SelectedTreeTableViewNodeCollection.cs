// Stand-in of the ElreVia host IDE: the selected rows of a TreeTableView. Plain in-memory behaviour, not the host itself.
using System.Collections;
using System.Collections.Generic;
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.Controls.Collections
{
	/// <summary>A snapshot of the selection, taken when SelectedNodes is read.</summary>
	public class SelectedTreeTableViewNodeCollection : IEnumerable<TreeTableViewNode>
	{
		readonly List<TreeTableViewNode> _nodes;

		internal SelectedTreeTableViewNodeCollection(List<TreeTableViewNode> nodes)
		{
			_nodes = nodes;
		}

		public int Count { get { return _nodes.Count; } }

		public TreeTableViewNode this[int nIndex] { get { return _nodes[nIndex]; } }

		public IEnumerator<TreeTableViewNode> GetEnumerator() { return _nodes.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return _nodes.GetEnumerator(); }
	}
}
