using System;
using System.Linq;

using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Online;

namespace PELTELOR.ElreVia.CSourceCodeObject {

    [TypeGuid("{FE123F62-4299-4EDC-8193-2989F0342CC3}")]
    public class CSourceComponentManager : ICSourceComponentManager, IDynamicModuleProvider {

        public CSourceComponentManager() {
        }


        public ICComponentObject[] GetAllApplicationDynamicModules(Guid gdApplication) {

            // The application is always resolved within the primary project, whichever project is
            // open alongside it.
            var appContext = new ApplicationContext(
                APEnvironment.Engine.Projects.PrimaryProject.Handle,
                gdApplication
            ); 
            
            // Simulation supplies no modules, and returns an empty array rather than null.
            return appContext.SimulationMode? 
                Array.Empty<ICComponentObject>(): 
                Common.GetAllComponentsInLibs(appContext.DeviceIdentification, appContext.ApplicationGuid).ToArray();
        } 


        /// <summary>
        /// Only library components that also implement IDynamicModule are returned; the others are
        /// dropped.
        /// </summary>
        public IDynamicModule[] GetDynamicModules(Guid applicationGuid) =>
            GetAllApplicationDynamicModules(applicationGuid).OfType<IDynamicModule>().ToArray();
    }



}
