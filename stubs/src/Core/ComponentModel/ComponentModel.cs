// Stand-in of the ElreVia host IDE: component model (service registry, plug-in type lookup, dependency injection). Plain in-memory behaviour, not the host itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.Core.ComponentModel
{
	public interface IDependencyInjectable
	{
		void InjectionComplete();
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class InjectSingleInstanceAttribute : Attribute
	{
		public bool Shared { get; set; }
		public bool Optional { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class InjectMultipleInstancesAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Property)]
	public class InjectFrameFormAttribute : Attribute { }

	public interface ISharedSingleInstanceProvider<T>
	{
		T Value { get; }
	}

	public interface IMultipleInstancesProvider<T> : IEnumerable<T>
	{
		T CreateFirst();
	}

	public interface IWinFormWrapperProxy
	{
		IWinFormWrapper FrameForm { get; }
	}

	/// <summary>The host's component registry: services, plug-in assemblies, system instances.</summary>
	public class ComponentModel
	{
		public static ComponentModel Singleton { get; } = new ComponentModel();

		readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
		readonly List<Assembly> _plugIns = new List<Assembly>();
		readonly List<object> _systemInstances = new List<object>();

		/// <summary>The frame window dialogs are owned by; the host may set its main form here.</summary>
		public IWinFormWrapper FrameForm { get; set; } = new FrameFormWrapper();

		public void RegisterService(Type serviceType, object instance) => _services[serviceType] = instance;

		public object GetService(Type serviceType)
		{
			object o;
			if (_services.TryGetValue(serviceType, out o))
				return o;
			return _services.Values.FirstOrDefault(serviceType.IsInstanceOfType);
		}

		public void RegisterPlugIn(Assembly assembly)
		{
			if (!_plugIns.Contains(assembly))
				_plugIns.Add(assembly);
		}

		/// <summary>Concrete public-constructible classes implementing <paramref name="type"/>: host stand-in classes first, then plug-in assemblies.</summary>
		public IEnumerable<Type> FindTypes(Type type)
		{
			foreach (Assembly a in new[] { typeof(ComponentModel).Assembly }.Concat(_plugIns))
				foreach (Type t in GetTypes(a))
					if (type.IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
						&& t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
						yield return t;
		}

		/// <summary>The plug-in class carrying this TypeGuid, or null.</summary>
		public Type FindType(Guid typeGuid) =>
			_plugIns.Prepend(typeof(ComponentModel).Assembly).SelectMany(GetTypes)
				.FirstOrDefault(t => t.GetCustomAttribute<TypeGuidAttribute>(false)?.Guid == typeGuid);

		public object CreateInstance(Type t) => Activator.CreateInstance(t, true);

		public IEnumerable<T> CreateAll<T>() => FindTypes(typeof(T)).Select(t => (T)CreateInstance(t));

		/// <summary>Creates each [SystemInterface] class of the plug-ins once, then tells the new ones all are there.</summary>
		public void CreateSystemInstances()
		{
			var created = new List<object>();
			foreach (Type t in _plugIns.SelectMany(GetTypes))
				if (t.GetCustomAttribute<SystemInterfaceAttribute>(false) != null && !_systemInstances.Any(o => o.GetType() == t))
					created.Add(CreateInstance(t));
			_systemInstances.AddRange(created);
			foreach (var o in created.OfType<ISystemInstanceRequiresInitialization>())
				o.OnAllSystemInstancesAvailable();
		}

		public object GetSystemInstance(string name) =>
			_systemInstances.FirstOrDefault(o => o.GetType().GetCustomAttribute<SystemInterfaceAttribute>().Name == name);

		public void InjectDependencies(object target, Type type)
		{
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				object value = null;
				if (p.GetCustomAttribute<InjectSingleInstanceAttribute>() != null)
					value = Activator.CreateInstance(typeof(SharedProvider<>).MakeGenericType(p.PropertyType.GetGenericArguments()), this);
				else if (p.GetCustomAttribute<InjectMultipleInstancesAttribute>() != null)
					value = Activator.CreateInstance(typeof(MultipleProvider<>).MakeGenericType(p.PropertyType.GetGenericArguments()), this);
				else if (p.GetCustomAttribute<InjectFrameFormAttribute>() != null)
					value = new FrameFormProxy(this);
				else
					continue;
				p.GetSetMethod(true).Invoke(target, new[] { value });
			}
			(target as IDependencyInjectable)?.InjectionComplete();
		}

		static Type[] GetTypes(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
		}

		class SharedProvider<T> : ISharedSingleInstanceProvider<T>
		{
			readonly ComponentModel _cm;
			public SharedProvider(ComponentModel cm) { _cm = cm; }
			public T Value => (T)_cm.GetService(typeof(T));
		}

		class MultipleProvider<T> : IMultipleInstancesProvider<T>
		{
			readonly ComponentModel _cm;
			public MultipleProvider(ComponentModel cm) { _cm = cm; }
			public T CreateFirst() => _cm.CreateAll<T>().FirstOrDefault();
			public IEnumerator<T> GetEnumerator() => _cm.CreateAll<T>().GetEnumerator();
			IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		}

		class FrameFormProxy : IWinFormWrapperProxy
		{
			readonly ComponentModel _cm;
			public FrameFormProxy(ComponentModel cm) { _cm = cm; }
			public IWinFormWrapper FrameForm => _cm.FrameForm;
		}

		class FrameFormWrapper : IWinFormWrapper
		{
			public IntPtr Handle => IntPtr.Zero;
		}
	}
}
