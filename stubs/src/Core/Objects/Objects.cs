// Stand-in of the ElreVia host IDE: object contracts, persistence attributes and base classes. Plain in-memory behaviour, not the host itself.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Core.Objects
{
	public interface IObject
	{
		IMetaObject MetaObject { get; set; }
		IEmbeddedObject[] EmbeddedObjects { get; }
		bool AcceptsChildObject(Type childObjectType);
		bool AcceptsParentObject(IObject parentObject);
		int CheckRelationships(IObject parentObject, IObject[] childObjects);
		bool CanRename { get; }
		bool CheckName(string name);
		void HandleRenamed();
		Guid Namespace { get; }
		IUniqueIdGenerator UniqueIdGenerator { get; }
		string GetPositionText(long position);
		string GetContentString(ref long position, ref int length, bool word);
	}

	public interface IMetaObject
	{
		string Name { get; }
		Guid ObjectGuid { get; }
		Guid ParentObjectGuid { get; }
		int ProjectHandle { get; }
		Guid[] SubObjectGuids { get; }
		IObject Object { get; }
		bool IsToModify { get; }
		IObjectProperty GetProperty(Guid typeGuid);
		void AddProperty(IObjectProperty property);
	}

	public interface IMetaObject5 : IMetaObject { }

	public interface IMetaObjectStub
	{
		string Name { get; }
		Guid ObjectGuid { get; }
		Guid ParentObjectGuid { get; }
		int ProjectHandle { get; }
		Type ObjectType { get; }
		Guid[] SubObjectGuids { get; }
		IObjectProperty[] Properties { get; }
		IObjectProperty GetProperty(Guid typeGuid);
	}

	public interface IObjectProperty { }
	public interface IEmbeddedObject { }
	public interface IUniqueIdGenerator { }

	public class DefaultUniqueIdGenerator : IUniqueIdGenerator { }

	public interface IObjectFactory
	{
		bool AcceptsParentObject(IObject parentObject);
		IObject Create(string[] args);
		IObject Create();
		string Name { get; }
		string Description { get; }
		Icon SmallIcon { get; }
		Icon LargeIcon { get; }
		Type ObjectType { get; }
		Type[] EmbeddedObjectTypes { get; }
		Guid Namespace { get; }
		string ObjectBaseName { get; }
		void ObjectCreated(int projectHandle, Guid objectGuid);
		Control WizardPage { get; }
		Control ObjectNameControl { get; }
	}

	public interface IFolderObject : IObject { }

	public enum ProjectAttributes { Library }

	public interface IProject
	{
		int Handle { get; }
		string Path { get; }
		Guid Id { get; }
		ISVNode[] SelectedSVNodes { get; }
		bool HasAttribute(ProjectAttributes attribute);
	}

	public interface ISVNode
	{
		Guid ObjectGuid { get; }
		Type ObjectType { get; }
		ISVNode Parent { get; }
		IMetaObjectStub GetMetaObjectStub();
		IMetaObject GetObjectToRead();
		IMetaObject GetObjectToModify();
	}

	public interface IUndoManager
	{
		void AddAction(IUndoableAction action);
		void BeginCompoundAction(string description);
		void EndCompoundAction();
		bool InCompoundAction { get; }
	}

	public interface IUndoableAction
	{
		string Description { get; }
		object Undo();
		object Redo();
		bool Merge(IUndoableAction action);
	}

	public interface IUndoableAction2 : IUndoableAction
	{
		bool CheckUndo();
		bool CheckRedo();
	}

	/// <summary>Base of stored objects; a marker property as well, so any stored class can be a meta-object property.</summary>
	public class GenericObject2 : IObjectProperty
	{
		public virtual void AfterClone() { }
		public virtual void AfterDeserialize() { }
	}

	public enum DuplicationMethod { None, Shallow, Deep, Filter }

	[AttributeUsage(AttributeTargets.All)]
	public class StorageVersionAttribute : Attribute
	{
		public StorageVersionAttribute(string version) { Version = version; }
		public string Version { get; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class DefaultSerializationAttribute : Attribute
	{
		public DefaultSerializationAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class DefaultDuplicationAttribute : Attribute
	{
		public DefaultDuplicationAttribute(DuplicationMethod method) { Method = method; }
		public DuplicationMethod Method { get; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class StorageDefaultValueAttribute : Attribute
	{
		public StorageDefaultValueAttribute(object value) { Value = value; }
		public object Value { get; }
	}

	public class SearchableTextBlock
	{
		public string Text { get; set; }
		public long[] PositionIds { get; set; }
		public int[] PositionOffsets { get; set; }
	}

	public interface IFindReplace2
	{
		SearchableTextBlock[] GetSearchableTextBlocks();
		SearchableTextBlock[] GetSearchableTextBlocks(long position, int length);
		void Replace(long position, int length, string replacement);
	}

	/// <summary>Plain host object base: a name-only object with no children rules.</summary>
	public abstract class PlainObject : GenericObject2, IObject
	{
		public IMetaObject MetaObject { get; set; }
		public IEmbeddedObject[] EmbeddedObjects => new IEmbeddedObject[0];
		public virtual bool AcceptsChildObject(Type childObjectType) => true;
		public virtual bool AcceptsParentObject(IObject parentObject) => true;
		public int CheckRelationships(IObject parentObject, IObject[] childObjects) => 0;
		public bool CanRename => true;
		public bool CheckName(string name) => !string.IsNullOrEmpty(name);
		public void HandleRenamed() { }
		public Guid Namespace => Guid.Empty;
		public IUniqueIdGenerator UniqueIdGenerator => null;
		public string GetPositionText(long position) => string.Empty;
		public string GetContentString(ref long position, ref int length, bool word) => string.Empty;
	}

	public class FolderObject : PlainObject, IFolderObject { }

	/// <summary>Plain host factory base: creates TObject with its parameterless constructor.</summary>
	public abstract class PlainObjectFactory<TObject> : IObjectFactory where TObject : IObject, new()
	{
		public virtual bool AcceptsParentObject(IObject parentObject) => true;
		public virtual IObject Create(string[] args) => Create();
		public IObject Create() => new TObject();
		public string Name => typeof(TObject).Name;
		public string Description => Name;
		public Icon SmallIcon => null;
		public Icon LargeIcon => null;
		public Type ObjectType => typeof(TObject);
		public Type[] EmbeddedObjectTypes => Type.EmptyTypes;
		public Guid Namespace => Guid.Empty;
		public string ObjectBaseName => Name;
		public void ObjectCreated(int projectHandle, Guid objectGuid) { }
		public Control WizardPage => null;
		public Control ObjectNameControl => null;
	}
}
