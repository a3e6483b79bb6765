using System;

namespace Utils
{
    /// <summary>
    /// Tells the runner whether a step needs a person: the SPI/PSS steps are manual unless their
    /// answers come from the image (automation parameter "SPI/PSS Automation" / "AnswerSource").
    /// </summary>
    public static class ManualOrAutomatedTeststep
    {
        public static bool IsManualPSS()
        {
            TestAnswersSource source;
            return !Enum.TryParse(AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"), out source)
                || source != TestAnswersSource.ImageValues;
        }
    }
}
