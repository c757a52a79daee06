// Stand-in of the ElreVia host IDE: application objects. Plain in-memory behaviour, not the host itself.
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.ApplicationObject
{
	public interface IApplicationObject : IObject { }

	public class PlainApplicationObject : PlainObject, IApplicationObject { }
}
