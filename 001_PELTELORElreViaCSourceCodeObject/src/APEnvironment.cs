/*
 * Gives the C source code object static access to host services: the message service, engine,
 * object, language-model and device managers, and factories for build properties, folders, text
 * documents, POU and DUT factories and exporters. Every accessor reads through one lazily built
 * DependencyBag, which the component model fills when it is constructed. Shared single-instance
 * services are read through their provider's Value, while the Create methods call a
 * multiple-instances provider's CreateFirst.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ObjectManagerUtilities;

namespace PELTELOR.ElreVia.CSourceCodeObject {
    internal static class APEnvironment {
        /// <summary>
        /// The first read of any member that touches s_bag builds the DependencyBag and so runs
        /// dependency injection; later reads reuse that same bag.
        /// </summary>
        public static IMessageServiceWithKeys MessageService => s_bag.Value.MessageServiceProvider.Value;
        /// <summary>
        /// FrameForm comes through an injected proxy rather than a single-instance provider, so it
        /// is read as the proxy's FrameForm property.
        /// </summary>
        public static Core.Views.IWinFormWrapper FrameForm => s_bag.Value.FrameFormProxy.FrameForm;
        public static IEngine Engine => s_bag.Value.EngineProvider.Value;
        public static Core.Objects.IObjectManager8 ObjectMgr => s_bag.Value.ObjectMgrProvider.Value;
        public static IObjectManagerUtilities3 ObjectMgrUtilities => s_bag.Value.ObjectMgrUtilitiesProvider.Value;
        public static ILanguageModelManager30 LanguageModelMgr => s_bag.Value.LanguageModelMgrProvider.Value;
        /// <summary>
        /// This is backed by the only provider injected with Optional = true, so unlike the other
        /// services this value is read as possibly null, as the name says.
        /// </summary>
        public static IDeviceManager10 DeviceMgrOrNull => s_bag.Value.DeviceMgrProvider.Value;
        /// <summary>
        /// Unlike the properties above, this is a method: each call goes through the
        /// multiple-instances provider's CreateFirst instead of reading a shared Value.
        /// </summary>
        public static IDeviceCatalogue2 CreateFirstDeviceCatalogue() => s_bag.Value.DeviceCataloguesProvider.CreateFirst();
        public static IDeviceRepository DeviceRepository => s_bag.Value.DeviceRepositoryProvider.Value;
        public static Core.Messages.IMessageStorage MessageStorage => s_bag.Value.MessageStorageProvider.Value;
        public static Core.Compiler.ICompilerMessageCategory CompilerMessageCategory => s_bag.Value.CompilerMessageCategoryProvider.Value;
        public static Core.Online.IOnlineUIServices OnlineUIMgr => s_bag.Value.OnlineUIMgrProvider.Value;
        /// <summary>
        /// The system instance the host created; it stores itself here once all system instances exist.
        /// </summary>
        public static CSourceComponentEventWatcher CSourceComponentEventWatcher { get; internal set; }
        /// <summary>
        /// TypeGuid of the host's build property, the one CreateBuildProperty makes.
        /// </summary>
        public static readonly Guid BuildPropertyTypeGuid = new Guid("{4F3A1C2E-8B7D-4E11-9C55-0B1D2E3F4A51}");
        /// <summary>
        /// The GUID above identifies the type this creates; each call asks the provider again, and
        /// no result is cached here.
        /// </summary>
        public static IBuildProperty2 CreateBuildProperty() => s_bag.Value.BuildPropertiesProvider.CreateFirst();
        public static Core.Objects.IFolderObject CreateFolderObject() => s_bag.Value.FolderObjectsProvider.CreateFirst();
        public static TextDocument.ITextDocument CreateTextDocument() => s_bag.Value.TextDocumentsProvider.CreateFirst();
        /// <summary>
        /// The provider holds POUObject.IPOUObjectFactory instances, which are handed out here as
        /// the general Core.Objects.IObjectFactory; the DUT factory below works the same way.
        /// </summary>
        public static Core.Objects.IObjectFactory CreatePOUObjectFactory() => s_bag.Value.POUObjectFactoriesProvider.CreateFirst();
        public static Core.Objects.IObjectFactory CreateDUTObjectFactory() => s_bag.Value.DUTObjectFactoriesProvider.CreateFirst();
        public static LanguageModelUtilities.IRTSComponentExporter2 CreateRTSComponentExporter() => s_bag.Value.RTSComponentExportersProvider.CreateFirst();
        /// <summary>
        /// A new instance of every builder factory on each enumeration.
        /// </summary>
        public static IEnumerable<ICSourceComponentBuilderFactory> ComponentBuilderFactories => s_bag.Value.ComponentBuilderFactoriesProvider;
        /// <summary>
        /// Lazy&lt;T&gt; built with only a factory uses its default thread-safe mode, so concurrent
        /// first accesses still build a single DependencyBag. BuildPropertyTypeGuid and
        /// CSourceComponentEventWatcher do not go through it.
        /// </summary>
        static Lazy<DependencyBag> s_bag =  new Lazy<DependencyBag>(() => new DependencyBag());
    }

    /// <summary>
    /// Holds the provider handles that the component model injects. Each property starts as null!
    /// and gets its value through its private setter during injection, as directed by its
    /// attribute.
    /// </summary>
    internal class DependencyBag : IDependencyInjectable {
        /// <summary>
        /// GetType() passes the runtime type, whose attributed properties are the injection
        /// targets; this runs before APEnvironment reads any property of the bag.
        /// </summary>
        public DependencyBag() => Core.ComponentModel.ComponentModel.Singleton.InjectDependencies(this, GetType());

        /// <summary>
        /// Nothing is done after injection; the providers are used as they were set.
        /// </summary>
        public void InjectionComplete() { }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageServiceWithKeys> MessageServiceProvider { get; private set; } = null!;

        [InjectFrameForm]
        public IWinFormWrapperProxy FrameFormProxy { get; private set; } = null!;

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEngine> EngineProvider  { get; private set; } = null!;

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<Core.Objects.IObjectManager8> ObjectMgrProvider { get; private set; } = null!;

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManagerUtilities3> ObjectMgrUtilitiesProvider { get; private set; } = null!;

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelManager30> LanguageModelMgrProvider { get; private set; } = null!;

        [InjectSingleInstance(Shared = true, Optional = true)]
        public ISharedSingleInstanceProvider<IDeviceManager10> DeviceMgrProvider { get; private set; } = null!;

        [InjectMultipleInstances]
        public IMultipleInstancesProvider<IDeviceCatalogue2> DeviceCataloguesProvider { get; private set; } = null!;

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDeviceRepository> DeviceRepositoryProvider { get; private set; } = null!;

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<Core.Messages.IMessageStorage> MessageStorageProvider { get; private set; } = null!;

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<Core.Compiler.ICompilerMessageCategory> CompilerMessageCategoryProvider { get; private set; } = null!;

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<Core.Online.IOnlineUIServices> OnlineUIMgrProvider { get; private set; } = null!;

        [InjectMultipleInstances]
        public IMultipleInstancesProvider<IBuildProperty2> BuildPropertiesProvider { get; private set; } = null!;

        [InjectMultipleInstances]
        public IMultipleInstancesProvider<Core.Objects.IFolderObject> FolderObjectsProvider { get; private set; } = null!;

        [InjectMultipleInstances]
        public IMultipleInstancesProvider<TextDocument.ITextDocument> TextDocumentsProvider { get; private set; } = null!;

        [InjectMultipleInstances]
        public IMultipleInstancesProvider<POUObject.IPOUObjectFactory> POUObjectFactoriesProvider { get; private set; } = null!;

        [InjectMultipleInstances]
        public IMultipleInstancesProvider<DUTObject.IDUTObjectFactory> DUTObjectFactoriesProvider { get; private set; } = null!;

        [InjectMultipleInstances]
        public IMultipleInstancesProvider<LanguageModelUtilities.IRTSComponentExporter2> RTSComponentExportersProvider { get; private set; } = null!;

        /// <summary>
        /// APEnvironment.ComponentBuilderFactories returns this provider itself as an enumerable,
        /// so each enumeration goes straight to it.
        /// </summary>
        [InjectMultipleInstances]
        public IMultipleInstancesProvider<ICSourceComponentBuilderFactory> ComponentBuilderFactoriesProvider { get; private set; } = null!;
    }
}
