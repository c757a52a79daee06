namespace PELTELOR.ElreVia.CSourceCodeObject {
	/// <summary>
	/// defines the action checkbox states for project update command
	/// for each c/c++ csourcecodeobject
	/// </summary>
	enum ProjectUpdateAction : int {
		/// <summary>
		/// Values are used as checkbox states, so unchecked maps to zero.
		/// </summary>
		NoUpdate = 0,
		Update = 1,
	}
}
