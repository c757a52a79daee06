/*
 * Provides a modeless editor view for C source components. Create builds a new
 * CComponentConfigDialog on every call, and the name, description and icons come from resources.
 * AcceptsObjectType decides which objects the view is offered for.
 */
using System;
using System.Drawing;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	[TypeGuid("{0F9E452C-E6E1-44DB-AF46-F3F83171E7AA}")]
	internal class CComponentConfigViewFactory : IModelessEditorViewFactory
	{
		#region IModelessEditorViewFactory Members

		public IEditorView Create()
		{
			return new CComponentConfigDialog();
		}

		#endregion
		#region IEditorViewFactory Members

		public string Name
		{
			get
			{
				return Strings.CSourceCmpConfigControlFactory_Name;
			}
		}

		public string Description
		{
			get
			{
				return Strings.CSourceCmpConfigControlFactory_Descr;
			}
		}

		public Icon SmallIcon
		{
			get
			{
				return Resources.Resources.CComponent;
			}
		}

		public Icon LargeIcon
		{
			get
			{
				// Both icon sizes return the same small icon resource.
				return SmallIcon;
			}
		}

		/// <summary>
		/// A null objectType returns false instead of reaching IsAssignableFrom. Any type
		/// assignable to ICSourceComponent returns true, including subclasses and implementers.
		/// </summary>
		public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
		{
			if (objectType == null)
				return false;

			if (typeof(ICSourceComponent).IsAssignableFrom(objectType))
				return true;

			return false;
		}

		#endregion
	}
}
