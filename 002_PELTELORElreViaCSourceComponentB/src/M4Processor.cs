/*
 * Runs the two SDK batch scripts that generate a component's interface and dependency files, each
 * through cmd.exe in the working folder. The constructor stores the SDK folder, work folder and
 * component name. CreateAll runs the dependency step before the interface step, and each step
 * checks the arguments first and does nothing if the check fails.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
    internal class M4Processor
    {
        private string _rtsDir = string.Empty;
        private string _workDir = string.Empty;
        private string _cmpName = string.Empty;

        internal M4Processor(string rtsDir, string workDir, string cmpName)
        {
            this._rtsDir = rtsDir;
            this._workDir = workDir;
            this._cmpName = cmpName;
        }

        internal void CreateAll()
        {
            this.CreateDep();
            this.CreateItf();
        }

        internal void CreateItf()
        {
            if (!this.AreArgumentsSafe())
                return;
            string cmd = s_ItfCmd.Replace("$(RTS_SDK)", _rtsDir).Replace("{CmpName}", _cmpName);
            ExecuteCommand(cmd);
        }

        internal void CreateDep()
        {
            if (!this.AreArgumentsSafe())
                return;
            string cmd = s_DepCmd.Replace("$(RTS_SDK)", _rtsDir).Replace("{CmpName}", _cmpName);
            ExecuteCommand(cmd);
        }

        /// <summary>
        /// An empty name or folder passes. Otherwise the name may hold only ASCII letters, digits
        /// and underscores, since it is placed unquoted, and the folder may not hold a double quote
        /// or a percent sign.
        /// </summary>
        private bool AreArgumentsSafe()
        {
            // the component name is passed unquoted, the SDK path quoted to the command interpreter
            if (!string.IsNullOrEmpty(_cmpName) && !Regex.IsMatch(_cmpName, @"^[A-Za-z0-9_]+$"))
                return false;
            if (!string.IsNullOrEmpty(_rtsDir) && _rtsDir.IndexOfAny(new char[] { '"', '%' }) >= 0)
                return false;
            return true;
        }

        private void ExecuteCommand(string command)
        {
            Process cmdexe = new Process();

            cmdexe.StartInfo.FileName = "cmd.exe";
            // With /S, cmd strips the first and last quote of the command, so the doubled outer
            // quotes in the templates leave each quoted path intact; for folder C:\SDK and name
            // Foo the script generate_dep.bat runs with FooDep and the quoted bin, M4Defs and
            // Components folders.
            cmdexe.StartInfo.Arguments = string.Format("/S /C {0}", command);
            cmdexe.StartInfo.WorkingDirectory = this._workDir;
            cmdexe.StartInfo.CreateNoWindow = true;
            cmdexe.StartInfo.UseShellExecute = false;
            cmdexe.StartInfo.RedirectStandardError = false;
            cmdexe.StartInfo.RedirectStandardOutput = false;
            cmdexe.EnableRaisingEvents = false;
            cmdexe.Start();
            cmdexe.WaitForExit();
            cmdexe.Close();
            
        }

        private static readonly string s_ItfCmd = @"""""$(RTS_SDK)\BuildUtils\msys\bin\generate_itf.bat"" {CmpName}Itf ""$(RTS_SDK)\BuildUtils\msys\bin"" ""$(RTS_SDK)\BuildUtils\M4Defs""""";
        private static readonly string s_DepCmd = @"""""$(RTS_SDK)\BuildUtils\msys\bin\generate_dep.bat"" {CmpName}Dep ""$(RTS_SDK)\BuildUtils\msys\bin"" ""$(RTS_SDK)\BuildUtils\M4Defs"" ""$(RTS_SDK)\Components""""";
    }
}
