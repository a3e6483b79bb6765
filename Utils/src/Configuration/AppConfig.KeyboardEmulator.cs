using System.Configuration;
using System.IO;

namespace Utils.Configuration
{
    /// <summary>
    /// The keyboard emulator's key-map files (appSettings keys named like the members), in the
    /// KeyboardEmulator folder beside the program by default.
    /// </summary>
    public static partial class AppConfig
    {
        public static string KeyboardEmmulatorBiosDesktopMappingFile => KeyMap("KeyboardEmmulatorBiosDesktopMappingFile", "BiosDesktop.txt");

        public static string KeyboardEmmulatorBiosMobileMappingFile => KeyMap("KeyboardEmmulatorBiosMobileMappingFile", "BiosMobile.txt");

        public static string KeyboardEmmulatorBiosMobileHMappingFile => KeyMap("KeyboardEmmulatorBiosMobileHMappingFile", "BiosMobileH.txt");

        public static string KeyboardEmmulatorMeBxMappingFile => KeyMap("KeyboardEmmulatorMeBxMappingFile", "MEBx.txt");

        public static string KeyboardEmmulatorKeysMappingFile => KeyMap("KeyboardEmmulatorKeysMappingFile", "Keys.txt");

        private static string KeyMap(string key, string fileName)
        {
            return GetAbsolutePath(ConfigurationManager.AppSettings[key] ?? Path.Combine("KeyboardEmulator", fileName));
        }
    }
}
