// Stand-in for the Windows Script Host shell object (COM class WshShell of IWshRuntimeLibrary):
// only CreateShortcut, which the installers call.
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        /// <summary>Returns the shortcut of that path (an IWshShortcut); it is written on Save.</summary>
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }
}
