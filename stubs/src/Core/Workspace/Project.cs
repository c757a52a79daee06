// Stand-in of the ElreVia host IDE: a loaded project. Plain in-memory behaviour, not the host itself.
using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.Core.Workspace
{
	public class Project : IProject
	{
		public Project(int handle, string path) { Handle = handle; Path = path; }
		public int Handle { get; }
		public string Path { get; }
		public Guid Id { get; } = Guid.NewGuid();
		/// <summary>The nodes selected in the project view; the host sets them.</summary>
		public ISVNode[] SelectedSVNodes { get; set; } = new ISVNode[0];
		public bool HasAttribute(ProjectAttributes attribute) => attribute == ProjectAttributes.Library && Path.EndsWith(".library", StringComparison.OrdinalIgnoreCase);
	}
}
