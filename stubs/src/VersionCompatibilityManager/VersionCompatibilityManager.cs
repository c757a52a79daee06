// Stand-in of the ElreVia host IDE: version selection of the project environment dialog. Plain in-memory behaviour, not the host itself.
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VersionCompatibilityManager
{
	public interface IVersionSelectionControl
	{
		bool NewVersionAvailable(bool automaticUpdate);
		void Initialize();
		void Save();
		void Cancel();
		Dictionary<string, string> SetAllItemsToNewestVersion();
	}

	public interface IVersionSelectionControlProvider
	{
		UserControl GetControl();
		string ProviderName { get; }
	}
}
