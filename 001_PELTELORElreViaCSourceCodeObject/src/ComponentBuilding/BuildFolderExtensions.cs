namespace PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding
{
	/// <summary>
	/// Suffixes of the temporary work folders, so that the IDE, source processing and build
	/// (empty suffix) folders of one component stay apart.
	/// </summary>
	internal static class BuildFolderExtensions
	{
		internal static readonly string s_SourceProcessing = "SourceProcessing";

		internal static readonly string s_IDEExtension = "IDE";
	}
}
