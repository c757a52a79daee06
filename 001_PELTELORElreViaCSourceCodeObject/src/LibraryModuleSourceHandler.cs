using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Pseudo ProjectSourceHandler for library Modules. If needed this class can be extended to handle
    /// library modules.
    /// </summary>
    public class LibraryModuleSourceHandler : IProjectSourceHandler
    {
        /// <summary>
        /// Every member is a no-op, so library modules never report changes and never update.
        /// </summary>
        public LibraryModuleSourceHandler()
        {
            
        }

        public ProjectUpdateInfo CheckProjectSourcesOnDisk()
        {
            // Both flags are false, so callers always take their "nothing changed" branch.
            return new ProjectUpdateInfo {ProjectChanged = false, HeadersChanged = false};
        }

        public bool CheckAndExecProjectUpdate()
        {
            return false;
        }

        public bool ExecProjectUpdate(bool removeIECInterface)
        {
            return false;
        }
    }
}
