// Stand-in of the ElreVia host IDE: undo manager of a project (records actions, groups compound actions). Plain in-memory behaviour, not the host itself.
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.Core.UndoManager
{
	public class UndoStack : IUndoManager
	{
		int _depth;
		readonly List<IUndoableAction> _actions = new List<IUndoableAction>();
		public void AddAction(IUndoableAction action) => _actions.Add(action);
		public void BeginCompoundAction(string description) => _depth++;
		public void EndCompoundAction() => _depth--;
		public bool InCompoundAction => _depth > 0;
	}
}
