using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    class ProjectSourceHandlerCommon
    {
        /// <summary>
        /// Check if the project source directory contains new or changed sources. If this is
        /// the case this method displays a dialog with information about the changes and
        /// asks the user whether to update or not.
        /// </summary>
        /// <param name="node">The component node.</param>
        /// <param name="projectPath">The path to the working directory containing the project sources.</param>
        /// <param name="excludeFiles">A list of FileInfos which should be excluded from compare.</param>
        internal static bool CheckProjectSourcesAfterIDEClosed(ISVNode node, string projectPath, IList<FileInfo> excludeFiles)
        {
            bool update = false;
            IMetaObject mo = null;
            CSourceComponentObject cObj = null;

            try
            {
                mo = node.GetObjectToRead();
                cObj = (CSourceComponentObject)mo.Object;
            }
            catch
            {
                return false;
            }
            
            if (!Directory.Exists(projectPath))
            {
                APEnvironment.MessageService.Error(string.Format(Strings.Msg_ComponentSourceFolderNotFound, projectPath), "Msg_ComponentSourceFolderNotFound");
                return false;
            }
            uint crcHdr;
            uint crcPrj;
            // The stored side is recomputed from the objects in the project tree, not taken from
            // the checksums saved on the component.
            CalculateCRCOfComponent(cObj, out crcHdr, out crcPrj);
            // Adds the IEC stub header to the caller's list, so the list passed in is changed and
            // that header is left out of the disk checksum.
            excludeFiles.Add(new FileInfo(Path.Combine(projectPath, IECDeclarationsToCStubs.GetIecStubsHeaderFullname(cObj))));
            RecursiveDirectoryList sourceProject = new RecursiveDirectoryList(projectPath, excludeFiles);
            uint projectCRC, headersCRC;
            ProjectCRC.Calculate(sourceProject.List(), out projectCRC, out headersCRC);
 
            // check project CRCs
            if (projectCRC != crcPrj)
            {
                Guid guidApp = Common.GetApplicationForObject(mo);
                // source files in project
                IEnumerable<string> sourceFiles = sourceProject.StripProjectPath();      
                // files in meta project
                SourceFileCollector metaProject = new SourceFileCollector(cObj);
                metaProject.CollectList();
                IEnumerable<string> filesInProject = metaProject.GetListOfFilesWithPath();

                ProjectUpdateInfo updateInfo = new ProjectUpdateInfo();
                updateInfo.HeadersChanged = ((crcHdr != headersCRC) ? true : false);
                // Header changes are only blocked from the dialog while the owning application is
                // online.
                bool noHeaderChangesAllowed = updateInfo.HeadersChanged && !Common.IsApplicationOnline(guidApp);

                updateInfo.CreateChangedFileLists(sourceFiles, filesInProject);

                SourceUpdateModel model = new SourceUpdateModel();
                using UpdateSourcesDialog updateSourcesDialog = new UpdateSourcesDialog();

                // the value is still stored in the .cBin file (will be overwritten later)
                bool autoUpdate = cObj.EnableAutoUpdate;
                updateSourcesDialog.updateSourcesControl.Init(model, noHeaderChangesAllowed, autoUpdate);
                model.Init(updateInfo);

                if (updateSourcesDialog.ShowDialog(APEnvironment.FrameForm) == System.Windows.Forms.DialogResult.OK)
                {
                    //Do Update...
                    Common.BeginCompoundAction(Strings.CompoundActSourceUpdate);
                    // Online modification is allowed only between this call and the matching end
                    // call in the finally block.
                    APEnvironment.OnlineUIMgr.BeginAllowOnlineModification();
                    try
                    {
                        mo = node.GetObjectToModify();
                        cObj = (CSourceComponentObject)mo.Object;
                        DeleteNodes(ComponentObjectUtilities.GetFolder(cObj.SourceFolder));
                        // Clears user source objects from the extensions folder but keeps the IEC
                        // stub header.
                        ClearExtensionsFolder(cObj);

                        if (updateSourcesDialog.updateSourcesControl.RemoveIECInterface)
                        {
                            DeleteNodes(ComponentObjectUtilities.GetFolder(cObj.InterfaceFolder));
                        }

                        // delete the excluded files from disk
                        foreach (FileInfo fi in excludeFiles)
                        {
                            // Path.Combine returns the second path unchanged when it is rooted, so
                            // the FullName entries resolve to their own absolute paths.
                            string filename = Path.Combine(projectPath, fi.FullName);
                            if (AuthFile.Exists(filename))
                            {
                                AuthFile.Delete(filename);
                            }
                        }

                        ImportProjectFromDisk(projectPath, mo);
                        update = true;
                        if (updateSourcesDialog.updateSourcesControl.ExportIntoProjectFolder)
                        {
                            // Exports the freshly imported sources back to disk. The checksum is
                            // refreshed afterwards only when auto update is on, so the next check
                            // sees the exported state.
                            ExportProjectToDisk(node, cObj.ProjectSourceFolder);
                            if (cObj.EnableAutoUpdate)
                                UpdateCRC(cObj); //set new crc after exporting. 
                        }
                    }
                    finally
                    {
                        // Runs also when taking the object for modification throws, so the online
                        // modification and the compound action are always closed.
                        if (mo.IsToModify)
                            APEnvironment.ObjectMgr.SetObject(mo, true, null);
                        APEnvironment.OnlineUIMgr.EndAllowOnlineModification();
                        Common.EndCompoundAction();
                    }
                }
            }

            return update;
        }

        /// <summary>
        /// Calculates a CRC-Checksum for the headers in the source folder  and in the folders "source-files" and "extension-files"
        /// Only the existing formats of header-files "h" or "hpp" can be the basis for the checksum calculation
        /// </summary>
        /// <param name="cObj">The source component container</param>
        /// <param name="headers">The header checksum result</param>
        /// <param name="project">The project checksum result</param>
        internal static void CalculateCRCOfComponent(CSourceComponentObject cObj, out uint headers, out uint project)
        {
            // Sorting by file path makes the checksum independent of tree order, matching the
            // FullName ordering used for the disk side.
            headers = 0; project = 0;
            CRCSum sumHeaders = new CRCSum();
            CRCSum sumProject = new CRCSum(); 
            SourceFileCollector sourceCollector = new SourceFileCollector(cObj);
            sourceCollector.CollectList();

            var sourceNodes = from node in sourceCollector.List
                           where SourceFileCollector.IsHeaderFile(node.GetName(false))
                           || SourceFileCollector.IsImplementationFile(node.GetName(false))
                           orderby sourceCollector.GetFilePath(node)  
                           select node;

            foreach (IPSNode2 node in sourceNodes)
            {
                string pathname = sourceCollector.GetFilePath(node);
                // Hashing the path as well means a renamed or moved file changes the checksum even
                // when its text is the same.
                byte[] pathBinary = Encoding.ASCII.GetBytes(pathname); //ID - to calculate CRC also for files that are only available in project-folder and not IDE
                CSourceCodeObject cObject = node.GetObject(false) as CSourceCodeObject;
                byte[] source = Encoding.Default.GetBytes(cObject.Text);
                // Content is hashed before the path, the same order ProjectCRC.Calculate uses, so
                // both sides can compare equal.
                sumProject.CRC32Update(source);
                sumProject.CRC32Update(pathBinary);

                // only consider header files from users
                if (SourceFileCollector.IsHeaderFile(node.GetName(false), true)) //true: includes compile extension headers (but IEC stub excluded..)
                {
                    sumHeaders.CRC32Update(source);
                    sumHeaders.CRC32Update(pathBinary);
                }

            }
            headers = sumHeaders.CRC32Finish();
            project = sumProject.CRC32Finish();
        }

        /// <summary>
        /// Import of the <see cref="CSourceCodeObject">files</see> from the source project 
        /// directory on disk. 
        /// The method creates new source objects using the files from the project directory.
        /// </summary>
        /// <param name="sourceProjectPath"></param>
        /// <param name="mo"></param>
        internal static void ImportProjectFromDisk(string sourceProjectPath, IMetaObject mo)
        {
            // A null or empty path imports nothing and leaves the stored checksums untouched.
            if (string.IsNullOrEmpty(sourceProjectPath))
            {
                return;
            }
            CSourceComponentObject cObj = (CSourceComponentObject)mo.Object;

            IPSNode2 sourceNode = ComponentObjectUtilities.GetFolder(cObj.SourceFolder);
            IPSNode2 extensionNode = ComponentObjectUtilities.GetFolder(cObj.ExtensionsFolder);

            // Special handling for Stubs stored in Extensions folder
            LList<string> stubNames = new LList<string>();
            stubNames.Add(IECDeclarationsToCStubs.s_IecStubsObjName);

            // add iec stub header to excludes to generate new iec stub header
            LList<FileInfo> excludeFiles = new LList<FileInfo>();
            // The stub header is excluded so a new one can be generated instead of importing the
            // copy on disk.
            excludeFiles.Add(new FileInfo(Path.Combine(sourceProjectPath, IECDeclarationsToCStubs.GetIecStubsHeaderFullname(cObj))));

            RecursiveDirectoryList directory = new RecursiveDirectoryList(sourceProjectPath, excludeFiles);
            IEnumerable<ProjectFileInfo> filesInProject = directory.List();

            foreach (ProjectFileInfo fileIn in filesInProject)
            {
                IPSNode2 parentNode = null;

                if (stubNames.Contains(fileIn.Info.Name))
                {
                    parentNode = extensionNode;
                }
                else if (fileIn.Info.DirectoryName == sourceProjectPath)
                {
                    parentNode = sourceNode;
                }
                else
                {
                    // The substring skips the folder path plus its separator. For example, a base
                    // folder plus "\a\b" yields the names "a" and "b".
                    parentNode = FindOrCreateFolder(fileIn.Info.DirectoryName.Substring(sourceProjectPath.Length + 1).Split(new char[] { Path.DirectorySeparatorChar }), sourceNode);
                }

                string name = fileIn.Info.Name;
                string text = AuthFile.ReadAllText(fileIn.Info.FullName, Encoding.UTF8);
                CSourceCodeObject cCodeObj = new CSourceCodeObject();
                cCodeObj.ImportText(text);

                try
                {
                    // A failure on one file is reported and the loop goes on, so the remaining
                    // files are still imported.
                    parentNode.AddNode(Guid.NewGuid(), cCodeObj, name, -1);
                }
                catch(Exception e)
                {
                    APEnvironment.MessageService.Error(e.Message, "CreateCSourceObjectError", e);
                }

            }
            uint projectCRC, headersCRC;
            ProjectCRC.Calculate(filesInProject, out projectCRC, out headersCRC);
            IProject primaryProject = APEnvironment.Engine.Projects.PrimaryProject; //Always write CRC to file - also for project-archiv
            if (primaryProject != null)
            {
                IUndoManager undoMgr = APEnvironment.ObjectMgr.GetUndoManager(primaryProject.Handle);

                if (undoMgr != null)
                {
                    // Checksums are stored only through the undo manager; Redo applies them at
                    // once and records the previous values for undo.
                    SourceImportAction action = new SourceImportAction(mo, headersCRC, projectCRC);
                    undoMgr.AddAction(action);
                    action.Redo();
                }
            }
        }

        internal static void ExportProjectToDisk(ISVNode cmpNode, string basePath)
        {
            SourceFileCollector metaProject = new SourceFileCollector((CSourceComponentObject)cmpNode.GetObjectToRead().Object);
            metaProject.IncludeExtensionFiles = false;
            metaProject.CollectList();

            foreach (IPSNode2 node in metaProject.List)
            {
                CSourceCodeObject cObject = node.GetObject(false) as CSourceCodeObject;
                FileInfo fiOut = new FileInfo(Path.Combine(basePath, metaProject.GetFilePath(node)));
                Directory.CreateDirectory(fiOut.DirectoryName);
                // Written as UTF-8 without BOM to match the disk checksum, which reads files as
                // UTF-8.
                AuthFile.WriteAllText(fiOut.FullName, cObject.Text, Common.UTF8WithoutBom); //no BOM!
            }
        }

        internal static void DeleteNodes(IPSNode root)
        {
            foreach (IPSNode node in root.GetNodes())
            {
                node.Remove();
            }
        }

        internal static void ClearExtensionsFolder(CSourceComponentObject cObj)
        {
            foreach (IPSNode node in ComponentObjectUtilities.GetFolder(cObj.ExtensionsFolder).GetNodes())
            {
                if (typeof(ICSourceCodeObject).IsAssignableFrom(node.ObjectType) && node.GetName(false) != IECDeclarationsToCStubs.s_IecStubsHeaderObjName)
                {
                    // do not remove stubs from library (nested) components
                    node.Remove();
                }
            }
        }        

        internal static void UpdateCRC(CSourceComponentObject cmpObj)
        {
            RecursiveDirectoryList sourceProject = new RecursiveDirectoryList(cmpObj.ProjectSourceFolder, new LList<FileInfo>());
            uint projectCRC, headersCRC;
            ProjectCRC.Calculate(sourceProject.List(), out projectCRC, out headersCRC);
            cmpObj.ChecksumHeaders = headersCRC;
            cmpObj.ChecksumSourceFiles = projectCRC;
        }

        /// <summary>
        /// An empty single name means the file sits in the root folder. Otherwise each missing
        /// level is created as a folder object.
        /// </summary>
        private static IPSNode2 FindOrCreateFolder(string[] dirs, IPSNode2 root)
        {
            if (dirs.Length == 1 && string.IsNullOrEmpty(dirs[0]))
            {
                return root;
            }
            IPSNode2 currentNode = root;
            foreach (string dirName in dirs)
            {
                bool found = false;
                foreach (IPSNode node in currentNode.GetNodes())
                {
                    if (node.GetName(false) == dirName)
                    {
                        // When several children share the name, the last one matched wins.
                        currentNode = node as IPSNode2;
                        found = true;
                    }
                }
                if (!found) 
                {
                    //Add a subfolder
                    IFolderObject folder = APEnvironment.CreateFolderObject();
                    currentNode = currentNode.AddNode(Guid.NewGuid(), folder, dirName, -1) as IPSNode2;
                }
            }
            return currentNode;
        }
    }
}
