using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ObjectManagerUtilities;

namespace PELTELOR.ElreVia.CSourceCodeObject {
    /// <summary>
    /// Gives shared access to environment services. The bag is built and injected on first use of
    /// any member, and each property reads its provider again on every access.
    /// </summary>
    internal static class APEnvironment {
        public static IMessageServiceWithKeys MessageService => s_bag.Value.MessageServiceProvider.Value;
        public static Core.Views.IWinFormWrapper FrameForm => s_bag.Value.FrameFormProxy.FrameForm;
        public static IEngine Engine => s_bag.Value.EngineProvider.Value;
        public static Core.Objects.IObjectManager8 ObjectMgr => s_bag.Value.ObjectMgrProvider.Value;
        public static IObjectManagerUtilities3 ObjectMgrUtilities => s_bag.Value.ObjectMgrUtilitiesProvider.Value;
        public static ILanguageModelManager30 LanguageModelMgr => s_bag.Value.LanguageModelMgrProvider.Value;
        /// <summary>
        /// Its provider is injected as optional, so this can be null when no device manager is
        /// present. Callers must check.
        /// </summary>
        public static IDeviceManager10 DeviceMgrOrNull => s_bag.Value.DeviceMgrProvider.Value;
        /// <summary>
        /// Goes through the multiple-instance provider on every call; nothing is cached here.
        /// </summary>
        public static IDeviceCatalogue2 CreateFirstDeviceCatalogue() => s_bag.Value.DeviceCataloguesProvider.CreateFirst();
        public static IDeviceRepository DeviceRepository => s_bag.Value.DeviceRepositoryProvider.Value;
        /// <summary>
        /// Lazy's default mode is thread-safe, so concurrent first accesses still inject only once.
        /// </summary>
        static Lazy<DependencyBag> s_bag =  new Lazy<DependencyBag>(() => new DependencyBag());
    }

    /// <summary>
    /// The constructor fills the members by injection; null! marks them as set there, not at
    /// declaration.
    /// </summary>
    internal class DependencyBag : IDependencyInjectable {
        public DependencyBag() => Core.ComponentModel.ComponentModel.Singleton.InjectDependencies(this, GetType());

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
    }
}
