namespace KeyboardEmulatorUtils.Config
{
    /// <summary>
    /// Serial port of the keyboard emulator, as named in the AutomationParameters
    /// ("KeyboardEmulator" / "KeyBoardEmmulatorComPort").
    /// </summary>
    public enum COMPort
    {
        COM1 = 1,
        COM2,
        COM3,
        COM4,
        COM5,
        COM6,
        COM7,
        COM8,
        COM9
    }
}
