/*
 * Carries the outcome of a source check: whether the project and its headers changed, and which
 * relative file paths were added, deleted or kept compared with the component.
 */
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    public class ProjectUpdateInfo
    {
        bool bHeadersChanged;
        bool bProjectChanged;
        IEnumerable<string> added = new LList<string>();
        IEnumerable<string> deleted = new LList<string>();
        IEnumerable<string> updated = new LList<string>();  

        internal ProjectUpdateInfo() { }
        

        /// <summary>
        /// Except yields deferred, duplicate-free sequences that are built when enumerated. For
        /// example, disk {a.c, b.h} against component {b.h, c.c} gives added {a.c}, deleted {c.c}
        /// and updated {b.h}.
        /// </summary>
        internal void CreateChangedFileLists(IEnumerable<string> sourceFiles, IEnumerable<string> filesInProject)
        {
            FilesAdded = sourceFiles.Except(filesInProject);
            FilesDeleted = filesInProject.Except(sourceFiles); 
            // Updated means present on both sides, whether or not the content changed.
            FilesUpdated = filesInProject.Except(FilesDeleted); 
        }
        
        internal bool HeadersChanged
        {
            get { return bHeadersChanged; }
            set { bHeadersChanged = value; }
        }

        internal bool ProjectChanged
        {
            get { return bProjectChanged; }
            set { bProjectChanged = value; }
        }

        internal IEnumerable<string> FilesAdded
        {
            get { return added; }
            set { added = value; }
        }

        internal IEnumerable<string> FilesDeleted
        {
            get { return deleted; }
            set { deleted = value; }
        }

        internal IEnumerable<string> FilesUpdated
        {
            get { return updated; }
            set { updated = value; }
        }
    }
}
