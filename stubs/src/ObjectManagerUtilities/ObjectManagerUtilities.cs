// Stand-in of the ElreVia host IDE: object manager utilities. Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.ObjectManagerUtilities
{
	public interface IObjectManagerUtilities3
	{
		IEnumerable<IObject> GetAllObjects(int projectHandle, Type objectType);
	}

	public class PlainObjectManagerUtilities : IObjectManagerUtilities3
	{
		readonly ObjectManager _om;
		public PlainObjectManagerUtilities(ObjectManager om) { _om = om; }

		/// <summary>All objects of the project whose class is (or implements) objectType.</summary>
		public IEnumerable<IObject> GetAllObjects(int projectHandle, Type objectType) =>
			_om.All(projectHandle).Select(m => m.Object).Where(objectType.IsInstanceOfType).ToArray();
	}
}
