using System;

namespace Intel.PeTS.TDK.Plugins
{
    /// <summary>
    /// Default IEventUtils implementation, which raises each event synchronously on the caller's
    /// thread.
    /// </summary>
    public class EventUtils : IEventUtils
    {
        #region IEventUtils Events

        public event Action<Object, TestToolInitEventArgs> TestToolInitDone;
        public event Action<Object, PackageStartEventArgs> PackageStart;
        public event Action<Object, PackageEndEventArgs> PackageEnd;
        public event Action<Object, TestStartEventArgs> TestStart;
        public event Action<Object, TestEndEventArgs> TestEnd;
        public event Action<Object, SubTestStartEventArgs> SubTestStart;
        public event Action<Object, StepStartEventArgs> StepStart;
        public event Action<Object, StepEndEventArgs> StepEnd;

        #endregion // IEventUtils Events

        /// <summary>
        /// Initializer for running tool event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event TestToolInitDone
        /// </param>
        public void OnTestToolInitDone(Object sender, TestToolInitEventArgs args)
        {
            // With no subscribers the call does nothing. Subscribers run in the order they
            // subscribed, and an exception in one stops the rest and reaches the caller.
            if (TestToolInitDone != null)
                TestToolInitDone(sender, args); 
        }

        /// <summary>
        /// Initializer for package start event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked before tool run test package
        /// </param>
        public void OnPackageStart(Object sender, PackageStartEventArgs args)
        {
            // The null check and the invoke read the field twice, so an unsubscribe from another
            // thread between them can cause a NullReferenceException.
            if (PackageStart != null)
                PackageStart(sender, args);
        }

        /// <summary>
        /// Initializer for test start event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked before test run
        /// </param>
        public void OnTestStart(Object sender, TestStartEventArgs args)
        {
            if (TestStart != null)
                TestStart(sender, args);
        }

        /// <summary>
        /// Initializer for sub test start event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked before sub test run
        /// </param>
        public void OnSubTestStart(Object sender, SubTestStartEventArgs args)
        {
            if (SubTestStart != null)
                SubTestStart(sender, args);
        }

        /// <summary>
        /// Initializer for step start event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked before step run
        /// </param>
        public void OnStepStart(Object sender, StepStartEventArgs args)
        {
            // Handlers run before the step does, so a slow handler delays the start of the step.
            if (StepStart != null)
                StepStart(sender, args);
        }

        /// <summary>
        /// Initializer for package end event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked after tool run test package
        /// </param>
        public void OnPackageEnd(Object sender, PackageEndEventArgs args)
        {
            if (PackageEnd != null)
                PackageEnd(sender, args);
        }

        /// <summary>
        /// Initializer for test end event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked after test run
        /// </param>
        public void OnTestEnd(Object sender, TestEndEventArgs args)
        {
            if (TestEnd != null)
                TestEnd(sender, args);
        }

        /// <summary>
        /// Initializer for step end event handler
        /// </summary>
        /// <param name="args">
        /// Event arguments for the event invoked after step run;
        /// The arguments contains the logger records list for the current step
        /// </param>
        public void OnStepEnd(Object sender, StepEndEventArgs args)
        {
            // The records array is passed through as it is, so any handler may read or change it.
            if (StepEnd != null)
                StepEnd(sender, args);
        }
    }
}
