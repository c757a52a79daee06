namespace PELTELOR.ElreVia.CSourceCodeObject
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System;
    using Utilities;

    internal static class DirectoryInfoExtensions
    {
        /// <summary>
        /// Obtains <see cref="FileInfo"/> items from the given <see cref="DirectoryInfo"/> that 
        /// have one of the given extensions.
        /// </summary>
        /// <param name="dirInfo">Source directory</param>
        /// <param name="extensions">File extensions to select</param>
        /// <returns>Matching files</returns>
        internal static IEnumerable<FileInfo> GetFilesByExtensions(this DirectoryInfo dirInfo, params string[] extensions)
        {
            // The match is case-insensitive against FileInfo.Extension, which includes the dot, so
            // pass ".c" rather than "c".
            var allowedExtensions = new HashSet<string>(extensions, StringComparer.OrdinalIgnoreCase);

            // Only the top directory is searched, not subdirectories.
            return dirInfo.GetFiles().Where(f => allowedExtensions.Contains(f.Extension));
        }

        /// <summary>
        /// Removes all subdirectories and file contents from the directory.
        /// </summary>
        /// <param name="directory">Directory to clear.</param>
        internal static void ClearDirectory(this DirectoryInfo directory)
        {
            // Delete the junk
            foreach (FileInfo file in directory.GetFiles())
            {
                // Files are deleted through AuthFile and subdirectories recursively. The directory
                // itself remains.
                AuthFile.Delete(file.FullName);
            }

            foreach (DirectoryInfo subDir in directory.GetDirectories())
            {
                subDir.Delete(true);
            }
        }

        internal static string NormalizePath(this string path)
        {
            string normalizedPath = string.Empty;

            try
            {
                // Makes paths comparable, for example "c:\Temp\Build\" becomes "C:\TEMP\BUILD". A
                // path that Uri rejects, such as a relative one, gives an empty string instead of
                // an exception.
                normalizedPath = Path.GetFullPath(new Uri(path).LocalPath)
                                     .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                                     .ToUpperInvariant();
            }
            catch
            {
                normalizedPath = string.Empty;
            }

            return normalizedPath;
        }

        internal static void TruncateFile(this string fullname)
        {
            // An existing file is cut to zero length in place. A missing one is created empty,
            // without a BOM.
            if (AuthFile.Exists(fullname))
            {
                new AuthFileStream(fullname, FileMode.Truncate, FileAccess.Write, FileShare.Read).Close();
            }
            else
            {
                AuthFile.WriteAllText(fullname, string.Empty, Common.UTF8WithoutBom);
            }
        }
    }
}
