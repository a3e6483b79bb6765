/*
 * Builds a dotted version string from the software, dll and other keys of the VERSION section in
 * update.ini; returns an empty string if three values do not come back or any value is empty.
 */
using Intel.SSR.Formats.Ini;
using System.Windows.Forms;

namespace tutilities.Versions
{
    public class Versions
    {

        public static string GetFullAppVersion()
        {
            string[] versionParts = IniControl.IniReadValues("update.ini", "VERSION", new string[]{"software","dll","other"});
            if (versionParts.Length != 3)
                return string.Empty;
            if (versionParts[0] != string.Empty && versionParts[1] != string.Empty && versionParts[2] != string.Empty)
                return string.Format("{0}.{1}.{2}",versionParts[0],versionParts[1],versionParts[2]);
            else
                return string.Empty;
        }
    }
}
