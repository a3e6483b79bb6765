/*
 * Reads AnswerSource from the "SPI/PSS Automation" section as a TestAnswersSource. It matches
 * unless that source is ImageValues. The class is exported through MEF as an IPrerequisite, and
 * IsAvailable always returns false.
 */
namespace Prerequisites.Plugins.Configurations
{
    using Core;
    using ConfigCore.DataStructure.Entiteis;
    using System.ComponentModel.Composition;
    using Utils;
    using Utils.FIT;

    [PrerequisitAttribute(DisplayName = "PrerequisitUseImageValues", Name = "Configurations_Use_ImageValues", IsSelected = true, DisplayToUser = false)]
    [Export(typeof(IPrerequisite))]
    internal class PrerequisitUseImageValues : IPrerequisite
    {
        public bool IsMatched(SystemEntity entity)
        {
            // A missing, empty or unrecognised AnswerSource (the match is case-sensitive) reads as
            // QuestionsToUser, as ManualOrAutomatedTeststep reads it.
            var answerSource = System.Enum.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"), out TestAnswersSource parsed) ? parsed : TestAnswersSource.QuestionsToUser;
            // The flag becomes true only for ImageValues. Every other parsed source, and the
            // QuestionsToUser fallback, makes the method return true. For example, "ImageValues"
            // gives false and "QuestionsToUser" gives true.
            bool imageAnswerSource = false;

            if (answerSource == TestAnswersSource.ImageValues)
            {
                imageAnswerSource = true;
            }

            return !imageAnswerSource;
        }

        public bool IsAvailable(SystemEntity entity)
        {
            return false;
        }
    }
}
