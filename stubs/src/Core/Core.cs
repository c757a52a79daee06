// Stand-in of the ElreVia host IDE: engine and message service contracts. Plain in-memory behaviour, not the host itself.
using System;
using System.Drawing;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.Core
{
	public interface IEngine
	{
		IProjectManager Projects { get; }
		IResourceManager ResourceManager { get; }
		IProgressCallback StartLengthyOperation();
		object InvokeInPrimaryThread(Delegate method, object[] args, bool wait);
	}

	public interface IProjectManager
	{
		IProject PrimaryProject { get; }
		IProject[] Projects { get; }
	}

	public interface IResourceManager
	{
		Icon GetIcon(Type type, string name);
		string GetString(Type type, string name);
	}

	public interface IMessageServiceWithKeys
	{
		void Error(string message, string key);
		void Error(string message, string key, Exception exception);
		void Information(string message, string key);
	}

	public interface IProgressCallback
	{
		void NextTask(string task, int steps, string unit);
		void TaskProgress(string text);
		void TaskProgress(string text, int step);
		void Finish();
		bool Aborting { get; }
	}

	public interface IProgressCallback2 : IProgressCallback { }
}
