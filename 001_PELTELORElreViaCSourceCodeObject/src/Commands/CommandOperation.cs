using System;

namespace PELTELOR.ElreVia.CSourceCodeObject.Commands{
	/// <summary>
	/// Used for requested operation of csourcecodeobject, to enable managing commands
	/// </summary>
	[Flags]
	enum CommandOperation : int{
		/// <summary>
		/// Flags can be combined, e.g. 3 requests both processing and editing.
		/// </summary>
		None = 0,
		SourceProcessing = 0x0001,
		SourceEditing = 0x0002,
	}
}
