// Stand-in of the ElreVia host IDE: view and editor contracts. Plain in-memory behaviour, not the host itself.
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.Core.Views
{
	public interface IWinFormWrapper : IWin32Window { }

	[Flags]
	public enum DockingPosition { Float = 1, Tabbed = 2, Document = 4 }

	public interface IEditor
	{
		int ProjectHandle { get; }
		Guid ObjectGuid { get; }
		void SetObject(int projectHandle, Guid objectGuid);
		void Reload();
		void Save(bool commit);
		IMetaObject GetObjectToRead();
		IMetaObject GetObjectToModify();
	}

	public interface IView
	{
		Control Control { get; }
		Control[] Panes { get; }
		string Caption { get; }
		string Description { get; }
		Icon SmallIcon { get; }
		Icon LargeIcon { get; }
		DockingPosition DefaultDockingPosition { get; }
		DockingPosition PossibleDockingPositions { get; }
		bool CanExecuteStandardCommand(Guid command);
		void ExecuteStandardCommand(Guid command);
	}

	public interface IEditorView : IView, IEditor
	{
		IEditor Editor { get; }
		void Mark(long position, int length, object tag);
		void UnmarkAll(object tag);
		void Select(long position, int length);
		void GetSelection(out long position, out int length);
		int ComparePositions(long position1, long position2);
	}

	public interface IEditorViewFactory
	{
		string Name { get; }
		string Description { get; }
		Icon SmallIcon { get; }
		Icon LargeIcon { get; }
		bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes);
	}

	public interface IModelessEditorViewFactory : IEditorViewFactory
	{
		IEditorView Create();
	}

	public interface IPropertiesEditorView : IEditor
	{
		void Initialize(IEditor editor);
		Control Control { get; }
	}

	public interface IPropertiesEditorViewFactory : IEditorViewFactory
	{
		IPropertiesEditorView Create(IMetaObjectStub stub);
	}
}
