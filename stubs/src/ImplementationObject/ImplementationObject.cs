// Stand-in of the ElreVia host IDE: POU implementation objects. Plain in-memory behaviour, not the host itself.
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.ImplementationObject
{
	public interface IImplementationObject { }

	/// <summary>Structured-text body of a POU.</summary>
	public class STImplementationObject : PlainObject, IImplementationObject
	{
		public ITextDocument TextDocument { get; } = new PlainTextDocument();
	}

	[TypeGuid("{8A1E6C53-2F0B-4D7A-B1C4-6E9F0A2B3C71}")]
	public class STImplementationObjectFactory : PlainObjectFactory<STImplementationObject> { }
}
