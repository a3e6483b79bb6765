/*
 * Builds TestCase and LogicTestBlock objects, handing each the IEventUtils given to the
 * constructor, so all objects from one factory share it.
 */
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using Utils;

namespace TestCasesLib
{
    public class TestCasesFactory : ITestCasesFactory
    {
        IEventUtils _eventUtils;
        public TestCasesFactory(IEventUtils eventUtils)
        {
            _eventUtils = eventUtils;
        }
        public ITestCase CreateTestCase(string name)
        {
            return new TestCase(name,_eventUtils);
        }
        public ITestCase CreateTestCase(string name, string desc)
        {
            return new TestCase(name, desc, _eventUtils);
        }

        public ILogicTestBlock CreateLogicTestBlock(string testSetPlugin, string name, bool Mandetory)
        {
            // Delegates to the overload below with a null description.
            return CreateLogicTestBlock(testSetPlugin, name, null , Mandetory);
        }

        public ILogicTestBlock CreateLogicTestBlock(string testSetPlugin, string name, string desc, bool Mandetory)
        {
            return new LogicTestBlock(testSetPlugin, name, desc, Mandetory, false, _eventUtils);
        }

        /// <summary>
        /// No default is declared here, so Mandetory defaults to true only when called through
        /// ITestCasesFactory.
        /// </summary>
        public ILogicTestBlock CreateLogicTestBlockWithLocalAgent(string testSetPlugin, string name, string desc, bool Mandetory)
        {
            // Passing true as the fifth argument is the only difference from CreateLogicTestBlock.
            return new LogicTestBlock(testSetPlugin, name, desc, Mandetory, true, _eventUtils);
        }
    }
}
