using System.ComponentModel.Design;

namespace PELTELOR.ElreVia.CSourceCodeObject {
	/// <summary>
	/// Implemented by the c component to detect and apply the project update changes needed for
	/// iec-c access.
	/// </summary>
	public interface IProjectSourceHandler {
		/// <summary>
		/// This method should be called, when at project update, the include link required 
		/// for iec-c access also have to be updated.
		/// </summary>
		/// <returns>ProjectUpdateInfo</returns>
		ProjectUpdateInfo CheckProjectSourcesOnDisk();

		/// <summary>
		/// This method check all sources of the c-component for changes regarding iec access,
		/// cp, called at project update, and execute required updates
		/// </summary>
		bool CheckAndExecProjectUpdate();

		/// <summary>
		/// Automatically executing project update, all conditions are checked accordingly.
		/// </summary>
		bool ExecProjectUpdate(bool removeIECInterface);
	}
}
