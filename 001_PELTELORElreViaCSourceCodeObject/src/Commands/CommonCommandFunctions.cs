using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.CSourceCodeObject.Commands
{
	/// <summary>
	/// Checks shared by the C integration commands.
	/// </summary>
	internal static class CommonCommandFunctions
	{
		/// <summary>
		/// True when the application of a selected object is online; the commands are hidden then.
		/// </summary>
		internal static bool IsAppOnline()
		{
			if (APEnvironment.Engine.Projects.PrimaryProject is IProject proj)
			{
				foreach (ISVNode node in proj.SelectedSVNodes)
				{
					if (Common.IsApplicationOnline(Common.GetApplicationForObject(node.GetObjectToRead())))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the C component node the object lies in, or null.
		/// </summary>
		internal static ISVNode GetComponentForSourceFile(ISVNode node)
		{
			for (ISVNode parent = node.Parent; parent != null; parent = parent.Parent)
			{
				if (typeof(ICSourceComponentObject).IsAssignableFrom(parent.ObjectType))
					return parent;
			}
			return null;
		}
	}
}
