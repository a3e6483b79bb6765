/*
 * Writes the engine log consumers' VerbosityLevel DWORD under HKLM, then runs a full
 * Restarter.Restart; the one shared instance comes from instance().
 */
using IA_Recovery;
using Microsoft.Win32;

class verbosityLevelChanger
{
    private const string REG_KEY_PATH = @"SOFTWARE\Intel\Intel Authenticate\Engine\Log Consumers";
    private const string REG_KEY_PATH_FULL = @"HKEY_LOCAL_MACHINE\SOFTWARE\Intel\Intel Authenticate\Engine\Log Consumers";
    private const string VERBOSITY_LEVEL_ARG = "VerbosityLevel";

    private static verbosityLevelChanger verbosChangerSingle = new verbosityLevelChanger();
    private verbosityLevelChanger() { }
    public static verbosityLevelChanger instance()
    {
        return verbosChangerSingle;
    }

    public void changeVerbosityLevel(uint desiredLevel)
    {
        // On 64-bit Windows the 64-bit view is written explicitly; CreateSubKey creates the key
        // path if it is missing.
        if (System.Environment.Is64BitOperatingSystem)
        {
            RegistryKey key64 = RegistryKey.OpenBaseKey(
            RegistryHive.LocalMachine, RegistryView.Registry64);

            RegistryKey subKey64 = key64.CreateSubKey(REG_KEY_PATH);
            subKey64.SetValue(VERBOSITY_LEVEL_ARG, desiredLevel, RegistryValueKind.DWord);
        }

        // Registry.SetValue uses the process's own view and creates the key if absent, so a 32-bit
        // process on a 64-bit OS sets the 32-bit view too.
        Registry.SetValue(REG_KEY_PATH_FULL, VERBOSITY_LEVEL_ARG, desiredLevel, RegistryValueKind.DWord);

        // The restart runs even if the level is unchanged, and blocks until it completes.
        new Restarter().Restart();
    }
}
