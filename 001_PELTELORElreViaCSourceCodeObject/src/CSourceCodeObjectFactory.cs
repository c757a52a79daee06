/*
 * Supplies creation of C source code objects: only C source component objects are accepted as
 * parents, and each new object starts empty. One wizard dialog instance serves as the wizard page,
 * provides the name box and keeps the chosen file name. After the host has created the object,
 * ObjectCreated reads that file as UTF-8 and writes its text into the new object's document. The
 * dialog field therefore carries state from the wizard step to the step after creation.
 */
using System;
using System.Text;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    [TypeGuid("{D1AAE4E7-5880-4AA0-AA1D-CD7B80112066}")]
    public class CSourceCodeObjectFactory : IObjectFactory
    {
        /// <summary>
        /// Shared by WizardPage, ObjectNameControl and ObjectCreated, so the same factory instance
        /// must serve both the wizard and the creation callback for the file to be picked up.
        /// </summary>
        private CSourceCodeWizardDialog _wizardDialog = new CSourceCodeWizardDialog();

        public bool AcceptsParentObject(IObject parentObject)
        {
            return parentObject is ICSourceComponentObject;
        }

        /// <summary>
        /// Batch arguments are ignored, so batch creation yields the same empty object as
        /// interactive creation.
        /// </summary>
        public IObject Create(string[] stBatchArguments)
        {
            return Create();
        }

        public IObject Create()
        {
            return new CSourceCodeObject();
        }

        public string Name
        {
            get { return Strings.SourceCodeObjectName; }
        }

        public string Description
        {
            get { return Strings.SourceCodeObjectDescription; }
        }

        public System.Drawing.Icon SmallIcon
        {
            get { return PELTELOR.ElreVia.CSourceCodeObject.Resources.Resources.CSourceCode; }
        }

        public System.Drawing.Icon LargeIcon
        {
            get { return this.SmallIcon; }
        }

        public System.Type ObjectType
        {
            get { return typeof(CSourceCodeObject); }
        }

        public System.Type[] EmbeddedObjectTypes
        {
            get { return null; }
        }

        public Guid Namespace
        {
            get { return Common.GUID_CSOURCENAMESPACE; }
        }

        public string ObjectBaseName
        {
            get { return "file.c"; }
        }

        public void ObjectCreated(int nProjectHandle, Guid guidObject)
        {
            // When no file was chosen or the file does not exist, the new object keeps its empty
            // text.
            if (!AuthFile.Exists(_wizardDialog.FileName))
            {
                return;
            }

            string stCode = AuthFile.ReadAllText(_wizardDialog.FileName, Encoding.UTF8);
            IMetaObject metaObject = null;
            // Any exception from fetching or filling the object is swallowed, and the object is
            // left without imported text. A null from the cast to CSourceCodeObject ends up here
            // too.
            try
            {
                metaObject = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, guidObject);
                (metaObject.Object as CSourceCodeObject).TextDocument.Text = stCode;
            }
            catch
            {
            }
            finally
            {
                // We have to set the modified object back only if it was obtained successfully, because the metaObject can be null
                if (metaObject != null && metaObject.IsToModify)
                {
                    APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
                }
            }
        }

        public Control WizardPage
        {
            get { return _wizardDialog; }
        }

        public System.Windows.Forms.Control ObjectNameControl
        {
            get { return _wizardDialog.NameTextBox; }
        }
    }

    internal class LocalUniqueIdGenerator : DefaultUniqueIdGenerator, PELTELOR.ElreVia.Core.Objects.IUniqueIdGenerator
    {
        public LocalUniqueIdGenerator()
            : base()
        {
        }
    }
}
