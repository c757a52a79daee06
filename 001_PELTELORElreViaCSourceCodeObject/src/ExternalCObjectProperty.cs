namespace PELTELOR.ElreVia.CSourceCodeObject
{
    using System;
    using PELTELOR.ElreVia.Core;
    using Core.Components;
    using Core.Objects;

    /// <summary>
    /// Represents the meta data of an external C object
    /// </summary>
    [TypeGuid("{376162D7-D544-4FC4-92DB-3128E3A59369}")]
    [StorageVersion("3.5.7.0")]
    public class ExternalCObjectProperty : GenericObject2, IObjectProperty
    {
        #region Fields

        /// <summary>
        /// This value is kept equal to the TypeGuid attribute on the class and is exposed through
        /// PropertyGuid.
        /// </summary>
        private static Guid MyGuid = new Guid("{376162D7-D544-4FC4-92DB-3128E3A59369}");
        #endregion

        #region Constructors

        public ExternalCObjectProperty()
        {
            // The empty name matches StorageDefaultValue(""), so ExternalName is not null after
            // default construction.
            ExternalName = string.Empty;
        }

        public ExternalCObjectProperty(string externalName)
        {
            // The name is stored as given. Null is not replaced here.
            ExternalName = externalName;
        }

        #endregion

        /// <summary>
        /// Marker for objects that can contain storable properties.
        /// </summary>
        internal static Guid PropertyGuid
        {
            get
            {
                return MyGuid;
            }
        }

        /// <summary>
        /// This value will be used as external name in the compiled code instead of the name of the owning object.
        /// </summary>
        [DefaultSerialization("ExternalName")]
        [StorageVersion("3.5.7.0")]
        [DefaultDuplication(DuplicationMethod.Filter)]
        [StorageDefaultValue("")]
        public string ExternalName { get; set; }
    }
}
