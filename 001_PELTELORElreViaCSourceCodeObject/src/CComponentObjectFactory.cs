using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using resource = PELTELOR.ElreVia.CSourceCodeObject.Resources.Resources;
using ApplicationContext = PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding.ApplicationContext;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	/// <summary>
	/// Object factory for a C source component object.
	/// </summary>
	[TypeGuid("{F1CC1B46-63D1-436D-857D-5EF87B49D7C0}")]
	public class CComponentObjectFactory : IObjectFactory
	{
		/// <summary>
		/// This single wizard instance backs both WizardPage and ObjectNameControl, and
		/// ObjectCreated reads the user's path and auto-update choice from this same instance after
		/// the object is stored.
		/// </summary>
		private CComponentWizardDialog _wizardDialog = new CComponentWizardDialog();

		#region IObjectFactory Member

		/// <summary>
		/// Checks if the given parent object is accepted.
		/// </summary>
		/// <param name="parentObject">Parent object.</param>
		/// <returns>Returns <code>true</code>, if the given parent object is accepted, <code>false</code> otherwise.</returns>
		public bool AcceptsParentObject(IObject parentObject)
		{
			// Components are allowed only at application
			if (!(parentObject is IApplicationObject))
				return false;

			// Check target system
			ApplicationContext context = new ApplicationContext(parentObject.MetaObject.ProjectHandle,
																parentObject.MetaObject.ObjectGuid);
			// Even under an application, the component is offered only when that application's
			// target system has a component builder.
			return context.IsComponentBuilderAvailable();
		}

		/// <summary>
		/// Creates and returns a new instance of the object.
		/// </summary>
		/// <param name="stBatchArguments">Ignored.</param>
		/// <returns>Returns the new object instance.</returns>
		public IObject Create(string[] stBatchArguments)
		{
			// Batch arguments do not change anything; batch creation yields the same empty object
			// as interactive creation.
			return Create();
		}

		/// <summary>
		/// Creates and returns a new instance of the object.
		/// </summary>
		/// <returns>Returns the new object instance.</returns>
		public IObject Create()
		{
			return new CSourceComponentObject();
		}

		/// <summary>
		/// Returns a name of the object represented by this factory.
		/// </summary>
		public string Name
		{
			get { return Strings.ComponentObjectName; }
		}

		/// <summary>
		/// Returns a short description of the object represented by this factory.
		/// </summary>
		public string Description
		{
			get { return Strings.ComponentObjectDescription; }
		}

		/// <summary>
		/// Returns an icon for the list view.
		/// </summary>
		public Icon SmallIcon
		{
			get { return resource.CComponent; }
		}

		/// <summary>
		/// Returns an icon for the tree view.
		/// </summary>
		public Icon LargeIcon
		{
			get { return SmallIcon; }
		}

		/// <summary>
		/// Returns the type of the controlled object.
		/// </summary>
		public Type ObjectType
		{
			get { return typeof(CSourceComponentObject); }
		}

		/// <summary>
		/// Returns types of embedded objects.
		/// </summary>
		public Type[] EmbeddedObjectTypes
		{
			get { return null; }
		}

		/// <summary>
		/// Returns a guid that identifies the namespace of the object.
		/// </summary>
		public Guid Namespace
		{
			get { return Common.GUID_POUNAMESPACE; }
		}

		/// <summary>
		/// Returns a name which is used as the base name for the object name when creating an instance of the object.
		/// </summary>
		public string ObjectBaseName
		{
			get { return Strings.ComponentObjectName; }
		}

		/// <summary>
		/// Allows objects to continue initialization after they were stored for the first time.
		/// </summary>
		/// <param name="nProjectHandle">The handle of the project.</param>
		/// <param name="guidObject">The guid of the created object.</param>
		public void ObjectCreated(int nProjectHandle, Guid guidObject)
		{
			// Without a project structure there is nowhere to add the folders, so nothing is set
			// up and no compound action is opened.
			IProjectStructure projStructure = APEnvironment.ObjectMgr.GetProjectStructure(nProjectHandle);
			if (projStructure == null)
				return;

			// All steps below form one compound action, and EndCompoundAction in the finally block
			// closes it on every path, including exceptions.
			Common.BeginCompoundAction(Strings.CompoundActCreateCSourceCmp);

			IMetaObject mo = null;
			try
			{
				// The component stays held for modification until SetObject; the finally block
				// releases it if an exception left it held.
				mo = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, guidObject);
				CSourceComponentObject co = (CSourceComponentObject)mo.Object;
				co.EnableAutoUpdate = _wizardDialog.EnableAutoUpdate;
				IPSNode2 objectNode = projStructure.FindNode(guidObject, true) as IPSNode2;

				// create the folder structure
				IFolderObject sourceFolderObject = APEnvironment.CreateFolderObject();
				IFolderObject interfaceFolderObject = APEnvironment.CreateFolderObject();
				IFolderObject extensionFolderObject = APEnvironment.CreateFolderObject();

				// The folder guids are stored on the component before the nodes are added, so
				// AddNode and later AddProperties address the same folders.
				co.SourceFolder = Guid.NewGuid();
				co.InterfaceFolder = Guid.NewGuid();
				co.ExtensionsFolder = Guid.NewGuid();
				
				objectNode.AddNode(co.SourceFolder, sourceFolderObject, Strings.FolderNameSources, -1);
				objectNode.AddNode(co.InterfaceFolder, interfaceFolderObject, Strings.FolderNameInterface, -1);
				objectNode.AddNode(co.ExtensionsFolder, extensionFolderObject, Strings.FolderNameExtensions, -1);

				// The import runs only after the folder guids are set on the component meta object
				// it is given.
				ProjectSourceHandlerCommon.ImportProjectFromDisk(_wizardDialog.SelectedProjectPath, mo);
				co.ProjectSourceFolder = _wizardDialog.SelectedProjectPath;

				// commit changes to Component
				if (mo != null)
					APEnvironment.ObjectMgr.SetObject(mo, true);

				// add node properties at the folders for import as directory feature
				if (mo != null)
					AddProperties(nProjectHandle, objectNode.GetObject(false));
			}
			finally
			{
				// Releases the component if it is still held for modification, e.g. after an
				// exception in an earlier step.
				if (mo != null && mo.IsToModify)
					APEnvironment.ObjectMgr.SetObject(mo, false);

				Common.EndCompoundAction();
			}
		}

		/// <summary>
		/// Adds properties to special folders. Existing properties will be overwritten.
		/// </summary>
		private void AddProperties(int nProjectHandle, IObject componentObject)
		{
			// Each folder is opened, tagged and committed separately, and a folder that is not an
			// IMetaObject5 is skipped. An existing property of the same type is overwritten.
			CSourceComponentObject component = (CSourceComponentObject)componentObject;
			StructuringFolderProperty sourceFolderProperty = new StructuringFolderProperty();
			sourceFolderProperty.IsSourceFolder = true;
			StructuringFolderProperty interfaceFolderProperty = new StructuringFolderProperty();
			interfaceFolderProperty.IsInterfaceFolder = true;
			StructuringFolderProperty extensionFolderProperty = new StructuringFolderProperty();
			extensionFolderProperty.IsExtensionFolder = true;

			try
			{
				IMetaObject5 mo = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, component.SourceFolder) as IMetaObject5;
				if (mo != null)
				{
					mo.AddProperty(sourceFolderProperty);
					APEnvironment.ObjectMgr.SetObject(mo, true);
				}

				mo = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, component.InterfaceFolder) as IMetaObject5;
				if (mo != null)
				{
					mo.AddProperty(interfaceFolderProperty);
					APEnvironment.ObjectMgr.SetObject(mo, true);
				}

				mo = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, component.ExtensionsFolder) as IMetaObject5;
				if (mo != null)
				{
					mo.AddProperty(extensionFolderProperty);
					APEnvironment.ObjectMgr.SetObject(mo, true);
				}
			}
			catch (System.Exception)
			{	// nothing to do, folders are created without properties
			}
		}

		/// <summary>
		/// Returns a control that supports the user in selecting sources.
		/// </summary>
		public Control WizardPage
		{
			// Returns the shared instance, so the values entered here are the ones ObjectCreated
			// uses.
			get { return _wizardDialog; }
		}

		/// <summary>
		/// Returns the control in the wizard page where the name for the object is specified.
		/// </summary>
		public Control ObjectNameControl
		{
			get { return _wizardDialog.NameTextBox; }
		}
		#endregion
	}
}
