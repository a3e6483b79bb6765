// Stand-in for JhiSharp's Jhi (Intel DAL host interface): the engine's applets are the packages copied
// into a folder ($JHI_APPLETS, else ~/.jhi-applets), one "<applet id>.dalp" file each. Sessions to an
// installed applet are kept in this process; the applet answers command 0 (copy a buffer inside the
// applet and compare the copy, response code 0 when equal) and command 1 (echo the bytes sent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Intel.Dal
{
    public class Jhi
    {
        private static readonly Jhi instance = new Jhi();
        private readonly List<JhiSession> _sessions = new List<JhiSession>();

        private Jhi()
        {
        }

        public static Jhi Instance
        {
            get { return instance; }
        }

        /// <summary>Whether the JHI library's signature is checked before it is loaded; nothing is loaded here.</summary>
        public static bool DisableDllValidation { get; set; }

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
            lock (_sessions)
                _sessions.RemoveAll(s => s.AppId == appId);
        }

        public void GetSessionsCount(string appId, out uint sessionsCount)
        {
            if (!File.Exists(Installed(appId)))
                throw new JhiException(JHI_ERROR_CODE.JHI_APPLET_NOT_INSTALLED);
            lock (_sessions)
                sessionsCount = (uint)_sessions.Count(s => s.AppId == appId);
        }

        public void CreateSession(string appId, JHI_SESSION_FLAGS flags, byte[] initBuffer, out JhiSession session)
        {
            if (!File.Exists(Installed(appId)))
                throw new JhiException(JHI_ERROR_CODE.JHI_APPLET_NOT_INSTALLED);
            session = new JhiSession(appId);
            lock (_sessions)
                _sessions.Add(session);
        }

        public void CloseSession(JhiSession session)
        {
            lock (_sessions)
                if (!_sessions.Remove(session))
                    throw new JhiException(JHI_ERROR_CODE.JHI_INVALID_SESSION_HANDLE);
        }

        public void SendAndRecv2(JhiSession session, int commandId, byte[] inBuf, ref byte[] outBuf, out int responseCode)
        {
            lock (_sessions)
                if (!_sessions.Contains(session))
                    throw new JhiException(JHI_ERROR_CODE.JHI_INVALID_SESSION_HANDLE);
            switch (commandId)
            {
                case 0:
                    byte[] source = Enumerable.Range(0, outBuf.Length).Select(i => (byte)(i ^ 0x5A)).ToArray();
                    Array.Copy(source, outBuf, source.Length);
                    responseCode = source.SequenceEqual(outBuf) ? 0 : 1;
                    break;
                case 1:
                    if (inBuf == null || inBuf.Length > outBuf.Length)
                        throw new JhiException(JHI_ERROR_CODE.JHI_INVALID_COMMAND);
                    Array.Copy(inBuf, outBuf, inBuf.Length);
                    responseCode = 0;
                    break;
                default:
                    throw new JhiException(JHI_ERROR_CODE.JHI_INVALID_COMMAND);
            }
        }
    }
}
