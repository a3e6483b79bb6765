// Stand-in for JhiSharp's Jhi (Intel DAL host interface): the engine's applets are the packages copied
// into a folder ($JHI_APPLETS, else ~/.jhi-applets), one "<applet id>.dalp" file each. No session
// can be opened through this stand-in, so an installed applet has none.
using System;
using System.IO;

namespace Intel.Dal
{
    public class Jhi
    {
        private static readonly Jhi instance = new Jhi();

        private Jhi()
        {
        }

        public static Jhi Instance
        {
            get { return instance; }
        }

        private static string AppletsFolder
        {
            get
            {
                return Environment.GetEnvironmentVariable("JHI_APPLETS")
                       ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".jhi-applets");
            }
        }

        private static string Installed(string appId)
        {
            return Path.Combine(AppletsFolder, appId + ".dalp");
        }

        public void Install(string appId, string srcFile)
        {
            if (!File.Exists(srcFile))
                throw new JhiException(JHI_ERROR_CODE.JHI_FILE_NOT_FOUND);
            Directory.CreateDirectory(AppletsFolder);
            File.Copy(srcFile, Installed(appId), true);
        }

        public void Uninstall(string appId)
        {
            if (!File.Exists(Installed(appId)))
                throw new JhiException(JHI_ERROR_CODE.JHI_APPLET_NOT_INSTALLED);
            File.Delete(Installed(appId));
        }

        public void GetSessionsCount(string appId, out uint sessionsCount)
        {
            if (!File.Exists(Installed(appId)))
                throw new JhiException(JHI_ERROR_CODE.JHI_APPLET_NOT_INSTALLED);
            sessionsCount = 0;
        }
    }
}
