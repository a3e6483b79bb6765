/*
 * Answer sources parsed by name from the AnswerSource automation setting.
 */
namespace PIGeneral
{
    public enum TestAnswersSource
    {
        ImageValues,
        QuestionsToUser
    }
}
