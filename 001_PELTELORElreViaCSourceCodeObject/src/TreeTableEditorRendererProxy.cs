/*
 * Abstract base that lets subclasses test whether a view row's model node is a ProjectUpdateNode
 * root row.
 */
using PELTELOR.ElreVia.Controls.Controls;


namespace PELTELOR.ElreVia.CSourceCodeObject
{
	abstract class TreeTableEditorRendererProxy
	{
		protected static bool IsProjectNode(TreeTableViewNode node)
		{
			return node.View.GetModelNode(node) is ProjectUpdateNode;
		}
	}
}
