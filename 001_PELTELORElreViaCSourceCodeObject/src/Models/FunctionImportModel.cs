/*
 * Builds the tree shown by the function import dialog. Each AddFunctionsFromFile call appends a
 * file row holding one function row per declaration, and GetSelectedFunctions later collects the
 * checked declarations. Both node types keep a reference to the model so that an edit raises its
 * change event and the view redraws. A file row's check value is not stored: it is computed from
 * its children each time it is read.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.SharpedClang;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject.Models
{
	/// <summary>
	/// C functions offered for import: one root row per C file, one child row per function with an
	/// Import check box. All functions start checked.
	/// </summary>
	internal class FunctionImportModel : AbstractTreeTableModel
	{
		internal FunctionImportModel()
		{
			// Column 0 shows names and cannot be edited; column 1 holds the check boxes. The nodes
			// cast column indexes to Columns, so this order has to agree with FunctionName and
			// Import.
			UnderlyingModel.AddColumn(Strings.FunctionImportModel_ColFunction, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			UnderlyingModel.AddColumn(Strings.FunctionImportModel_ColImport, HorizontalAlignment.Center, new CheckBoxTreeTableViewRenderer(), new CheckBoxTreeTableViewEditor(), true);
		}

		internal bool HasFunctions
		{
			// Counts file rows, so a file added with no functions still makes this true.
			get { return UnderlyingModel.Sentinel.ChildCount > 0; }
		}

		internal void AddFunctionsFromFile(string file, LList<CFunctionDeclaration> functions)
		{
			FunctionFileNode node = new FunctionFileNode(this, file, functions);
			UnderlyingModel.AddRootNode(node);
			// Notifies the view so the new file row appears.
			RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
		}

		/// <summary>
		/// The checked functions in row order.
		/// </summary>
		internal LList<CFunctionDeclaration> GetSelectedFunctions()
		{
			LList<CFunctionDeclaration> selected = new LList<CFunctionDeclaration>();
			// The order follows the files as they were added, then the functions in the order they
			// were passed in.
			for (int i = 0; i < UnderlyingModel.Sentinel.ChildCount; i++)
			{
				// The cast relies on roots being added only through AddFunctionsFromFile.
				FunctionFileNode fileNode = (FunctionFileNode)UnderlyingModel.Sentinel.GetChild(i);
				foreach (FunctionNode fn in fileNode.Functions)
				{
					if (fn.Import)
						selected.Add(fn.Declaration);
				}
			}
			return selected;
		}
	}

	/// <summary>
	/// A file row; its check box is set while all its functions are checked and sets them all.
	/// </summary>
	internal class FunctionFileNode : ITreeTableNode2
	{
		private FunctionImportModel _model;
		private string _file;
		internal LList<FunctionNode> Functions { get; } = new LList<FunctionNode>();

		internal FunctionFileNode(FunctionImportModel model, string file, LList<CFunctionDeclaration> functions)
		{
			_model = model;
			_file = file;
			foreach (CFunctionDeclaration f in functions)
			{
				Functions.Add(new FunctionNode(model, this, f));
			}
		}

		public string GetToolTipText(int nColumnIndex)
		{
			return _file;
		}

		public int ChildCount => Functions.Count;

		public ITreeTableNode GetChild(int nIndex)
		{
			return Functions[nIndex];
		}

		public int GetIndex(ITreeTableNode node)
		{
			return Functions.IndexOf(node as FunctionNode);
		}

		public object GetValue(int nColumnIndex)
		{
			switch ((Columns)nColumnIndex)
			{
				case Columns.FunctionName: return Path.GetFileName(_file);
				// All() is true for an empty list, so a file without functions shows as checked.
				case Columns.Import: return Functions.All(f => f.Import);
				default: return null;
			}
		}

		public bool HasChildren => Functions.Count > 0;

		public bool IsEditable(int nColumnIndex)
		{
			return nColumnIndex == (int)Columns.Import;
		}

		public ITreeTableNode Parent => null;

		public void SetValue(int nColumnIndex, object value)
		{
			if (nColumnIndex == (int)Columns.Import)
			{
				foreach (FunctionNode f in Functions)
				{
					// Checking or clearing the file row sets every function to that value; for
					// example, clearing a file with three checked functions clears all three.
					f.Import = (bool)value;
				}
				_model.RaiseChanged(new TreeTableModelEventArgs(null, -1, this));
			}
		}

		/// <summary>
		/// Does nothing, so function rows keep the order they were added in.
		/// </summary>
		public void SwapChildren(int nIndex1, int nIndex2)
		{
		}
	}

	internal class FunctionNode : ITreeTableNode2
	{
		private FunctionImportModel _model;
		private FunctionFileNode _parent;
		internal CFunctionDeclaration Declaration { get; }
		/// <summary>
		/// True by default, so every offered function is imported unless it is unchecked.
		/// </summary>
		internal bool Import { get; set; } = true;

		internal FunctionNode(FunctionImportModel model, FunctionFileNode parent, CFunctionDeclaration declaration)
		{
			_model = model;
			_parent = parent;
			Declaration = declaration;
		}

		public string GetToolTipText(int nColumnIndex)
		{
			return string.Empty;
		}

		public int ChildCount => 0;

		public ITreeTableNode GetChild(int nIndex)
		{
			// A function row has no children, so any index is out of range.
			throw new ArgumentOutOfRangeException("nIndex");
		}

		public int GetIndex(ITreeTableNode node)
		{
			return -1;
		}

		public object GetValue(int nColumnIndex)
		{
			switch ((Columns)nColumnIndex)
			{
				case Columns.FunctionName: return Declaration.Function;
				case Columns.Import: return Import;
				default: return null;
			}
		}

		public bool HasChildren => false;

		public bool IsEditable(int nColumnIndex)
		{
			return nColumnIndex == (int)Columns.Import;
		}

		public ITreeTableNode Parent => _parent;

		public void SetValue(int nColumnIndex, object value)
		{
			if (nColumnIndex == (int)Columns.Import)
			{
				Import = (bool)value;
				// The file row's check box follows its functions.
				_model.RaiseChanged(new TreeTableModelEventArgs(null, -1, _parent));
				// The function row itself is then reported under its parent at its position, so
				// its own check box redraws.
				_model.RaiseChanged(new TreeTableModelEventArgs(_parent, _parent.GetIndex(this), this));
			}
		}

		public void SwapChildren(int nIndex1, int nIndex2)
		{
		}
	}
}
