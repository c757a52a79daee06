// Stand-in of the ElreVia host IDE: TypeGuid also reachable from the root namespace. Plain in-memory behaviour, not the host itself.
namespace PELTELOR.ElreVia
{
	public class TypeGuidAttribute : Core.Components.TypeGuidAttribute
	{
		public TypeGuidAttribute(string guid) : base(guid) { }
	}
}
