using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.CSourceCodeObject.Commands
{
	/// <summary>
	/// Operations held per component, so that commands working on the same component exclude each
	/// other. Thread-safe, since a lock may be released off the UI thread (IDE closed).
	/// </summary>
	internal static class CommandInteropLocking
	{
		private static readonly Dictionary<Guid, CommandOperation> s_heldOperations = new Dictionary<Guid, CommandOperation>();

		/// <summary>
		/// True when any of the given operation flags is held for the object.
		/// </summary>
		internal static bool IsOperationLocked(Guid objectGuid, CommandOperation operation)
		{
			lock (s_heldOperations)
			{
				CommandOperation held;
				return s_heldOperations.TryGetValue(objectGuid, out held) && (held & operation) != 0;
			}
		}

		internal static void LockOperation(Guid objectGuid, CommandOperation operation)
		{
			lock (s_heldOperations)
			{
				CommandOperation held;
				s_heldOperations.TryGetValue(objectGuid, out held);
				s_heldOperations[objectGuid] = held | operation;
			}
		}

		internal static void UnlockOperation(Guid objectGuid, CommandOperation operation)
		{
			lock (s_heldOperations)
			{
				CommandOperation held;
				if (!s_heldOperations.TryGetValue(objectGuid, out held))
					return;
				held &= ~operation;
				if (held == CommandOperation.None)
					s_heldOperations.Remove(objectGuid);
				else
					s_heldOperations[objectGuid] = held;
			}
		}
	}
}
