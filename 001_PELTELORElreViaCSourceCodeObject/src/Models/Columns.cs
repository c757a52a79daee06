namespace PELTELOR.ElreVia.CSourceCodeObject.Models {
	/// <summary>
	/// Columns used at project update dialog
	/// </summary>
	enum Columns:int{
		/// <summary>
		/// Values are column indices of the project update dialog.
		/// </summary>
		FunctionName = 0,
		Import = 1,
	}
}
