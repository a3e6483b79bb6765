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
            // Enum.Parse throws an ArgumentNullException when AnswerSource is null, and an
            // ArgumentException when the name is empty or unrecognised. It is case-sensitive.
            var answerSource = (TestAnswersSource)System.Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            bool imageAnswerSource = false;

            // Returns false only when the answer source is Image, and true for every other parsed
            // value.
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
