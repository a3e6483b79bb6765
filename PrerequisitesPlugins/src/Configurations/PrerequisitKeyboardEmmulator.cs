/*
 * Matches when UseKeyboardEmmulator in the KeyboardEmulator section is not true.
 * PrerequisitNoKeyboardEmmulator reads the same key and returns the opposite. IsAvailable always
 * returns false.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;

    [PrerequisitAttribute(DisplayName = "Use Keyboard Emmulator", Name = "Configurations_Use_KeyboardEmmulator", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitKeyboardEmmulator : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            bool isEmmulator = false;
            // An absent or unparsable value makes TryParse give false, so this method returns
            // true.
            bool.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("KeyboardEmulator", "UseKeyboardEmmulator"), out isEmmulator);

            return !isEmmulator;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
