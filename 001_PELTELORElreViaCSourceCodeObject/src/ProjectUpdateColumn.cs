using System;

namespace PELTELOR.ElreVia.CSourceCodeObject {
	/// <summary>
	/// Pre picture of the COLUMNS index
	/// Needed, to change index 2 visibility
	/// </summary>
	enum ProjectUpdateColumn : int {
		/// <summary>
		/// Values double as column indices of the update dialog.
		/// </summary>
		Name = 0,
		Action = 1,
		RemoveIECInterface = 2,
	}
}
