using System.IO;
using System.Net.NetworkInformation;

namespace PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding
{
	/// ----------------------------------------------------------------
	/// <summary>
	/// As long as only 32bit builds are available, while
	/// users might run 32bit and 64bit builds in parallel,
	/// the build folder needs to have a different location.
	/// </summary>
	/// ----------------------------------------------------------------
	internal class TemporaryWorkFolder
	{
		private string _extension = string.Empty;

		internal TemporaryWorkFolder(string extension)
		{
			_extension = extension;
		}

		internal string Location { get; private set; }

		internal void SetBaseLocation(string baseLocation)
		{
			// With an empty extension the location still ends in an underscore, e.g.
			// "C:\Build\Motor" becomes "C:\Build\Motor_".
			Location = string.Format("{0}_{1}", baseLocation, _extension);
		}

		internal void Create()
		{
			DirectoryInfo buildDir = new DirectoryInfo(Location);

			// An existing folder is emptied rather than recreated, so the folder itself stays in
			// place and only its old build output is removed.
			if (buildDir.Exists == true)
			{
				buildDir.ClearDirectory();
			}
			else
			{
				buildDir.Create();
			}
		}

		internal void Delete()
		{
            // Any failure while removing the folder is swallowed, so cleanup never aborts the
            // caller.
            try
            {
                DirectoryInfo buildDir = new DirectoryInfo(Location);
                if (buildDir.Exists == true)
                {
                    buildDir.ClearDirectory();
                    buildDir.Delete();
                }
            }
            catch { }
		}
	}
}
