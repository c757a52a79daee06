// Stand-in of the ElreVia host IDE: engine (projects, resources, lengthy operations). Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Workspace;

namespace PELTELOR.ElreVia.Core.Engine
{
	public class Engine : IEngine, IProjectManager, IResourceManager
	{
		readonly List<IProject> _projects = new List<IProject>();
		readonly System.Collections.Concurrent.ConcurrentQueue<Action> _posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();

		public IProjectManager Projects => this;
		public IResourceManager ResourceManager => this;
		public IProject PrimaryProject { get; set; }
		IProject[] IProjectManager.Projects => _projects.ToArray();

		public void AddProject(Project project)
		{
			_projects.Add(project);
			PrimaryProject = project;
		}

		/// <summary>The icon embedded in the type's assembly under this manifest resource name (null if none).</summary>
		public Icon GetIcon(Type type, string name)
		{
			using (Stream s = type.Assembly.GetManifestResourceStream(name))
				return s == null ? null : new Icon(s);
		}

		public string GetString(Type type, string name) => new System.Resources.ResourceManager(type).GetString(name);

		public IProgressCallback StartLengthyOperation() => new ProgressCallback();

		/// <summary>With wait, runs the call at once on the calling thread (the console host has no message loop to post to), then
		/// lets that thread handle the messages of the windows the call closed. Without wait, the call is only posted: it runs
		/// when the host next runs its posted calls (RunPosted).</summary>
		public object InvokeInPrimaryThread(Delegate method, object[] args, bool wait)
		{
			if (!wait)
			{
				_posted.Enqueue(() => method.DynamicInvoke(args));
				return null;
			}
			object result = method.DynamicInvoke(args);
			System.Windows.Forms.Application.DoEvents();
			return result;
		}

		/// <summary>Host side: runs the calls posted without wait, as the host's message loop does once it is free.</summary>
		public void RunPosted()
		{
			while (_posted.TryDequeue(out Action call))
				call();
		}

		class ProgressCallback : IProgressCallback2
		{
			public void NextTask(string task, int steps, string unit) => Console.WriteLine(task);
			public void TaskProgress(string text) { }
			public void TaskProgress(string text, int step) { }
			public void Finish() { }
			public bool Aborting => false;
		}
	}
}
