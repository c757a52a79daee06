using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.CSourceCodeObject {
	/// <summary>
	/// Define the operation to be done, related to project update command
	/// </summary>
	internal enum SourceFileAction : int {
		/// <summary>
		/// Zero means nothing to do for the file during the project update.
		/// </summary>
		None = 0,
		Add = 1,
		Delete = 2,
		Update = 3,
	}
}
