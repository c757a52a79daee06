/*
 * Adds to IObject two Guid folder references, a read-only auto-update flag and a method returning
 * an IProjectSourceHandler.
 */
using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    public interface ICComponentObjectCommon : IObject
    {
        /// <summary>
        /// Folders are referenced by Guid, not by path.
        /// </summary>
        Guid SourceFolder { get; }
        Guid ExtensionsFolder { get; }
        bool EnableAutoUpdate { get; }
        IProjectSourceHandler GetProjectSourceHandler();
    }
}
