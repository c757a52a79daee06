/*
 * Gives the component static access to shared platform services. A single, lazily created
 * DependencyBag has its provider properties filled by the component model, and each static
 * property reads through the matching provider on every access. The message service, engine,
 * option storage, object manager and device repository come from shared single-instance providers;
 * the frame form comes through a proxy.
 */
using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.ExceptionHandling;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Compiler;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.DeviceObject;


namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
  internal static class APEnvironment
  {
    /// <summary>
    /// Lazy defers injection until the first service is requested; with the default thread-safety
    /// mode, the bag is built only once even if several threads ask at the same time.
    /// </summary>
    private static Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => new DependencyBag());

    public static IMessageServiceWithKeys MessageService
    {
      get { return s_bag.Value.MessageServiceProvider.Value; }
    }

    public static IWinFormWrapper FrameForm
    {
      get { return s_bag.Value.FrameFormProxy.FrameForm; }
    }

    public static IEngine Engine
    {
      get { return s_bag.Value.EngineProvider.Value; }
    }

    public static IOptionStorage OptionStorage
    {
      get { return s_bag.Value.OptionStorageProvider.Value; }
    }

    public static IObjectManager8 ObjectMgr
    {
      get { return s_bag.Value.ObjectMgrProvider.Value; }
    }

    public static IDeviceRepository DeviceRepository
    {
      get { return s_bag.Value.DeviceRepositoryProvider.Value; }
    }
  }

  /// <summary>
  /// The constructor fills the members by injection, as in the plug-in's own bag.
  /// </summary>
  internal class DependencyBag : IDependencyInjectable
  {
    public DependencyBag()
    {
      // Passing GetType() lets the component model inject into the properties marked with the
      // Inject attributes below; those properties stay null until this call fills them.
      Core.ComponentModel.ComponentModel.Singleton.InjectDependencies(this, GetType());
    }

    public void InjectionComplete() { }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IMessageServiceWithKeys> MessageServiceProvider { get; private set; }

    [InjectFrameForm]
    public IWinFormWrapperProxy FrameFormProxy { get; private set; }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IObjectManager8> ObjectMgrProvider { get; private set; }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IDeviceRepository> DeviceRepositoryProvider { get; private set; }
  }
}
