namespace TestCasesLib
{
    /// <summary>
    /// A sub test of a test case: the rows of its steps, from the step that names it (StartIndex)
    /// to the next named step or the last step (EndIndex).
    /// </summary>
    public class Subtest
    {
        public Subtest(int startIndex, int endIndex)
        {
            StartIndex = startIndex;
            EndIndex = endIndex;
        }

        public int StartIndex { get; }

        public int EndIndex { get; }
    }
}
