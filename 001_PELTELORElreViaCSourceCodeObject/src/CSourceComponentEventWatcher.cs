/*
 * Keeps the compiled dynamic modules of C source components in step with compiles and renames.
 * When all system instances exist, the watcher registers itself in APEnvironment and subscribes to
 * the language model manager's before- and after-compile events and to the object manager's rename
 * event. Before a compile, components that need a rebuild have their compiled state reset. After a
 * compile, out-of-date components are built and their results stored, then library components are
 * checked for clashing file names. SuspendBuilding and ResumeBuilding detach and reattach the same
 * three handlers.
 */
using System;
using System.Linq;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Compiler;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.Utilities;


namespace PELTELOR.ElreVia.CSourceCodeObject
{
    [SystemInterface("PELTELOR.ElreVia.CSourceCodeObject.CSourceComponentEventWatcher")]
    [TypeGuid("{9AAF288B-F1AD-4EFE-9B62-A230CF967ED0}")]
    class CSourceComponentEventWatcher : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Runs only after all system instances exist, so the managers that AttachEvents subscribes
        /// to are already available.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            APEnvironment.CSourceComponentEventWatcher = this;
            this.AttachEvents();
        }

        private void AttachEvents()
        {
            APEnvironment.LanguageModelMgr.BeforeCompile += OnLanguageModelMgr_BeforeCompile;
            APEnvironment.LanguageModelMgr.AfterCompile += OnLanguageModelMgr_AfterCompile;
            APEnvironment.ObjectMgr.ObjectRenamed += OnObjectRenamed;
        }

        private void DetachEvents()
        {
            APEnvironment.LanguageModelMgr.BeforeCompile -= OnLanguageModelMgr_BeforeCompile;
            APEnvironment.LanguageModelMgr.AfterCompile -= OnLanguageModelMgr_AfterCompile;
            APEnvironment.ObjectMgr.ObjectRenamed -= OnObjectRenamed;
        }

        /// <summary>
        /// Must be paired with ResumeBuilding. With standard event accessors, a Resume without a
        /// prior Suspend subscribes each handler a second time, and every event then runs it twice.
        /// </summary>
        internal void SuspendBuilding()
        {
            DetachEvents();
        }

        internal void ResumeBuilding()
        {
            AttachEvents();
        }

        private void OnLanguageModelMgr_BeforeCompile(object sender, CompileEventArgs e)
        {
            // Compile events without an application GUID are ignored.
            if (e.ApplicationGuid == Guid.Empty)
            {
                return;
            }

            // The context always uses the primary project's handle, whichever project raised the
            // event.
            var ctx = new ApplicationContext(APEnvironment.Engine.Projects.PrimaryProject.Handle, e.ApplicationGuid);
            if (ctx.IsApplicationWithCComponent())
            {
                // Without a component builder nothing can be rebuilt, so the compiled state of
                // every component is left as it is.
                if (!ctx.IsComponentBuilderAvailable())
                {
                    return;
                }

                var components = Common.GetAllCComponents(ctx.ProjectHandle, ctx.ApplicationGuid);
                foreach (var cmpInterface in components)
                {
                    // Every entry from GetAllCComponents must be a DeviceSpecificSourceComponent,
                    // otherwise the cast throws out of the handler.
                    var component = ((DeviceSpecificSourceComponent)cmpInterface).ComponentObject;

                    if (component.NeedsRebuild()) // This shortcut is important to avoid marking each dynamic library as modified although nothing changed.
                    {
                        IMetaObject metaObject = null;
                        try
                        {
                            // There is no catch here: an exception from fetching or resetting
                            // leaves the handler, after finally has written back whatever object
                            // was obtained.
                            metaObject = APEnvironment.ObjectMgr.GetObjectToModify(component.MetaObject);
                            (metaObject.Object as CSourceComponentObject).ResetCompiled();
                        }
                        finally
                        {
                            // We have to set the modified object back only if it was obtained successfully, because the metaObject can be null
                            if (metaObject != null)
                            {
                                APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
                            }
                        }
                    }
                }
            }
        }

        private void OnLanguageModelMgr_AfterCompile(object sender, CompileEventArgs e)
        {
            if (e.ApplicationGuid == Guid.Empty)
            {
                return;
            }

            // Building is skipped when the language model has no compile context for this
            // application.
            var cmplCtx = APEnvironment.LanguageModelMgr.GetCompileContext(e.ApplicationGuid);
            if (cmplCtx == null)
            {
                return; // There should always be a compile context; but let's protect ourself from NPE
            }

            var ctx = new ApplicationContext(APEnvironment.Engine.Projects.PrimaryProject.Handle, e.ApplicationGuid);

            // One lengthy-operation progress spans both the building and the library check, and it
            // is finished after both have run.
            var progress = APEnvironment.Engine.StartLengthyOperation();
            CompileSourceModulesInApplication(progress, ctx);
            // The name-conflict check is not gated by the C component or builder checks, so it
            // runs for every application that has a compile context.
            CheckLibModulesForNameConflicts(ctx);
            progress.Finish();
        }

        private static void CompileSourceModulesInApplication(IProgressCallback progress, ApplicationContext context)
        {
            if (context.IsApplicationWithCComponent())
            {
                if (!context.IsComponentBuilderAvailable())
                {
                    return;
                }

                var components = Common.GetAllCComponents(context.ProjectHandle, context.ApplicationGuid);
                // The task length is the component count, and TaskProgress receives the index
                // before it is incremented. With 3 components it reports 0, 1 and 2.
                progress.NextTask(Strings.ProgressBuildingCSourceModule, components.Count(), null);
                int progressCounter = 0;
                // Earlier C component messages are cleared once per build pass, before any module
                // is processed.
                APEnvironment.MessageStorage.ClearMessages(CComponentMessageCategory.Singleton);
                foreach (var cmpInterface in components)
                {
                    var component = ((DeviceSpecificSourceComponent)cmpInterface).ComponentObject;

                    progress.TaskProgress(Strings.ProgressBuildingCSourceModule, progressCounter++);
                    // ATTENTION: No OH to Modify here in case of crashes. Its faster to do the restore once from the AfterOpenProject event.
                    var moduleMetaObject = component.MetaObject;
                    // When the folder structure had to be restored, the module is read again so
                    // that the builder works on the updated object and not on the earlier
                    // reference.
                    if (ComponentObjectUtilities.CheckAndRestoreFolderStructure(moduleMetaObject))
                    {
                        moduleMetaObject = APEnvironment.ObjectMgr.GetObjectToRead(moduleMetaObject.ProjectHandle, moduleMetaObject.ObjectGuid);
                        component = (CSourceComponentObject)moduleMetaObject.Object;
                    }
                    // A new temporary work folder is made for each component. Delete is reached
                    // only on the out-of-date path, when CompileAndLink returns without throwing.
                    var tempFolder = new TemporaryWorkFolder(string.Empty);
                    var builder = new ComponentBuilder(component, tempFolder);
                    if (!builder.IsUpToDate())
                    {
                        try
                        {
                            // A false result leaves the stored compiled state untouched. Only a
                            // successful build writes back the dynamic object, its file name and
                            // the component name.
                            if (builder.CompileAndLink())
                            {
                                IMetaObject metaObject = null;
                                try
                                {
                                    metaObject = APEnvironment.ObjectMgr.GetObjectToModify(component.MetaObject);
                                    string componentName = string.Empty;
                                    // Only builders that implement ICSourceComponentBuilder2
                                    // supply a component name; for any other builder the name
                                    // stored is empty.
                                    if (builder.TargetBuilder is ICSourceComponentBuilder2)
                                    {
                                        componentName = ((ICSourceComponentBuilder2)builder.TargetBuilder).ComponentName;
                                    }
                                    (metaObject.Object as CSourceComponentObject).SetCompiled(
                                        builder.DynamicObject, builder.TargetBuilder.DynamicObjectFilename, componentName);
                                }
                                finally
                                {
                                    if (metaObject != null)
                                    {
                                        APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
                                    }
                                }
                            }
                            tempFolder.Delete();
                        }
                        catch // Intentionally not visible to user; as he should repair the build environment; instead build the software as far as possible
                        {
                        }
                    }
                }
            }
        }

        private static void CheckLibModulesForNameConflicts(ApplicationContext ctx)
        {
            // Finds library components in different libraries that share a file name.
            var libComponents = Common.GetAllComponentsInLibs(ctx.DeviceIdentification, ctx.ApplicationGuid);

            // Maps each file name to the first library identifier seen with it. Each later
            // component with the same file name adds one error naming that first library and its
            // own. Example: libraries A, B and C that all contain x.c produce two errors, A with B
            // and A with C.
            var filenameCollector = new LDictionary<string, string>();
            foreach (var libComponent in libComponents)
            {
                // Each entry must implement ICComponentObject2 and also be a
                // DeviceSpecificLibraryComponent, otherwise one of the casts throws.
                var filename = ((ICComponentObject2)libComponent).Filename;
                var libIdentifier = ((DeviceSpecificLibraryComponent)libComponent).LibraryIdentifier;
                string otherLibIdentifier = string.Empty;
                if (filenameCollector.TryGetValue(filename, out otherLibIdentifier))
                {
                    // Conflicts go to the compiler message category, not to
                    // CComponentMessageCategory, which is the category cleared during building.
                    APEnvironment.MessageStorage.AddMessage(APEnvironment.CompilerMessageCategory,
                                                            new LibConflictMessage(string.Format(Strings.Err_LibsContainSameFilename, otherLibIdentifier, libIdentifier),
                                                                                   Severity.Error));
                }
                else
                {
                    filenameCollector[filename] = libIdentifier;
                }
            }
        }

        /// <summary>
        /// Renaming an application that contains C components cleans all of that application's
        /// dynamic modules. A renamed C code module resets itself in HandleRenamed.
        /// </summary>
        private static void OnObjectRenamed(object sender, ObjectRenamedEventArgs e)
        {
            // Only objects whose type implements IApplicationObject are handled; renames of any
            // other object are ignored here.
            var objStub = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            if (typeof(PELTELOR.ElreVia.ApplicationObject.IApplicationObject).IsAssignableFrom(objStub.ObjectType))
            {
                var ctx = new ApplicationContext(e.ProjectHandle, e.ObjectGuid);
                if (ctx.IsApplicationWithCComponent())
                {
                    new CSourceComponentManager().CleanAllApplicationDynamicModules(e.ObjectGuid);
                }
            }
        }
    }

    /// <summary>
    /// An error text with no location: position -1, zero length and offset, an empty object GUID
    /// and project handle -1, so it is bound to no object or text position.
    /// </summary>
    [TypeGuid("{F96A6A55-EF5F-4460-AFB0-5610438616C1}")]
    public class LibConflictMessage : IMessage
    {
        private string _stMessage;
        private Severity _severity;

        /// <summary>
        /// Leaves the text null and the severity at its default value.
        /// </summary>
        internal LibConflictMessage() { }
        public LibConflictMessage(string stMessage, Severity severity)
        {
            _stMessage = stMessage;
            _severity = severity;
        }

        public short Length
        {
            get { return 0; }
        }

        public long Position
        {
            get { return -1; }
        }

        public Severity Severity
        {
            get { return _severity; }
        }

        public Guid ObjectGuid
        {
            get { return Guid.Empty; }
        }

        public short PositionOffset
        {
            get { return 0; }
        }

        public string Text
        {
            get { return _stMessage; }
        }

        public int ProjectHandle
        {
            get { return -1; }
        }

    }

    /// <summary>
    /// Categories used to show C-Component related messages
    /// </summary>
    [TypeGuid("{9A3CDC54-E654-44F7-A21A-8ABB381C5860}")]
    public class CComponentMessageCategory : IMessageCategory
    {
        /// <summary>
        /// The instance passed to ClearMessages before each build pass.
        /// </summary>
        public static readonly CComponentMessageCategory Singleton = new CComponentMessageCategory();

        public System.Drawing.Icon Icon
        {
            get { return null; }
        }

        public string Text
        {
            get { return Strings.ComponentObjectName; }
        }
    }
}
