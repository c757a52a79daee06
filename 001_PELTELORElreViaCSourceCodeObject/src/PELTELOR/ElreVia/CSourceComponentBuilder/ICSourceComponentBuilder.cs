using System;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
	/// <summary>
	/// Target specific builder of a C component: configures the build, processes the M4 files,
	/// creates the dynamic object and opens the project in the external IDE.
	/// </summary>
	public interface ICSourceComponentBuilder
	{
		IBuildConfiguration BuildConfig { get; }

		void Configure(IBuildConfigurator configurator);

		void ProcessM4Files();

		byte[] CreateDynamicObject();

		string DynamicObjectFilename { get; }

		void OpenProjectInIDE();

		bool IDESupported { get; }

		event EventHandler IDEClosed;

		event EventHandler<SourceBuildMessageEventArgs> ShowBuildMessage;
	}

	public interface ICSourceComponentBuilder2 : ICSourceComponentBuilder
	{
		/// <summary>
		/// Name of the runtime component the dynamic object registers as.
		/// </summary>
		string ComponentName { get; }
	}

	/// <summary>
	/// Creates the builder for the target devices it accepts; found by the plug-in through
	/// the host's multiple-instances provider.
	/// </summary>
	public interface ICSourceComponentBuilderFactory
	{
		bool AcceptsDevice(IDeviceIdentification deviceId);

		ICSourceComponentBuilder Create(IDeviceIdentification deviceId);
	}

	public class SourceBuildMessageEventArgs : EventArgs
	{
		public SourceBuildMessageEventArgs(IMessage message)
		{
			Message = message;
		}

		public IMessage Message { get; private set; }
	}
}
