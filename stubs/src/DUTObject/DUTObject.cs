// Stand-in of the ElreVia host IDE: IEC data unit types and their factory. Plain in-memory behaviour, not the host itself.
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.DUTObject
{
	public interface IDUTObject : IObject { }

	public interface IDUTObjectFactory : IObjectFactory { }

	public class PlainDUTObject : PlainObject, IDUTObject
	{
		public TextVarDeclObject Interface { get; set; } = new TextVarDeclObject(string.Empty);
	}

	public class DUTObjectFactory : PlainObjectFactory<PlainDUTObject>, IDUTObjectFactory
	{
		/// <summary>args: [1] declaration text.</summary>
		public override IObject Create(string[] args) => new PlainDUTObject { Interface = new TextVarDeclObject(args.Length > 1 ? args[1] ?? "" : "") };
	}
}
