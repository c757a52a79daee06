/*
 * Registers the modeless C source editor. It accepts any object type that implements
 * ICSourceCodeObject, whatever embedded types are given, and creates a new CSourceTextEditorView
 * on each call.
 */
using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    [TypeGuid("{A867C82B-40E2-42BC-B014-0B774DFC14B1}")]
    public class CSourceTextEditorViewFactory : IModelessEditorViewFactory
    {

        public string Name
        {
            get { return Strings.SourceCodeEditorName; }
        }

        public string Description
        {
            get { return Strings.SourceCodeEditorDescription; }
        }
        
        public System.Drawing.Icon SmallIcon
        {
            get { return Resources.Resources.CSourceCode; }
        }

        public System.Drawing.Icon LargeIcon
        {
            get { return this.SmallIcon; }
        }

        /// <summary>
        /// The new view is unbound and shows nothing until SetObject and Reload are called.
        /// </summary>
        public IEditorView Create()
        {
            return new CSourceTextEditorView();
        }

        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return typeof(ICSourceCodeObject).IsAssignableFrom(objectType);
        }
    }
}
