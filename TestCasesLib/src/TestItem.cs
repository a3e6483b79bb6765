/*
 * Abstract base for runnable test items, holding name, description, status, pass and skip flags
 * and a named parameter set, while subclasses supply Exec, Abort, Pause and Resume. Status and the
 * pass flag share one lock, and every parameter access goes through a second lock. Readers get
 * clones of the parameters, and writers go through SetParameter or SetParameters. Setting
 * FullyManual or isSkip to true also moves the status, and Reset returns the item to a stopped,
 * not-passed, not-warned, not-skipped state.
 */
using System;
using System.Reflection;

using ConfigCore.ConfigEngine;
using Utils;
using Utils.Exceptions;
using Intel.PeTS.TDK;
using ParameterInfo = Intel.PeTS.TDK.ParameterInfo;

using System.Windows;

using Intel.PeTS.TDK.Plugins;
using System.Xml.Serialization;

namespace TestCasesLib
{
    public abstract class TestItem : ITestItem
    {
        #region Private Fields

        /// <summary>
        /// Guards every read and write of _parameters below, including cloning and copying.
        /// </summary>
        protected object _parametersLock;
        protected object _configPropetiesLock;

        protected Parameters _parameters;

        private bool _isPass;
        private Status _currentStatus;
        /// <summary>
        /// Shared by CurrentStatus and IsPass, so both are read and written under the same lock.
        /// </summary>
        protected object _statusLock;
        protected bool _runTest;
        protected bool _fullyManual;
        protected bool _isTBSkipped = false;

        protected IEventUtils _eventUtils;

        public abstract bool Manual { get; }

        #endregion

        #region Public Methods

        public abstract bool Exec();
        public abstract void Abort();
        public abstract void Pause();
        public abstract void Resume();


        #endregion

        #region Constructors

        /// <summary>
        /// Every other constructor chains into this one, so the locks, an empty parameter set,
        /// status Stop, not passed, description "N/A" and RunTest true are all set before Name or
        /// Description is assigned.
        /// </summary>
        protected TestItem(IEventUtils eventUtils)
        {
            EventUtils = eventUtils;

            _parameters = new Parameters();
            _parametersLock = new object();
            _isPass = false;
            _currentStatus = Status.Stop;
            _statusLock = new object();
            Description = "N/A";
            _runTest = true;
        }

        protected TestItem(string name, IEventUtils eventUtils)
            : this(eventUtils)
        {
            Name = name;
        }

        protected TestItem(string name, string desc, IEventUtils eventUtils)
            : this(name, eventUtils)
        {
            Description = desc;
        }

        #endregion

        #region Public Properties

        public IEventUtils EventUtils
        {
            get { return _eventUtils; }
            set { _eventUtils = value; }
        }

        /// <summary>
        /// The setter is protected, so only the item and its subclasses change the status;
        /// FullyManual, isSkip and Reset also go through this virtual setter.
        /// </summary>
        public virtual Status CurrentStatus
        {
            get { lock (_statusLock) { return (_currentStatus); } }
            protected set { lock (_statusLock) { _currentStatus = value; } }
        }

        public virtual bool FullyManual
        {
            get { return _fullyManual; }
            set
            {
                _fullyManual = value;
                if (_fullyManual)
                {
                    // Turning manual mode on moves the status to Pause; turning it off leaves the
                    // status as it is.
                    CurrentStatus = Status.Pause;
                }
            }
        }

        public virtual string Description { get; set; }

        public virtual int ID { get; set; }

        public virtual string Name { get; set; }

        public virtual bool IsPass
        {
            get { lock (_statusLock) { return _isPass; } }
            set { lock (_statusLock) { _isPass = value; } }
        }

        public virtual bool RunTest
        {
            get { return _runTest; }
            set { _runTest = value; }
        }

        public virtual Guid Uuid { get; protected set; }

        public virtual void Reset()
        {
            // Status is set to Stop before isSkip is cleared, because clearing isSkip does not
            // change the status by itself.
            CurrentStatus = Status.Stop;
            IsPass = false;
            isWarning = false;
            isSkip = false;
        }
        /// <summary>
        /// Each SetParameter overload forwards to the parameter set under the lock and returns its
        /// result unchanged.
        /// </summary>
        public bool SetParameter(string name, string value)
        {
            lock (_parametersLock)
            {
                return _parameters.SetParameter(name, value);
            }
        }

        public bool SetParameter(string name, string value, bool valueSerialized)
        {
            lock (_parametersLock)
            {
                return _parameters.SetParameter(name, value, valueSerialized);
            }
        }

        public bool SetParameter(string name, string value, Type type, bool valueSerialized)
        {
            lock (_parametersLock)
            {
                return _parameters.SetParameter(name, value, type, valueSerialized);
            }
        }

        public virtual string GetParameterValue(string name)
        {
            lock (_parametersLock)
            {
                ParameterInfo retVal = _parameters.GetParameter(name);
                // A missing parameter yields null rather than an exception.
                return (retVal == null) ? null : retVal.Value;
            }
        }

        public virtual bool RemoveParameter(string name)
        {
            lock (_parametersLock)
            {
                return _parameters.RemoveParameter(name);
            }
        }

        public virtual Parameters GetParameters()
        {
            lock (_parametersLock)
            {
                // Callers get a clone, so their changes do not reach this item; SetParameter or
                // SetParameters must be used to change it.
                return (Parameters)_parameters.Clone();
            }
        }

        public virtual void SetParameters(Parameters parameters)
        {
            lock (_parametersLock)
            {
                // Fills the existing instance through CopyParameters instead of replacing the
                // field, so the lock keeps guarding the same object.
                _parameters.CopyParameters(parameters);
            }
        }

        public ConfigRepository ConfigRep
        {
            get
            {
                // Returns the static ConfigRepository.Instance, so no repository is held per item.
                return ConfigRepository.Instance;
            }
        }

        /// <summary>
        /// Calls made through ITestItem reach this explicit implementation, so an override of the
        /// virtual GetParameters does not change what interface callers receive.
        /// </summary>
        Parameters ITestItem.GetParameters()
        {
            lock (_parametersLock)
            {
                return (Parameters)_parameters.Clone();
            }
        }

        #endregion

        public PackagesManagerLib.TestItemFailureBehavior FailureBehavior
        {
            get;
            set;
        }

        public string SubTestName
        {
            get;
            set;
        }

        #region ITestItem Members


        public virtual bool isWarning
        { get; set; }

        public virtual bool isMandatory
        { get; set; }

        public virtual bool isSkip
        {
            get { return _isTBSkipped; }
            set
            {
                _isTBSkipped = value;
                // Setting skip moves the status to Skip; clearing it leaves the status unchanged.
                if (_isTBSkipped)
                {
                    CurrentStatus = Status.Skip;
                }
            }
        }

        #endregion
    }
}
