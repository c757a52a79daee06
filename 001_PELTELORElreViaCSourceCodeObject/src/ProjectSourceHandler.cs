/*
 * Keeps a C source component's imported sources in step with its project folder on disk. A check
 * hashes the folder's .c, .cpp, .h and .hpp files and compares the result with the checksum stored
 * on the component. Only on a mismatch does it build lists of added, deleted and present files. An
 * update clears the component's source folder, and optionally its interface folder, then reimports
 * every file from disk inside one compound action, either after the user confirms a dialog or
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    public class ProjectSourceHandler : IProjectSourceHandler
    {
        private CSourceComponentObject _cObj;

        public ProjectSourceHandler(CSourceComponentObject cObj)  
        {
            _cObj = cObj;
        }

        public ProjectUpdateInfo CheckProjectSourcesOnDisk()
        {
            ProjectUpdateInfo updateInfo = new ProjectUpdateInfo();
           
            // A missing folder is reported as an ApplicationException, which
            // CheckAndExecProjectUpdate turns into an error message.
            if (!Directory.Exists(_cObj.ProjectSourceFolder))
            {
                throw new ApplicationException(string.Format(Strings.Msg_ComponentSourceFolderNotFound, _cObj.ProjectSourceFolder));
            }

            // No files are excluded here, so every source and header under the folder counts. List
            // must run before StripProjectPath, which reads the list that List fills.
            RecursiveDirectoryList sourceProject = new RecursiveDirectoryList(_cObj.ProjectSourceFolder, new LList<FileInfo>());
            uint projectCRC, headersCRC;
            ProjectCRC.Calculate(sourceProject.List(), out projectCRC, out headersCRC);
        
            // Equal checksums return the info with both flags false and empty file lists.
            if(projectCRC != _cObj.ChecksumSourceFiles)
            {
                IEnumerable<string> sourceFiles = sourceProject.StripProjectPath();
                
                // Extension files are left out so the compared list holds only files that can also
                // live in the project folder.
                SourceFileCollector metaProject = new SourceFileCollector(_cObj)
                { 
                    IncludeExtensionFiles = false 
                };
                metaProject.CollectList();
                IEnumerable<string> filesInProject = metaProject.GetListOfFilesWithPath();

                // Headers also feed the project checksum, so a header-only change normally lands
                // in this branch too.
                updateInfo.HeadersChanged = ((_cObj.ChecksumHeaders != headersCRC) ? true : false);
                updateInfo.CreateChangedFileLists(sourceFiles, filesInProject);
                updateInfo.ProjectChanged = true;
            }
            return updateInfo;
        }

        /// <summary>
        /// Updates the project depending on the source code that has changed.
        /// </summary>
        public bool CheckAndExecProjectUpdate()
        {
            IMetaObject mo = null;
            CSourceComponentObject cObj = null;
            bool bResult = false;

            try
            {
                ProjectUpdateInfo updateInfo = CheckProjectSourcesOnDisk();

                if (updateInfo.ProjectChanged)
                {
                    SourceUpdateModel model = new SourceUpdateModel();
                    using UpdateSourcesDialog updateSourcesDialog = new UpdateSourcesDialog();
                    updateSourcesDialog.updateSourcesControl.Init(model, updateInfo.HeadersChanged, false);
                    model.Init(updateInfo);

                    // Cancelling the dialog leaves the component untouched, and the method returns
                    // false.
                    if (updateSourcesDialog.ShowDialog(APEnvironment.FrameForm) == System.Windows.Forms.DialogResult.OK)
                    {
                        //Do Update...
                        Common.BeginCompoundAction(Strings.CompoundActSourceUpdate);
                        mo = _cObj.MetaObject;
                        try
                        {
                            // The folder structure is restored on a read copy before the object is
                            // taken for modification and its folders are looked up.
                            ComponentObjectUtilities.CheckAndRestoreFolderStructure(APEnvironment.ObjectMgr.GetObjectToRead(mo.ProjectHandle, mo.ObjectGuid));
                            mo = APEnvironment.ObjectMgr.GetObjectToModify(mo);
                            cObj = (CSourceComponentObject)mo.Object;

                            // Old source nodes are removed first so the import adds each disk file
                            // once rather than beside a stale copy.
                            ProjectSourceHandlerCommon.DeleteNodes(ComponentObjectUtilities.GetFolder(cObj.SourceFolder));

                            if (updateSourcesDialog.updateSourcesControl.RemoveIECInterface)
                            {
                                ProjectSourceHandlerCommon.DeleteNodes(ComponentObjectUtilities.GetFolder(cObj.InterfaceFolder));
                            }
                            // The import also records the new checksums as an undoable action, so
                            // the next check compares against them.
                            ProjectSourceHandlerCommon.ImportProjectFromDisk(cObj.ProjectSourceFolder, mo);
                            bResult = true;
                        }
                        finally 
                        {
                            // Runs even when the restore or the import throws, so the object taken
                            // for modification is stored back and the compound action is always closed.
                            if (mo.IsToModify)
                                APEnvironment.ObjectMgr.SetObject(mo, true, null);
                            Common.EndCompoundAction();
                        }
                    }
                }
                else
                {
                    APEnvironment.MessageService.Information(Strings.Msg_ComponentUpToDate, "Msg_ComponentUpToDate");
                }
            }
            catch (ApplicationException ex)
            {
                // Any ApplicationException ends here and is shown under this message key,
                // including the missing-folder one; other exception types propagate.
                APEnvironment.MessageService.Error(ex.Message, "Msg_ComponentSourceFolderNotFound");
            }

            // True only when the user confirmed and the import completed.
            return bResult;
        }

        /// <summary>
        /// Deletes all source files from the *.cbin and reimports them again from the 
        /// working directory.
        /// </summary>
        public bool ExecProjectUpdate(bool removeIECInterface)
        {
            // Same deletion and reimport as the dialog path, without a check or confirmation; the
            // interface folder is removed only when the caller asks.
            Common.BeginCompoundAction(Strings.CompoundActSourceUpdate);

            IMetaObject mo = _cObj.MetaObject;
            try
            {
                ComponentObjectUtilities.CheckAndRestoreFolderStructure(APEnvironment.ObjectMgr.GetObjectToRead(mo.ProjectHandle, mo.ObjectGuid));
                mo = APEnvironment.ObjectMgr.GetObjectToModify(mo);
                CSourceComponentObject cObj = (CSourceComponentObject)mo.Object;

                ProjectSourceHandlerCommon.DeleteNodes(ComponentObjectUtilities.GetFolder(cObj.SourceFolder));
                if (removeIECInterface)
                {
                    ProjectSourceHandlerCommon.DeleteNodes(ComponentObjectUtilities.GetFolder(cObj.InterfaceFolder));
                }
            
                ProjectSourceHandlerCommon.ImportProjectFromDisk(cObj.ProjectSourceFolder, mo);
            }
            finally 
            {
                if (mo.IsToModify)
                    APEnvironment.ObjectMgr.SetObject(mo, true, null);
                Common.EndCompoundAction();
            }
            // Reached only when no exception escapes; a failure propagates after the finally block
            // has stored the object and closed the compound action.
            return true;
        }
    }
}
