using System.IO;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.LowLevelAccess;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.ExceptionHandling;


namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
    /// <summary>
    /// Implements the logic for setting/getting the build options. The logic
    /// is based on a singleton pattern. The class handles the following options:
    /// VisualStudioPath, IDEExecutableName, TemporaryBuildFolder.
    /// </summary>
    internal class BuildProperties
    {

        public BuildProperties ()
        {
        }


        /// <summary> Only instance of this class. </summary>
        internal static BuildProperties Instance ()
        {
            // Created on first call. All state lives in OptionsHelper, so every instance reads and
            // writes the same stored user options.
            if (_instance == null) {
                _instance = new BuildProperties ();
            }
            return _instance;
        }


        /// <summary>
        /// Determines if all required settings are valid.
        /// </summary>
        /// <returns> <c>false</c> if at least one ore more settings are not valid, otherwise <c>true</c> </returns>
        internal bool AreSettingsValid ()
        {
            // Valid only when both a Visual Studio path and an IDE executable name are stored.
            // Neither is checked on disk here.
            // falls der Pfad nicht gefunden wird, Fehler melden
            if (string.IsNullOrEmpty(this.VisualStudioPath))
            {
                return false;
            }

            // falls kein IDE-Exe-Name gefunden wird, Fehler melden
            if (string.IsNullOrEmpty(this.IDEExecutableName))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// A folder counts as an installation root when Common7\IDE holds one of the three IDE
        /// executables and VC\bin\cl.exe exists. vsPath must end at the root, not inside Common7 or
        /// VC.
        /// </summary>
        internal bool IsValidVisualStudioPath(string vsPath)
        {
            // Installationsverzeichnis für die IDE
            string idePath = Path.Combine(vsPath, @"Common7\IDE");

            // Die IDE.Exe-Datei muss vorhanden sein
            // (devenv.exe, VCExpress.exe oder WDExpress.exe)
            if (!AuthFile.Exists(Path.Combine(idePath, "devenv.exe")) && 
                !AuthFile.Exists(Path.Combine(idePath, "VCExpress.exe")) && 
                !AuthFile.Exists(Path.Combine(idePath, "WDExpress.exe")))
                return false;

            // Der Pfad der für den Compiler zuständig ist
            if (!AuthFile.Exists(Path.Combine(vsPath, @"VC\bin\cl.exe")))
                return false;

            return true;
        }


        /// <summary>
        /// The executables are checked in the order devenv.exe, VCExpress.exe, WDExpress.exe, and
        /// the first one found wins. If none exists, the stored name is emptied.
        /// </summary>
        internal void DetectAndSetExecutableName()
        {
            string idePath = Path.Combine(this.VisualStudioPath, @"Common7\IDE");

            // Die IDE.Exe-Datei muss vorhanden sein
            // (devenv.exe, VCExpress.exe oder WDExpress.exe)
            if (AuthFile.Exists(Path.Combine(idePath, "devenv.exe")))
            {
                this.IDEExecutableName = "devenv.exe";
                return;
            }

            if (AuthFile.Exists(Path.Combine(idePath, "VCExpress.exe")))
            {
                this.IDEExecutableName = "VCExpress.exe";
                return;
            }

            if (AuthFile.Exists(Path.Combine(idePath, "WDExpress.exe")))
            {
                this.IDEExecutableName = "WDExpress.exe";
                return;
            }

            this.IDEExecutableName = string.Empty;
        }


        /// <summary> Gets and sets the installation path of visual studio </summary>
        internal string VisualStudioPath
        {
            get
            {
                return OptionsHelper.VisualStudioPath;
            }
            set
            {
                // The path is stored before detection because DetectAndSetExecutableName reads
                // VisualStudioPath back from the options.
                OptionsHelper.VisualStudioPath = value;
                this.DetectAndSetExecutableName();
            }
        }

        internal string IDEExecutableName
        {
            get
            {
                return OptionsHelper.IDEExecutableName;
            }
            set
            {
                OptionsHelper.IDEExecutableName = value;
            }
        }


        /// <summary> Get and sets the path which is used to create the build files </summary>
        internal string TemporaryBuildFolder
        {
            get
            {
                // A missing or empty setting is replaced by the default folder, and that default
                // is written to the options on the first read.
                if (string.IsNullOrEmpty(OptionsHelper.TemporaryBuildFolder))
                {
                    OptionsHelper.TemporaryBuildFolder = s_DefaultTempBuildFolder;
                }

                return OptionsHelper.TemporaryBuildFolder;
            }
            set
            {
                OptionsHelper.TemporaryBuildFolder = value;
            }
        }
        
        //*******************************************************************
        // Private members
        //*******************************************************************

        private static readonly string s_DefaultTempBuildFolder = @"C:\Temp\ELREVIA-C-Export";
        private static BuildProperties _instance = null;
    }
}
