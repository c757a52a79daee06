using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	/// <summary>
	/// Factory for the library component object; creation is offered only at the root of a project
	/// saved as a library.
	/// </summary>
	[TypeGuid("{1CCBEAA2-F23A-4755-A6E0-DEF144D3CF95}")]
	public class CLibraryComponentObjectFactory : IObjectFactory
	{
		#region ctor
		/// <summary>
		/// ctor
		/// </summary>
		public CLibraryComponentObjectFactory()
		{ }
		#endregion 

		/// <summary>
		/// One wizard control per factory instance, returned both as the wizard page and as the
		/// source of the name box.
		/// </summary>
		private CLibraryComponentWizardDialog _wizardDialog = new CLibraryComponentWizardDialog();

		/// <summary>
		/// Indicates if this IObject can be created as child of the specified parent object.
		/// </summary>
		/// <param name="parentObject">The parent IObject that should contain the new IObject instance (= nParent).</param>
		/// <returns>True, if the object can be created as child of the specified container.</returns>
		public bool AcceptsParentObject(IObject parentObject)
		{
			// The extension check is case-insensitive, so ".LIBRARY" also qualifies; a null
			// project path is not guarded against.
			if (parentObject == null && 
				APEnvironment.Engine.Projects.PrimaryProject != null &&
				Path.GetExtension(APEnvironment.Engine.Projects.PrimaryProject.Path).ToLowerInvariant() == ".library"
				)
				return true;
			return false;
		}
		/// <summary>
		/// Creates a IObject by using the passed in batch arguments.
		/// </summary>
		/// <param name="stBatchArguments">Batch arguments array of strings which contains the data needed for the creation process.</param>
		/// <returns>Returns if success the created IObject or if something fails the value null.</returns>
		public IObject Create(string[] stBatchArguments)
		{
			// Batch arguments are ignored; batch creation yields the same empty object as
			// interactive creation.
			return this.Create();
		}
		/// <summary>
		/// Creates a IObject.
		/// </summary>
		/// <returns>The created IObject.</returns>
		public IObject Create()
		{
			return new CLibraryComponentObject();
		}

		/// <summary>
		/// Name of this object type.
		/// </summary>
		public string Name
		{
			get { return PELTELOR.ElreVia.CSourceCodeObject.Resources.Strings.LibraryComponentObjectName; }
		}
		/// <summary>
		/// Description of this object type.
		/// </summary>
		public string Description
		{
			get { return PELTELOR.ElreVia.CSourceCodeObject.Resources.Strings.LibraryComponentObjectDescription; }
		}

		/// <summary>
		/// 16x16 pixel icon (Windows Icon bitmap format) for display in menus and toolbars
		/// </summary>
		public Icon SmallIcon
		{
			get { return global::PELTELOR.ElreVia.CSourceCodeObject.Resources.Resources.CComponent; }
		}

		/// <summary>
		/// 24x24 pixel icon.
		/// </summary>
		public Icon LargeIcon
		{
			get { return this.SmallIcon; }
		}

		/// <summary>
		/// Type of the IObject.
		/// </summary>
		public Type ObjectType
		{
			get { return typeof(CLibraryComponentObject); }
		}

		/// <summary>
		/// Contains a list of IGenericObject's that are embedded into the specified IObject type 
		/// and that have to be stored, duplications to be performed too.
		/// </summary>
		/// <remarks>null if no embedded IUnloadableObject's are available.</remarks>
		public Type[] EmbeddedObjectTypes
		{
			get { return null; }
		}

		/// <summary>
		/// The guid namespace of the objects guid. This guid will be used to create child objects.
		/// </summary>
		public Guid Namespace
		{
			get { return Common.GUID_POUNAMESPACE; }
		}

		/// <summary>
		/// Name for creating new objects
		/// </summary>
		public string ObjectBaseName
		{
			get { return PELTELOR.ElreVia.CSourceCodeObject.Resources.Strings.LibraryComponentObjectName; }
		}

		/// <summary>
		/// Handles post processing after object creation, if this type supports wizards this method has no effect
		/// </summary>
		/// <param name="nProjectHandle"></param>
		/// <param name="guidObject"></param>
		public void ObjectCreated(int nProjectHandle, Guid guidObject)
		{
		}

		/// <summary>
		/// Gets the wizard page.
		/// </summary>
		/// <value>The wizard page.</value>
		public Control WizardPage
		{
			get { return _wizardDialog; }
		}

		/// <summary>
		/// Name control.
		/// </summary>
		public Control ObjectNameControl
		{
			get { return _wizardDialog.NameTextBox; }
		}
	}
}
