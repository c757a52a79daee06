using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Lists source files below a folder, sorted by full path, minus excluded files compared by
    /// full path.
    /// </summary>
    class RecursiveDirectoryList
    {
        IList<FileInfo> _list;
        DirectoryInfo _sourceDir;
        IEnumerable<FileInfo> _excludeFiles = new LList<FileInfo>();

        internal RecursiveDirectoryList(string sourceDir, IEnumerable<FileInfo> excludeFiles)
        {
            _sourceDir = new DirectoryInfo(sourceDir);
            _excludeFiles = excludeFiles;
        }

         /// <summary>
         /// Only valid after List() has run; before that the internal list is null.
         /// </summary>
         internal IEnumerable<string> StripProjectPath()
         {
             //Create a concrete list
            return _list.Select(f => 
                {          
                    if (f.DirectoryName == _sourceDir.FullName)
                    {
                        return f.Name;
                    }
                    else
                    {
                        //Strip the project path from the full name
                        return f.FullName.Substring(_sourceDir.FullName.Length + 1); //+1 to cut off the backslash
                    }
                }).ToList();
        }

         internal IEnumerable<ProjectFileInfo> List()
         {
             LList<FileInfo> list = new LList<FileInfo>();
             RecursiveList(_sourceDir, list);
             _list = list.Except(_excludeFiles, new FileInfoEqualityComparer()).OrderBy(f => f.FullName).ToList();
             return _list.Select(f => new ProjectFileInfo(_sourceDir, f)); 
         }

        private void RecursiveList(DirectoryInfo sourceDir, LList<FileInfo> list)
        {
            // The comment states the extension match ignores upper and lower case.
            var files = sourceDir.GetFilesByExtensions(".c", ".cpp", ".h", ".hpp"); //Compare upper and lower case
            list.AddRange(files);

            IEnumerable<DirectoryInfo> nextDirs = sourceDir.GetDirectories();
            foreach (DirectoryInfo dir in nextDirs)
            {
                RecursiveList(dir, list);
            }
        }
    }
    
    class ProjectCRC
    {
        internal ProjectCRC() { }
        
        /// <summary>
        /// Calculates the project checksum and the header checksum for the
        /// given files. This checksums are used to detect changes for a
        /// cmp-project in the ide. The calculation algorithm introduces the
        /// backslash character to a path.
        /// </summary>
        internal static void Calculate(IEnumerable<ProjectFileInfo> files, out uint projectChecksum, out uint headerChecksum)
        {
            projectChecksum = 0;
            headerChecksum = 0;
            CRCSum crcSum = new CRCSum();
            CRCSum headerCrcSum = new CRCSum();
            foreach (ProjectFileInfo fileInfo in files)
            {
                string contentString = AuthFile.ReadAllText(fileInfo.Info.FullName, Encoding.UTF8); //BOM at beginning is removed - only utf-8 without BOM allowed for source files
                // Text is re-encoded with the system default code page, as in
                // CalculateCRCOfComponent, so both checksums agree only for matching content.
                byte[] content = Encoding.Default.GetBytes(contentString);
                crcSum.CRC32Update(content);
                // IMPORTANT: Add filename to checksum generation
                crcSum.CRC32Update(Encoding.ASCII.GetBytes(fileInfo.RelativeFilePath));
                // A header is told as the build tells it, in upper or lower case.
                if (ComponentBuilding.SourceFileCollector.IsHeaderFile(fileInfo.Info.Name, true))
                {
                    headerCrcSum.CRC32Update(content);
                    headerCrcSum.CRC32Update(Encoding.ASCII.GetBytes(fileInfo.RelativeFilePath));
                }
            }
            projectChecksum = crcSum.CRC32Finish();
            headerChecksum = headerCrcSum.CRC32Finish();
        }
    }

    class ProjectFileInfo
    {
        private FileInfo _fileInfo;
        private DirectoryInfo _sourceDir;

        internal ProjectFileInfo(DirectoryInfo sourceDir, FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
            _sourceDir = sourceDir;
        }

        internal FileInfo Info
        {
            get
            {
                return _fileInfo;
            }
        }

        internal string RelativeFilePath
        {
            get
            {
                if (_fileInfo.DirectoryName == _sourceDir.FullName)
                {
                    return _fileInfo.Name;
                }
                else
                {
                    //Strip the project path from the full name
                    return _fileInfo.FullName.Substring(_sourceDir.FullName.Length + 1); //+1 to cut off the backslash
                }
            }
        }
    }

    public class FileInfoEqualityComparer : IEqualityComparer<FileInfo>
    {
        #region IEqualityComparer<FileInfo> Members

        public bool Equals(FileInfo x, FileInfo y)
        {
            // The ordinal, case-sensitive full path comparison means the same file reached with
            // different casing is not excluded.
            return x.FullName.Equals(y.FullName);
        }

        public int GetHashCode(FileInfo obj)
        {
            return obj.FullName.GetHashCode();
        }

        #endregion
    }
}
