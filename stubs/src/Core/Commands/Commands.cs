// Stand-in of the ElreVia host IDE: command contracts and the standard edit command guids. Plain in-memory behaviour, not the host itself.
using System;
using System.Drawing;

namespace PELTELOR.ElreVia.Core.Commands
{
	public interface IStandardCommand
	{
		string[] CreateBatchArguments();
		void AddedToUI();
		void RemovedFromUI();
		Guid Category { get; }
		string Name { get; }
		string Description { get; }
		string ToolTipText { get; }
		Icon SmallIcon { get; }
		Icon LargeIcon { get; }
		bool Enabled { get; }
		bool IsVisible(bool contextMenu);
		string[] BatchCommand { get; }
		void ExecuteBatch(string[] arguments);
	}

	public interface ICommandCategory
	{
		string Text { get; }
		string Description { get; }
	}

	public class BatchTooManyArgumentsException : Exception
	{
		public BatchTooManyArgumentsException(string[] command, int given, int allowed)
			: base(string.Format("{0}: {1} arguments given, at most {2} allowed", string.Join(" ", command), given, allowed)) { }
	}

	public static class StandardCommandGuids
	{
		public static readonly Guid Undo = new Guid("{A1E0C001-0000-4000-8000-0000000000E1}");
		public static readonly Guid Redo = new Guid("{A1E0C001-0000-4000-8000-0000000000E2}");
		public static readonly Guid Cut = new Guid("{A1E0C001-0000-4000-8000-0000000000E3}");
		public static readonly Guid Copy = new Guid("{A1E0C001-0000-4000-8000-0000000000E4}");
		public static readonly Guid Paste = new Guid("{A1E0C001-0000-4000-8000-0000000000E5}");
		public static readonly Guid Delete = new Guid("{A1E0C001-0000-4000-8000-0000000000E6}");
		public static readonly Guid SelectAll = new Guid("{A1E0C001-0000-4000-8000-0000000000E7}");
	}
}
