// Stand-in of the ElreVia host IDE: tree-table model, nodes, renderers and editors. Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public interface ITreeTableNode
	{
		int ChildCount { get; }
		ITreeTableNode GetChild(int nIndex);
		int GetIndex(ITreeTableNode node);
		object GetValue(int nColumnIndex);
		bool HasChildren { get; }
		bool IsEditable(int nColumnIndex);
		ITreeTableNode Parent { get; }
		void SetValue(int nColumnIndex, object value);
		void SwapChildren(int nIndex1, int nIndex2);
	}

	public interface ITreeTableNode2 : ITreeTableNode
	{
		string GetToolTipText(int nColumnIndex);
	}

	public class TreeTableModelEventArgs : EventArgs
	{
		public TreeTableModelEventArgs(ITreeTableNode parentNode, int nIndex, ITreeTableNode node)
		{
		}
	}

	public delegate void TreeTableModelEventHandler(object sender, TreeTableModelEventArgs e);

	/// <summary>A column as the model defines it.</summary>
	class TreeTableColumn
	{
		internal string Text;
		internal HorizontalAlignment Alignment;
		internal ITreeTableViewRenderer Renderer;
		internal ITreeTableViewEditor Editor;
		internal bool Editable;
	}

	/// <summary>Columns and root nodes; the root nodes are the children of the Sentinel.</summary>
	public class TreeTableModel
	{
		internal readonly List<TreeTableColumn> Columns = new List<TreeTableColumn>();
		readonly SentinelNode _sentinel = new SentinelNode();

		public ITreeTableNode Sentinel { get { return _sentinel; } }

		public void AddColumn(string text, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool bEditable)
		{
			Columns.Add(new TreeTableColumn { Text = text, Alignment = alignment, Renderer = renderer, Editor = editor, Editable = bEditable });
		}

		public void AddRootNode(ITreeTableNode node) { _sentinel.Nodes.Add(node); }
		public void InsertRootNode(int nIndex, ITreeTableNode node) { _sentinel.Nodes.Insert(nIndex, node); }
		public void RemoveRootNode(ITreeTableNode node) { _sentinel.Nodes.Remove(node); }
		public void ClearRootNodes() { _sentinel.Nodes.Clear(); }

		class SentinelNode : ITreeTableNode
		{
			internal readonly List<ITreeTableNode> Nodes = new List<ITreeTableNode>();
			public int ChildCount { get { return Nodes.Count; } }
			public ITreeTableNode GetChild(int nIndex) { return Nodes[nIndex]; }
			public int GetIndex(ITreeTableNode node) { return Nodes.IndexOf(node); }
			public object GetValue(int nColumnIndex) { return null; }
			public bool HasChildren { get { return Nodes.Count > 0; } }
			public bool IsEditable(int nColumnIndex) { return false; }
			public ITreeTableNode Parent { get { return null; } }
			public void SetValue(int nColumnIndex, object value) { }
			public void SwapChildren(int nIndex1, int nIndex2)
			{
				ITreeTableNode n = Nodes[nIndex1]; Nodes[nIndex1] = Nodes[nIndex2]; Nodes[nIndex2] = n;
			}
		}
	}

	public abstract class AbstractTreeTableModel
	{
		readonly TreeTableModel _model = new TreeTableModel();

		protected TreeTableModel UnderlyingModel { get { return _model; } }

		internal TreeTableModel Model { get { return _model; } }

		public ITreeTableNode Sentinel { get { return _model.Sentinel; } }

		public event TreeTableModelEventHandler Changed;

		public void RaiseChanged(TreeTableModelEventArgs e)
		{
			Changed?.Invoke(this, e);
		}
	}

	public interface ITreeTableViewRenderer
	{
		void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g);
		Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g);
		int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g);
		string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex);
	}

	public interface ITreeTableViewEditor
	{
		object AcceptEdit(TreeTableViewNode node, Control control);
		Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete);
		bool OneClickEdit(TreeTableViewNode node, int nColumnIndex);
	}

	/// <summary>A row of a TreeTableView; it stands for one model node.</summary>
	public class TreeTableViewNode
	{
		internal TreeTableViewNode(TreeTableView view, ITreeTableNode modelNode)
		{
			View = view; ModelNode = modelNode;
		}
		public TreeTableView View { get; }
		internal ITreeTableNode ModelNode { get; }
		internal object GetValue(int nColumnIndex) { return ModelNode.GetValue(nColumnIndex); }
	}

	/// <summary>Base of the plain renderers: draws the string representation.</summary>
	public abstract class StringTreeTableViewRenderer : ITreeTableViewRenderer
	{
		public abstract string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex);

		public void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
		{
			g.DrawString(GetStringRepresentation(node, nColumnIndex), SystemFonts.DefaultFont, SystemBrushes.WindowText, 0, 0);
		}

		public Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g)
		{
			return Rectangle.Round(g.VisibleClipBounds);
		}

		public int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
		{
			return (int)Math.Ceiling(g.MeasureString(GetStringRepresentation(node, nColumnIndex), SystemFonts.DefaultFont).Width);
		}
	}

	public class LabelTreeTableViewRenderer : StringTreeTableViewRenderer
	{
		public static readonly LabelTreeTableViewRenderer NormalString = new LabelTreeTableViewRenderer();
		public static readonly LabelTreeTableViewRenderer PathString = new LabelTreeTableViewRenderer();

		public override string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
		{
			return Convert.ToString(node.GetValue(nColumnIndex));
		}
	}

	public class IconLabelTreeTableViewCellData
	{
		public IconLabelTreeTableViewCellData(Image image, string text)
		{
			Image = image; Text = text;
		}
		public Image Image { get; }
		public string Text { get; }
	}

	public class IconLabelTreeTableViewRenderer : StringTreeTableViewRenderer
	{
		public static readonly IconLabelTreeTableViewRenderer NormalString = new IconLabelTreeTableViewRenderer();

		public override string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
		{
			object value = node.GetValue(nColumnIndex);
			IconLabelTreeTableViewCellData data = value as IconLabelTreeTableViewCellData;
			return data != null ? data.Text : Convert.ToString(value);
		}
	}

	public class CheckBoxTreeTableViewRenderer : StringTreeTableViewRenderer
	{
		public override string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
		{
			object value = node.GetValue(nColumnIndex);
			return value is bool && (bool)value ? "[x]" : "[ ]";
		}
	}

	/// <summary>The cell value is the index of the choice.</summary>
	public class FixedChoiceTreeTableViewRenderer : StringTreeTableViewRenderer
	{
		readonly IList<string> _choices;

		public FixedChoiceTreeTableViewRenderer(IList<string> choices) { _choices = choices; }

		public override string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
		{
			object value = node.GetValue(nColumnIndex);
			if (value is int && (int)value >= 0 && (int)value < _choices.Count)
				return _choices[(int)value];
			return Convert.ToString(value);
		}
	}

	public class TextBoxTreeTableViewEditor : ITreeTableViewEditor
	{
		public static readonly TextBoxTreeTableViewEditor TextBox = new TextBoxTreeTableViewEditor();

		public object AcceptEdit(TreeTableViewNode node, Control control)
		{
			return control.Text;
		}

		public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();
			textBox.Text = cImmediate != '\0' ? cImmediate.ToString() : Convert.ToString(node.GetValue(nColumnIndex));
			textBox.SelectionStart = textBox.Text.Length;
			return textBox;
		}

		public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return false;
		}
	}

	/// <summary>Toggles the bool cell value at once, without an edit control.</summary>
	public class CheckBoxTreeTableViewEditor : ITreeTableViewEditor
	{
		public object AcceptEdit(TreeTableViewNode node, Control control)
		{
			object value = node.GetValue(_column);
			return !(value is bool && (bool)value);
		}

		int _column;

		public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			_column = nColumnIndex;
			bEditComplete = true;
			return null;
		}

		public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return true;
		}
	}

	/// <summary>Edits the choice index with a drop-down list.</summary>
	public class FixedChoiceTreeTableViewEditor : ITreeTableViewEditor
	{
		readonly IList<string> _choices;

		public FixedChoiceTreeTableViewEditor(IList<string> choices) { _choices = choices; }

		public object AcceptEdit(TreeTableViewNode node, Control control)
		{
			return ((ComboBox)control).SelectedIndex;
		}

		public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			ComboBox comboBox = new ComboBox();
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (string choice in _choices)
				comboBox.Items.Add(choice);
			object value = node.GetValue(nColumnIndex);
			comboBox.SelectedIndex = value is int && (int)value < _choices.Count ? (int)value : -1;
			return comboBox;
		}

		public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return false;
		}
	}
}
