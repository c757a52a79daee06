// Stand-in of the ElreVia host IDE: type identity and system-instance attributes. Plain in-memory behaviour, not the host itself.
using System;

namespace PELTELOR.ElreVia.Core.Components
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
	public class TypeGuidAttribute : Attribute
	{
		public TypeGuidAttribute(string guid) { Guid = new Guid(guid); }
		public Guid Guid { get; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class SystemInterfaceAttribute : Attribute
	{
		public SystemInterfaceAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	public interface ISystemInstanceRequiresInitialization
	{
		void OnAllSystemInstancesAvailable();
	}
}
