// Stand-in of the ElreVia host IDE: dynamic modules and the online UI service (never online). Plain in-memory behaviour, not the host itself.
using System;

namespace PELTELOR.ElreVia.Core.Online
{
	public interface IDynamicModule
	{
		byte[] GetDynamicObject();
		string DynamicObjectFileExtension { get; }
	}

	public interface IDynamicModuleProvider
	{
		IDynamicModule[] GetDynamicModules(Guid applicationGuid);
	}

	public interface IOnlineUIServices
	{
		void BeginAllowOnlineModification();
		void EndAllowOnlineModification();
		bool IsApplicationOnline(Guid applicationGuid);
	}

	public class OnlineUIServices : IOnlineUIServices
	{
		public void BeginAllowOnlineModification() { }
		public void EndAllowOnlineModification() { }
		public bool IsApplicationOnline(Guid applicationGuid) => false;
	}
}
