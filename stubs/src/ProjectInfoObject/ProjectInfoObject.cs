// Stand-in of the ElreVia host IDE: project information (title, version, company) of a project. Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.ProjectInfoObject
{
	public interface IProjectInfoObject
	{
		bool ContainsValue(string name);
		object GetValue(string name);
	}

	public class PlainProjectInfoObject : PlainObject, IProjectInfoObject
	{
		/// <summary>The fixed object guid of a project's information object.</summary>
		public static readonly Guid ObjectGuid = new Guid("{11C0FC3A-9BCF-4dd8-AC38-EFB93363E521}");
		public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();
		public bool ContainsValue(string name) => Values.ContainsKey(name);
		public object GetValue(string name) => Values[name];
	}
}
