// Stand-in for the USB keyboard emulator on a serial port, which types keys into the SUT's BIOS
// and MEBx setup screens: it types nothing, it records each key it is asked to send, one line
// "COM<port> <key>", in the file named by $KEYBOARD_EMULATOR_LOG (keyboard-emulator.log in the
// temporary folder by default), so that what the program sent can be read back.
using System;
using System.IO;

namespace KeyboardEmulatorDevice
{
    public class UsbKeyboardEmulator
    {
        private readonly int _port;

        public UsbKeyboardEmulator(int port)
        {
            _port = port;
        }

        public static string LogFile
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("KEYBOARD_EMULATOR_LOG");
                return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "keyboard-emulator.log") : path;
            }
        }

        public void SendKey(string key)
        {
            File.AppendAllText(LogFile, "COM" + _port + " " + key + Environment.NewLine);
        }
    }
}
