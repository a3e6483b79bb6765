using System;

namespace Intel.PeTS.TDK.Plugins
{
    /// <summary>
    /// Test start event arguments, invoked before the test case first step run
    /// </summary>
    public class TestStartEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the live test case object rather than a snapshot of it.
        /// </summary>
        public ITestCase Test { get; private set; }

        public TestStartEventArgs(ITestCase test)
        {
            Test = test;
        }
    }

    /// <summary>
    /// Test end event arguments, invoked after the test case run
    /// </summary>
    public class TestEndEventArgs : EventArgs
    {
        public ITestCase Test { get; private set; }

        public TestEndEventArgs(ITestCase test)
        {
            Test = test;
        }
    }

    /// <summary>
    /// Sub Test start event arguments, invoked before the sub test run
    /// </summary>
    public class SubTestStartEventArgs : EventArgs
    {
        /// <summary>
        /// For a sub test the item is exposed under the Step property, the same name used by the
        /// step events.
        /// </summary>
        public ITestItem Step { get; private set; }

        public SubTestStartEventArgs(ITestItem testItem)
        {
            Step = testItem;
        }
    }

    /// <summary>
    /// Step start event arguments, invoked before the test step run
    /// </summary>
    public class StepStartEventArgs : EventArgs
    {
        public ITestItem Step { get; private set; }

        public StepStartEventArgs(ITestItem step)
        {
            Step = step;
        }
    }

    /// <summary>
    /// Step end event arguments, invoked after the test step run.
    /// The arguments contains the logger records list for the current step
    /// </summary>
    public class StepEndEventArgs : EventArgs
    {
        public ITestItem Step { get; private set; }
        /// <summary>
        /// The array is stored as given and may be null; handlers share the same instance with the
        /// caller.
        /// </summary>
        public UtilsInterfaces.ILoggerRecord[] LoggerRecordsList { get; private set; }

        public StepEndEventArgs(ITestItem step, UtilsInterfaces.ILoggerRecord[] recordsList)
        {
            Step = step;
            LoggerRecordsList = recordsList;
        }
    }
}
