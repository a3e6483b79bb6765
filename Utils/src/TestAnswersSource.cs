namespace Utils
{
    /// <summary>
    /// Where the SPI/PSS steps take their answers from: the values stored in the image, or
    /// questions to the user. The automation parameter "SPI/PSS Automation" / "AnswerSource"
    /// holds one of these names. The fast-read steps of 063 name the image flow automation or
    /// FITAutomatedSteps and the questions sheet: the same values under their names.
    /// </summary>
    public enum TestAnswersSource
    {
        ImageValues,
        QuestionsToUser,
        automation = ImageValues,
        FITAutomatedSteps = ImageValues,
        sheet = QuestionsToUser
    }
}
