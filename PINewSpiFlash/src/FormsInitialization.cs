namespace PINewSpiFlash
{
    /// <summary>
    /// Names of the answer-sheet parameters that the steps with dialogs take.
    /// </summary>
    public static class FormsInitialization
    {
        public const string UseAnswerSheet = "UseAnswerSheet";
        public const string AnswerSheetPath = "AnswerSheetPath";
    }
}
