/*
 * Declares a delegate that takes a selected package path, a parameterless delegate, and two enums
 * that map test-block and test-case column kinds to fixed zero-based integer positions.
 */
namespace ComplianceTool
{
    public delegate void InvokeLoadProjectAndUpdateGui(string SelectedPackagePath);

    public delegate void MainDesignFrm();

    public enum TBColumns
    {
        TestBlockStatus = 0,
        TestBlockName = 1,
        TestBlockDescription = 2,
        TestBlockParameter = 3,
        TestBlockID = 4,
        TestBlockRun = 5,
        TestBlockFailureBehavior = 6,
        TestBlockSubTestName = 7,
    }

    public enum TcColumns
    {
        TestCaseFailureBehavior = 0,
        TestCaseRun = 1,
        TestCaseStatus = 2,
        TestCaseName = 3,
        TestCaseDescription = 4,
        TestCaseRepeat = 5,
        TestCaseID = 6,
    }
}
