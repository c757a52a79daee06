// Stand-in of the ElreVia host IDE: IEC POU objects and their factory. Plain in-memory behaviour, not the host itself.
using System;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ImplementationObject;
using PELTELOR.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.POUObject
{
	public interface IPOUObject : IObject
	{
		IImplementationObject Implementation { get; set; }
		IObject Interface { get; }
	}

	public interface IPOUObjectFactory : IObjectFactory { }

	public class PlainPOUObject : PlainObject, IPOUObject
	{
		public IImplementationObject Implementation { get; set; }
		public IObject Interface { get; set; } = new TextVarDeclObject(string.Empty);
	}

	public class POUObjectFactory : PlainObjectFactory<PlainPOUObject>, IPOUObjectFactory
	{
		/// <summary>args: [1] TypeGuid of the implementation factory, [3] declaration text.</summary>
		public override IObject Create(string[] args)
		{
			var pou = new PlainPOUObject { Interface = new TextVarDeclObject(args.Length > 3 ? args[3] ?? "" : "") };
			Type f = args.Length > 1 && args[1] != null ? ComponentModel.Singleton.FindType(new Guid(args[1])) : null;
			if (f != null)
				pou.Implementation = (IImplementationObject)((IObjectFactory)ComponentModel.Singleton.CreateInstance(f)).Create();
			return pou;
		}
	}
}
