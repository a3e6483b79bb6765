namespace Utils.FIT
{
    /// <summary>
    /// Where the SPI/PSS steps take their answers from: the values stored in the image, or
    /// questions to the user. The automation parameter "SPI/PSS Automation" / "AnswerSource"
    /// holds one of these names.
    /// </summary>
    public enum TestAnswersSource
    {
        ImageValues,
        QuestionsToUser
    }
}
