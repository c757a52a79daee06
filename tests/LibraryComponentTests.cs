using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.CSourceCodeObject;
using Xunit;

namespace PELTELOR.ElreVia.Tests
{
	public class LibraryComponentTests
	{
		static DeviceIdentification Dev(string version, string id = "0000 0001") => new DeviceIdentification(4096, id, version);

		[Fact]
		public void TheObjectOfTheHighestVersionNotAboveTheRequestedOneIsChosen()
		{
			var lib = new CLibraryComponentObject();
			lib.ObjectMapping[Dev("3.5.16.0")] = new StoredDynamicObject(new byte[] { 16 }, "a16.dll", "CmpA");
			lib.ObjectMapping[Dev("3.5.18.0")] = new StoredDynamicObject(new byte[] { 18 }, "a18.dll", "");
			lib.ObjectMapping[Dev("3.5.17.0")] = new StoredDynamicObject(new byte[] { 17 }, "a17.dll", "CmpA");

			Assert.Equal(new byte[] { 17 }, lib.GetDynamicObject(Dev("3.5.17.9")));
			Assert.Equal("a18", lib.GetComponentName(Dev("4.0.0.0")));
			Assert.Empty(lib.GetDynamicObject(Dev("3.5.15.0")));
			Assert.False(lib.SupportsDevice(Dev("3.5.17.0", "0000 0002")));
		}
	}
}
