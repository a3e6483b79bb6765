/*
 * Declares creation of test cases and logic test blocks by name with an optional description;
 * through this interface, Mandetory may be omitted for CreateLogicTestBlockWithLocalAgent and then
 * defaults to true.
 */
using Intel.PeTS.TDK;

namespace TestCasesLib
{
    public interface ITestCasesFactory
    {
        ILogicTestBlock CreateLogicTestBlock(string testSetPlugin, string name, bool Mandetory);
        ILogicTestBlock CreateLogicTestBlock(string testSetPlugin, string name, string desc, bool Mandetory);
        ILogicTestBlock CreateLogicTestBlockWithLocalAgent(string testSetPlugin, string name, string desc, bool Mandetory = true);
        ITestCase CreateTestCase(string name);
        ITestCase CreateTestCase(string name, string desc);
    }
}
