using System;
using System.Collections.Generic;
using System.Linq;

using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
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
            
            // Simulation supplies no modules, and returns an empty array rather than null. Own modules
            // count only while compiled (an uncompiled one has no object to download).
            return appContext.SimulationMode? 
                Array.Empty<ICComponentObject>(): 
                Common.GetAllComponentsInLibs(appContext.DeviceIdentification, appContext.ApplicationGuid)
                    .Concat(Common.GetAllCComponents(appContext.ProjectHandle, appContext.ApplicationGuid)
                        .Where(c => ((DeviceSpecificSourceComponent)c).ComponentObject.Compiled)).ToArray();
        } 

        /// <summary>
        /// Resets the compiled state of every C source component of the application, e.g. after a
        /// rename, because the dynamic object's file name contains the application name.
        /// </summary>
        public void CleanAllApplicationDynamicModules(Guid gdApplication) {
            int handle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            foreach (DeviceSpecificSourceComponent component in Common.GetAllCComponents(handle, gdApplication)) {
                IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToModify(component.ComponentObject.MetaObject);
                try {
                    ((CSourceComponentObject)metaObject.Object).ResetCompiled();
                }
                finally {
                    APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
                }
            }
        }

        /// <summary>
        /// All C source and library components of the primary project.
        /// </summary>
        public IEnumerable<ICComponentObjectCommon> GetAllDynamicModulesInProject() =>
            APEnvironment.ObjectMgrUtilities.GetAllObjects(APEnvironment.Engine.Projects.PrimaryProject.Handle, typeof(ICComponentObjectCommon))
                .OfType<ICComponentObjectCommon>().ToArray();


        /// <summary>
        /// Only components that also implement IDynamicModule are returned; the others are
        /// dropped.
        /// </summary>
        public IDynamicModule[] GetDynamicModules(Guid applicationGuid) =>
            GetAllApplicationDynamicModules(applicationGuid).OfType<IDynamicModule>().ToArray();
    }



}
