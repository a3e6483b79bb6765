/*
 * Defines the shared base for sensor wrappers over Windows Runtime devices. Subclasses supply
 * initialization, property access, polling and event subscription, while the base keeps polling
 * from overlapping disposal and offers helpers. ReadReport and Dispose share one lock object and
 * the disposed flag, so a poll never overlaps Clear, and after Dispose every ReadReport returns
 * null. GetSensorWithTimeout turns a WinRT async operation into a Task via ConvertToTask and races
 * it against a delay. The GetSafely helpers turn a failing property read into a view model that
 * carries the exception instead of throwing, and the message helpers format error text that
 * includes the sensor type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using PelteRex.CommonResources;
using PelteRex.CommonResources.PNRHelpers;
using SensorViewer.Common;
using SensorViewer.Common.Enums;
using SensorViewer.Common.PropertiesViewModels;

namespace WinRTActionProvider.Abstract
{
    public abstract class WinRTSensor : IDisposable
    {
        /// <summary>
        /// Guards Poll and Dispose; ReadReport only tries to take it, so contention makes
        /// ReadReport return null rather than wait.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Set under _lock by Dispose and read under it by ReadReport; nothing resets it.
        /// </summary>
        private bool _isDisposed;

        public uint SensorId { get; set; }
        public LUID SensorLUID { get; set; }
        public Guid SensorGUID { get; set; }
        public Guid PersistentUniqueId { get; set; }
        public bool SupportMultipleInstance { get; set; }
        public List<ReadOnlyPropertyViewModel> SensorReadOnlyProperties { get; set; }
        public abstract System.Threading.Tasks.Task InitDefault(uint timeout, NewSensorDataReceived newSensorDataHandler);

        /// <summary>
        /// Subclasses may override this to initialize from an enumerated DeviceInformation; unless
        /// overridden it throws NotSupportedException naming the async overload.
        /// </summary>
        public virtual bool InitDefault(uint timeout, DeviceInformation sensorDevice, NewSensorDataReceived newSensorDataHandler)
        {
            throw new NotSupportedException("Use InitDefault(uint, NewSensorDataReceived)");
        }

        public bool InitSensorReadOnlyPnpProperty(DeviceInformation sensorDevice)
        {
            // The list is replaced on every call, so properties from an earlier call are dropped
            // even if this one fails.
            SensorReadOnlyProperties = new List<ReadOnlyPropertyViewModel>();
            bool suc = false;

            try
            {
                var propertyList = new List<string>(SensorProperty.PnpPropertyDictionary.Keys);

                foreach (var key in propertyList)
                {
                    object obj = sensorDevice.Properties[key];
                    // Keys whose value is null are skipped, so the list holds only properties the
                    // device reports with a value.
                    if (obj != null)
                    {
                        string displayValue = null;
                        // For these two keys the raw value is translated through
                        // TypeCategoryDictionary by its upper-cased text; if that lookup throws,
                        // the whole call ends with false.
                        if (key == "{D4247382-969D-4F24-BB14-FB9671870BBF},2" || key == "{D4247382-969D-4F24-BB14-FB9671870BBF},3")
                        {
                            displayValue = SensorProperty.TypeCategoryDictionary[(obj.ToString()).ToUpper()];
                        }

                        var pnpProperty = SensorProperty.PnpPropertyDictionary[key];
                        // Falls back to the raw value's text when no translation applied.
                        displayValue = displayValue == null ? obj.ToString() : displayValue;
                        SensorReadOnlyProperties.Add(new ReadOnlyPropertyViewModel(pnpProperty, displayValue, null));
                    }
                }

                // Reached only when every key was processed; any exception skips this and the
                // method returns false, leaving the list with whatever was added before the
                // failure.
                suc = true;
            }
            catch (Exception)
            { }

            return suc;
        }

        public abstract SensorType SensorType { get; }
        public abstract IEnumerable<PropertyViewModel> GetAllProperties(WinRTSensorDataProvider api, GeneralSensor generalSensor);
        public string FriendlyName { get; set; }

        public abstract object GetProperty(ReadWriteSensorProperty property);
        public abstract void SetProperty(ReadWriteSensorProperty property, object value);
        /// <summary>
        /// Subclasses override this to report false when polling through ReadReport is not
        /// available; the base assumes it is.
        /// </summary>
        public virtual bool IsPollingEnable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns null without waiting when another thread holds the lock (a concurrent ReadReport
        /// or Dispose), and null after disposal; otherwise returns what Poll produces, and
        /// exceptions from Poll propagate after the lock is released.
        /// </summary>
        public SensorRecord ReadReport(uint timeout)
        {
            if (!Monitor.TryEnter(_lock))
            {
                return null;
            }
        
            try
            {
                return _isDisposed ? null : this.Poll(timeout);
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        /// <summary>
        /// Called only from ReadReport while _lock is held, so implementations never run
        /// concurrently with each other or with Clear.
        /// </summary>
        protected abstract SensorRecord Poll(uint timeout);

        public abstract bool StartEvent();

        public abstract bool StopEvent();

        /// <summary>
        /// Setting the flag and calling Clear under the same lock lets a poll in progress finish
        /// first and prevents any later poll; Dispose blocks until the lock is free.
        /// </summary>
        public void Dispose()
        {
            lock (_lock)
            {
                _isDisposed = true;
                this.Clear();
            }
        }

        /// <summary>
        /// Runs under _lock on each Dispose; subclasses drop their handler references here.
        /// </summary>
        protected abstract void Clear();

        /// <summary>
        /// Completes with the operation's result if it finishes before millisecondsTimeout elapses;
        /// otherwise it cancels the operation and throws TimeoutException. The uint is cast to int,
        /// so uint.MaxValue becomes -1, which Task.Delay treats as an infinite wait, while other
        /// values above int.MaxValue become negative numbers that Task.Delay rejects.
        /// </summary>
        protected async Task<T> GetSensorWithTimeout<T>(Windows.Foundation.IAsyncOperation<T> operation, uint millisecondsTimeout)
        {
            var sensorRetrieveOperation = ConvertToTask(operation);
            var timeout = Task.Delay((int)millisecondsTimeout);

            // WhenAny returns whichever task finished first; if that is not the operation task,
            // the timeout won.
            if (sensorRetrieveOperation != await Task.WhenAny(sensorRetrieveOperation, timeout).ConfigureAwait(false))
            {
                try
                {
                    // Cancel may raise OperationCanceledException, which is ignored so that the
                    // TimeoutException below is what the caller sees.
                    operation.Cancel();
                }
                catch (OperationCanceledException)
                {}

                // Operation timed out
                throw new TimeoutException(string.Format("Failed to get sensor {0} in {1} timeout.", this.SensorType, millisecondsTimeout));
            }

            // The operation task has completed here; if it faulted or was canceled, Result throws
            // an AggregateException wrapping the cause.
            return sensorRetrieveOperation.Result;
        }

        /// <summary>
        /// Bridges a WinRT IAsyncOperation to a Task by assigning its Completed handler, which maps
        /// each final status to the matching TaskCompletionSource call; Started is ignored because
        /// it is not a final state.
        /// </summary>
        private static Task<TResult> ConvertToTask<TResult>(Windows.Foundation.IAsyncOperation<TResult> operation)
        {
            var tcs = new TaskCompletionSource<TResult>();
            operation.Completed = (op, status) =>
            {
                switch (op.Status)
                {
                    case Windows.Foundation.AsyncStatus.Started:
                        break;
                    case Windows.Foundation.AsyncStatus.Completed:
                        tcs.SetResult(op.GetResults());
                        break;
                    case Windows.Foundation.AsyncStatus.Error:
                        tcs.SetException(op.ErrorCode);
                        break;
                    case Windows.Foundation.AsyncStatus.Canceled:
                        tcs.SetCanceled();
                        break;
                }
            };
            return tcs.Task;
        }

        /// <summary>
        /// Runs the getter and wraps its string in a read-only view model named after the property;
        /// an exception is stored in the view model instead of thrown, so one failing property does
        /// not stop a property list from being built.
        /// </summary>
        protected static PropertyViewModel GetSafelyReadOnlyProperty(ReadOnlySensorProperty propertyType, Func<string> getPropertyFunc)
        {
            try
            {
                var property = getPropertyFunc();

                return new ReadOnlyPropertyViewModel(propertyType.ToString(), property, null);
            }
            catch (Exception exp)
            {
                return new ReadOnlyPropertyViewModel(propertyType.ToString(), null, exp);
            }
        }

        /// <summary>
        /// Same pattern for read-write properties, but the view model comes from
        /// api.GetCorrespondingReadWriteProperty, which gets either the value with no exception or
        /// a null value with the caught exception.
        /// </summary>
        protected static PropertyViewModel GetSafelyReadWriteProperty(ReadWriteSensorProperty propertyType, Func<object> getPropertyFunc, WinRTSensorDataProvider api, GeneralSensor generalSensor)
        {
            try
            {
                var property = getPropertyFunc();

                return api.GetCorrespondingReadWriteProperty(propertyType, property, generalSensor, null);
            }
            catch (Exception exp)
            {
                return api.GetCorrespondingReadWriteProperty(propertyType, null, generalSensor, exp);
            }
        }

        protected string InvalidPropertyValueErrorMessage(ReadWriteSensorProperty propertyName, object value)
        {
            // A null value appears as the text NULL in the message.
            return string.Format("Failed to set property \"{0}\" with value \"{1}\" for sensor from type {2}."
                                        , propertyName
                                        , value ?? "NULL"
                                        , this.SensorType);
        }

        protected string PropertyNotExistsErrorMessage(ReadWriteSensorProperty propertyName)
        {
            return PropertyNotExistsErrorMessage(propertyName.ToString());
        }

        protected string PropertyNotExistsErrorMessage(string propertyName)
        {
            return string.Format("Failed to set property \"{0}\" from type {1}. The property is not supported by the sensor."
                                        , propertyName
                                        , this.SensorType);
        }

        protected string GetReadingNullError()
        {
            return string.Format("NULL reading received from sensor {0}.", this.SensorType);
        }

        protected string GetReadingEmptyError()
        {
            return string.Format("EMPTY reading received from sensor {0}.", this.SensorType);
        }

        protected string SensorInitFailedError()
        {
            return string.Format("EMPTY reading received from sensor {0}.", this.SensorType);
        }
    }
}
