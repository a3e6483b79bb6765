/*
 * Matches only when UseKeyboardEmmulator in the KeyboardEmulator section parses as true. For the
 * same key it is the reverse of PrerequisitKeyboardEmmulator. IsAvailable always returns false.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "Not using Keyboard Emmulator", Name = "Configurations_NO_KeyboardEmmulator", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitNoKeyboardEmmulator : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool isEmmulator = false;
            // TryParse ignores case, so "True" and "TRUE" both match. A missing or unparsable
            // value gives false.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("KeyboardEmulator", "UseKeyboardEmmulator"), out isEmmulator);

            return isEmmulator;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
