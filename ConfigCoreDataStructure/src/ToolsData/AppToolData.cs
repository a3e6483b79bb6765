/*
 * Base description of an external tool: file name, directory, arguments and related file paths.
 * From these it builds the full executable path and an unstarted Process with redirected output.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ConfigCore.DataStructure.ToolsData
{
    [Serializable]
    public abstract class AppToolData
    {
        #region Members
        private string _appName;
        private string _appFileName;
        private string _path;
        private string _appArgs;
        private string _resFile;
        private string _logFile;
        private string _appConfigFileFullPath;
        
        private const string MISSING_VALUE_EXCEPTION_MESSAGE = "Application's {0} field is not defined";
        #endregion

        #region CTOR

        /// <summary>
        /// Leaves the file name and directory null, so GetFullPath throws until both are assigned.
        /// </summary>
        protected AppToolData()
        {
            SetOptionalValues();
            _appFileName = null;
            _path = null;
        }

        /// <summary>
        /// ResFile and LogFile are not set here and start null.
        /// </summary>
        private void SetOptionalValues()
        {
            _appArgs = String.Empty;
            // Uses the runtime type's name with every "Tool" removed; for example, AgentTool gives
            // Agent.
            _appName = this.GetType().Name.Replace("Tool", "");
            _appConfigFileFullPath = String.Empty;
        }

        protected AppToolData(string fileName, string path)
        {
            SetOptionalValues();
            _appFileName = fileName;
            _path = path;
        }
        #endregion

        #region Methods

        public string GetFullPath()
        {

            // The path is checked before the file name, so when both are missing the message names
            // Path.
            if (_path == null)
            {
                throw new Exception(String.Format(MISSING_VALUE_EXCEPTION_MESSAGE, "Path"));
            }

            if (_appFileName == null)
            {
                throw new Exception(String.Format(MISSING_VALUE_EXCEPTION_MESSAGE, "File Name"));
            }

            // Path.Combine joins with the platform separator, so dir and app.exe give dir\app.exe
            // on Windows; a rooted AppFileName replaces the directory entirely.
            return Path.Combine(DirectoryPath, AppFileName);
        }

        public Process GetToolProcess()
        {
            // The process is not started. Redirecting output requires UseShellExecute false, and
            // the caller must start the process and read both streams. GetFullPath runs inside the
            // initializer, so missing values throw before anything is returned.
            return new Process
            {
                StartInfo =
                {
                    Arguments = AppArgs,
                    FileName = GetFullPath(),
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
        }
        #endregion

        #region Get/ Set
        public string AppFileName
        {
            get { return _appFileName; }
            set { _appFileName = value; }
        }

        public string AppConfigFileFullPath
        {
            get { return _appConfigFileFullPath; }
            set { _appConfigFileFullPath = value; }
        }

        public string AppArgs
        {
            get { return _appArgs; }
            set { _appArgs = value; }
        }

        public string DirectoryPath
        {
            get { return _path; }
            set { _path = value; }
        }

        public string AppName
        {
            get { return _appName; }
            set { _appName = value; }
        }

        public string ResFile
        {
            get { return _resFile; }
            set { _resFile = value; }
        }

        public string LogFile
        {
            get { return _logFile; }
            set { _logFile = value; }
        }
        #endregion

    }
}
