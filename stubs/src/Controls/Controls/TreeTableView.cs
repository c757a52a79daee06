// Stand-in of the ElreVia host IDE: tree-table view control (a details ListView, children indented). Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Collections;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Shows the model's nodes, all expanded, one row each; cells show the column renderer's
	/// string. A cell is edited through the column's editor (double click, one click if the editor
	/// asks for it, F2, or typing); the accepted value goes to the node's SetValue.
	/// </summary>
	public class TreeTableView : Control
	{
		readonly ListView _list = new ListView();
		AbstractTreeTableModel _model;
		int _updating;
		bool _dirty, _rebuilding;
		Control _editControl;
		TreeTableViewNode _editNode;
		int _editColumn;
		ITreeTableViewEditor _editEditor;

		public TreeTableView()
		{
			_list.View = View.Details;
			_list.FullRowSelect = true;
			_list.HideSelection = false;
			_list.Dock = DockStyle.Fill;
			_list.SelectedIndexChanged += delegate { if (!_rebuilding) SelectionChanged?.Invoke(this, EventArgs.Empty); };
			_list.KeyUp += delegate (object s, KeyEventArgs e) { OnKeyUp(e); };
			_list.KeyDown += ListKeyDown;
			_list.KeyPress += ListKeyPress;
			_list.MouseUp += ListMouseUp;
			_list.MouseDoubleClick += ListMouseDoubleClick;
			Controls.Add(_list);
		}

		public event EventHandler SelectionChanged;

		public AbstractTreeTableModel Model
		{
			get { return _model; }
			set
			{
				EndEdit(false);
				if (_model != null)
					_model.Changed -= OnModelChanged;
				_model = value;
				_list.Columns.Clear();
				if (_model != null)
				{
					_model.Changed += OnModelChanged;
					foreach (TreeTableColumn column in _model.Model.Columns)
						_list.Columns.Add(column.Text, 120, _list.Columns.Count == 0 ? HorizontalAlignment.Left : column.Alignment);
					AdjustColumnWidths();
				}
				Rebuild();
			}
		}

		public SelectedTreeTableViewNodeCollection SelectedNodes
		{
			get
			{
				List<TreeTableViewNode> nodes = new List<TreeTableViewNode>();
				foreach (ListViewItem item in _list.SelectedItems)
					nodes.Add((TreeTableViewNode)item.Tag);
				return new SelectedTreeTableViewNodeCollection(nodes);
			}
		}

		public ITreeTableNode GetModelNode(TreeTableViewNode node)
		{
			return node.ModelNode;
		}

		public void BeginUpdate()
		{
			_updating++;
		}

		public void EndUpdate()
		{
			if (_updating > 0 && --_updating == 0 && _dirty)
				Rebuild();
		}

		#region designer properties
		public bool AllowColumnReorder { get { return _list.AllowColumnReorder; } set { _list.AllowColumnReorder = value; } }
		public bool GridLines { get { return _list.GridLines; } set { _list.GridLines = value; } }
		public bool MultiSelect { get { return _list.MultiSelect; } set { _list.MultiSelect = value; } }
		public bool Scrollable { get { return _list.Scrollable; } set { _list.Scrollable = value; } }
		public BorderStyle BorderStyle { get { return _list.BorderStyle; } set { _list.BorderStyle = value; } }
		public ColumnHeaderStyle HeaderStyle { get { return _list.HeaderStyle; } set { _list.HeaderStyle = value; } }
		public ImageList SmallImageList { get { return _list.SmallImageList; } set { _list.SmallImageList = value; } }
		public bool ReadOnly { get; set; }
		public bool OpenEditOnDblClk { get; set; } = true;
		public bool ImmediateEdit { get; set; }
		public int Indent { get; set; } = 20;
		public bool AutoRestoreSelection { get; set; }
		public bool DoNotShrinkColumnsAutomatically { get; set; }
		public bool ForceFocusOnClick { get; set; }
		public bool KeepColumnWidthsAdjusted { get; set; }
		public bool NoSearchStrings { get; set; }
		public bool OnlyWhenFocused { get; set; }
		public bool ShowLines { get; set; }
		public bool ShowPlusMinus { get; set; }
		public bool ShowRootLines { get; set; }
		public bool ToggleOnDblClk { get; set; }
		#endregion

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (KeepColumnWidthsAdjusted)
				AdjustColumnWidths();
		}

		void AdjustColumnWidths()
		{
			foreach (ColumnHeader column in _list.Columns)
				column.Width = Math.Max(60, (ClientSize.Width - 24) / _list.Columns.Count);
		}

		void OnModelChanged(object sender, TreeTableModelEventArgs e)
		{
			Rebuild();
		}

		void Rebuild()
		{
			if (_updating > 0)
			{
				_dirty = true;
				return;
			}
			_dirty = false;
			HashSet<ITreeTableNode> selected = new HashSet<ITreeTableNode>();
			foreach (ListViewItem item in _list.SelectedItems)
				selected.Add(((TreeTableViewNode)item.Tag).ModelNode);
			_rebuilding = true;
			try
			{
				_list.BeginUpdate();
				_list.Items.Clear();
				if (_model != null)
					AddRows(_model.Sentinel, 0, selected);
				_list.EndUpdate();
			}
			finally
			{
				_rebuilding = false;
			}
		}

		void AddRows(ITreeTableNode parent, int nDepth, HashSet<ITreeTableNode> selected)
		{
			List<TreeTableColumn> columns = _model.Model.Columns;
			for (int i = 0; i < parent.ChildCount; i++)
			{
				ITreeTableNode node = parent.GetChild(i);
				TreeTableViewNode viewNode = new TreeTableViewNode(this, node);
				ListViewItem item = new ListViewItem();
				item.Tag = viewNode;
				for (int c = 0; c < columns.Count; c++)
				{
					string text = columns[c].Renderer.GetStringRepresentation(viewNode, c) ?? string.Empty;
					if (c == 0)
						item.Text = new string(' ', nDepth * Math.Max(1, Indent / 5)) + text;
					else
						item.SubItems.Add(text);
				}
				_list.Items.Add(item);
				if (selected.Contains(node))
					item.Selected = true;
				if (node.HasChildren)
					AddRows(node, nDepth + 1, selected);
			}
		}

		int ColumnAt(ListViewItem item, int x)
		{
			int left = item.Bounds.X;
			for (int c = 0; c < _list.Columns.Count; c++)
			{
				left += _list.Columns[c].Width;
				if (x < left)
					return c;
			}
			return -1;
		}

		ITreeTableViewEditor EditorFor(ListViewItem item, int nColumn)
		{
			if (ReadOnly || _model == null || item == null || nColumn < 0 || nColumn >= _model.Model.Columns.Count)
				return null;
			TreeTableColumn column = _model.Model.Columns[nColumn];
			if (!column.Editable || column.Editor == null || !((TreeTableViewNode)item.Tag).ModelNode.IsEditable(nColumn))
				return null;
			return column.Editor;
		}

		int FirstEditableColumn(ListViewItem item)
		{
			for (int c = 0; c < _list.Columns.Count; c++)
			{
				if (EditorFor(item, c) != null)
					return c;
			}
			return -1;
		}

		void BeginEdit(ListViewItem item, int nColumn, char cImmediate)
		{
			ITreeTableViewEditor editor = EditorFor(item, nColumn);
			if (editor == null)
				return;
			EndEdit(true);
			TreeTableViewNode node = (TreeTableViewNode)item.Tag;
			bool bComplete = false;
			Control control = editor.BeginEdit(node, nColumn, cImmediate, ref bComplete);
			if (bComplete || control == null)
			{
				if (bComplete)
					node.ModelNode.SetValue(nColumn, editor.AcceptEdit(node, control));
				return;
			}
			_editControl = control;
			_editNode = node;
			_editColumn = nColumn;
			_editEditor = editor;
			Rectangle row = item.Bounds;
			int left = row.X;
			for (int c = 0; c < nColumn; c++)
				left += _list.Columns[c].Width;
			Point location = PointToClient(_list.PointToScreen(new Point(left, row.Y)));
			control.Bounds = new Rectangle(location, new Size(_list.Columns[nColumn].Width, Math.Max(row.Height, control.Height)));
			control.KeyDown += EditKeyDown;
			control.Leave += delegate { EndEdit(true); };
			Controls.Add(control);
			control.BringToFront();
			control.Focus();
		}

		void EndEdit(bool bAccept)
		{
			Control control = _editControl;
			if (control == null)
				return;
			_editControl = null;
			object value = bAccept ? _editEditor.AcceptEdit(_editNode, control) : null;
			Controls.Remove(control);
			control.Dispose();
			_list.Focus();
			if (bAccept)
				_editNode.ModelNode.SetValue(_editColumn, value);
		}

		void EditKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				EndEdit(e.KeyCode == Keys.Enter);
			}
		}

		void ListKeyDown(object sender, KeyEventArgs e)
		{
			ListViewItem item = _list.FocusedItem;
			if (e.KeyCode == Keys.F2 && item != null)
			{
				e.Handled = true;
				BeginEdit(item, FirstEditableColumn(item), '\0');
			}
		}

		void ListKeyPress(object sender, KeyPressEventArgs e)
		{
			ListViewItem item = _list.FocusedItem;
			if (ImmediateEdit && item != null && !char.IsControl(e.KeyChar) && FirstEditableColumn(item) >= 0)
			{
				e.Handled = true;
				BeginEdit(item, FirstEditableColumn(item), e.KeyChar);
			}
		}

		void ListMouseUp(object sender, MouseEventArgs e)
		{
			ListViewItem item = _list.GetItemAt(e.X, e.Y);
			int nColumn = item != null ? ColumnAt(item, e.X) : -1;
			ITreeTableViewEditor editor = EditorFor(item, nColumn);
			if (e.Button == MouseButtons.Left && editor != null && editor.OneClickEdit((TreeTableViewNode)item.Tag, nColumn))
				BeginEdit(item, nColumn, '\0');
		}

		void ListMouseDoubleClick(object sender, MouseEventArgs e)
		{
			ListViewItem item = _list.GetItemAt(e.X, e.Y);
			int nColumn = item != null ? ColumnAt(item, e.X) : -1;
			ITreeTableViewEditor editor = EditorFor(item, nColumn);
			if (OpenEditOnDblClk && editor != null && !editor.OneClickEdit((TreeTableViewNode)item.Tag, nColumn))
				BeginEdit(item, nColumn, '\0');
		}
	}
}
