using System;

namespace Intel.PeTS.TDK.Plugins
{

    /// <summary>
    /// Interface for Event methods
    /// </summary>
    public interface IEventUtils
    {
        /// <summary>
        /// Raised once the test tool has finished initializing; its arguments carry no data.
        /// </summary>
        event Action<Object, TestToolInitEventArgs> TestToolInitDone;

        /// <summary>
        /// Initializer for package start event handler
        /// </summary>
        event Action<Object, PackageStartEventArgs> PackageStart;

        /// <summary>
        /// Initializer for package end event handler
        /// </summary>
        event Action<Object, PackageEndEventArgs> PackageEnd;
        
        /// <summary>
        /// Actions taken before test run
        /// </summary>
        event Action<Object, TestStartEventArgs> TestStart;

        /// <summary>
        /// Actions taken after test run
        /// </summary>
        event Action<Object, TestEndEventArgs> TestEnd;

        /// <summary>
        /// Actions taken before sub test  run
        /// </summary>
        event Action<Object, SubTestStartEventArgs> SubTestStart;

        /// <summary>
        /// Actions taken before test step run
        /// </summary>
        event Action<Object, StepStartEventArgs> StepStart;

        /// <summary>
        /// Actions taken after test step run
        /// </summary>
        event Action<Object, StepEndEventArgs> StepEnd;

        /// <summary>
        /// Initializer for running tool event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event TestToolInitDone
        /// </param>
        void OnTestToolInitDone(Object sender, TestToolInitEventArgs args);

        /// <summary>
        /// Initializer for package start event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked before tool run test package
        /// </param>
        void OnPackageStart(Object sender, PackageStartEventArgs args);

        /// <summary>
        /// Initializer for test start event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked before test run
        /// </param>
        void OnTestStart(Object sender, TestStartEventArgs args);

        /// <summary>
        /// Initializer for sub test start event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked before sub test run
        /// </param>
        void OnSubTestStart(Object sender, SubTestStartEventArgs args);
        
        /// <summary>
        /// Initializer for step start event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked before step run
        /// </param>
        void OnStepStart(Object sender, StepStartEventArgs args);

        /// <summary>
        /// Initializer for package end event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked after tool run test package
        /// </param>
        void OnPackageEnd(Object sender, PackageEndEventArgs args);

        /// <summary>
        /// Initializer for test end event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked after test run
        /// </param>
        void OnTestEnd(Object sender, TestEndEventArgs args);

        /// <summary>
        /// Initializer for step end event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked after step run;
        /// The arguments contains the logger records list for the current step
        /// </param>
        void OnStepEnd(Object sender, StepEndEventArgs args);
    }
}
