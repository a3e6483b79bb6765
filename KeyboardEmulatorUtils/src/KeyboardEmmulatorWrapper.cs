using ConfigMe.DataStructure.Entiteis;
using KeyboardEmulatorDevice;
using KeyboardEmulatorUtils.Config;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utils;

namespace KeyboardEmulatorUtils
{
    /// <summary>
    /// Sends the key sequences of a key-map file through the keyboard emulator on the COM port named
    /// in the AutomationParameters ("KeyboardEmulator" / "KeyBoardEmmulatorComPort", COM1 when
    /// unset). Each line of the map is "name = key key ...": "EnteringAction" enters the setup
    /// screen, "SaveAction" saves and leaves it, and each menu is "MenuType" or "MenuType MenuValue".
    /// </summary>
    public class KeyboardEmmulatorWrapper : IDisposable
    {
        private const string ENTERING_ACTION = "EnteringAction";
        private const string SAVE_ACTION = "SaveAction";

        private readonly Dictionary<string, string[]> _actions = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        private UsbKeyboardEmulator _emulator;

        public KeyboardEmmulatorWrapper(string mapFile, MeEntity configMeEntity)
        {
            foreach (string line in File.ReadAllLines(mapFile))
            {
                int separator = line.IndexOf('=');
                if (line.TrimStart().StartsWith("#") || separator < 0)
                    continue;
                _actions[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// True when the map holds the menu, alone or with a value.
        /// </summary>
        public bool IsMenuEnabled(string menuType)
        {
            return !string.IsNullOrWhiteSpace(menuType) && _actions.Keys.Any(name => name.Equals(menuType, StringComparison.OrdinalIgnoreCase) || name.StartsWith(menuType + " ", StringComparison.OrdinalIgnoreCase));
        }

        public void RunEnteringAction()
        {
            Send(ENTERING_ACTION);
        }

        public void RunSaveAction()
        {
            Send(SAVE_ACTION);
        }

        /// <summary>
        /// Sends the keys of "menuType menuValue", or of "menuType" when the map has no line for the value.
        /// </summary>
        public void RunActions(string menuType, string menuValue = null)
        {
            string name = menuType + " " + menuValue;
            Send(!string.IsNullOrWhiteSpace(menuValue) && _actions.ContainsKey(name) ? name : menuType);
        }

        private void Send(string name)
        {
            if (!_actions.TryGetValue(name, out string[] keys))
                throw new InvalidOperationException("The key map has no action \"" + name + "\"");
            if (_emulator == null)
            {
                if (!Enum.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("KeyboardEmulator", "KeyBoardEmmulatorComPort"), out COMPort port))
                    port = COMPort.COM1;
                _emulator = new UsbKeyboardEmulator((int)port);
            }
            foreach (string key in keys)
                _emulator.SendKey(key);
        }

        public void Dispose()
        {
            _emulator = null;
        }
    }
}
