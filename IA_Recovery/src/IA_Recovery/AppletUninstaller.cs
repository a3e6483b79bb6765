namespace IA_Recovery
{
    using System;
    using System.IO;
    using Intel.Dal;

    /// <summary>
    /// Clears one Authenticate applet out of DAL (through JHI) and installs it again from the
    /// engine's applet packages, noting each step in its log.
    /// </summary>
    class AppletUninstaller
    {
        protected readonly string appletId;
        protected readonly string appletName;

        /// <summary>What this applet's clear and reinstall did, for the restart log.</summary>
        public string log = string.Empty;

        public AppletUninstaller(string appletId, string appletName)
        {
            this.appletId = appletId;
            this.appletName = appletName;
        }

        /// <summary>The engine's applet packages, one "&lt;applet GUID&gt;.dalp" each.</summary>
        public static string AppletsFolder
        {
            get { return Path.Combine(LogRetriever.ProgramFilesX86Str(), "Intel\\Intel Authenticate\\Engine\\Applets"); }
        }

        /// <summary>
        /// Uninstalls the applet. False when it is not installed or JHI refuses, so that it is
        /// not installed again.
        /// </summary>
        public virtual bool ClearApplet()
        {
            try
            {
                uint sessions;
                Jhi.Instance.GetSessionsCount(appletId, out sessions);
                log += string.Format("{0} is installed with {1} open session(s).\n", appletName, sessions);
                Jhi.Instance.Uninstall(appletId);
                log += string.Format("{0} was uninstalled.\n", appletName);
                return true;
            }
            catch (JhiException ex)
            {
                log += string.Format("{0} was not cleared: {1}\n", appletName, ex.JhiRet);
                return false;
            }
        }

        public void InstallApplet()
        {
            var package = Path.Combine(AppletsFolder, appletId + ".dalp");
            try
            {
                Jhi.Instance.Install(appletId, package);
                log += string.Format("{0} was installed from {1}.\n", appletName, package);
            }
            catch (JhiException ex)
            {
                log += string.Format("{0} was not installed from {1}: {2}\n", appletName, package, ex.JhiRet);
            }
        }
    }
}
