// Stand-in for the Windows Script Host shortcut interface (COM IWshShortcut of the interop
// assembly): the members the installers use.
namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }

        string IconLocation { get; set; }

        string TargetPath { get; set; }

        string WorkingDirectory { get; set; }

        void Save();
    }
}
