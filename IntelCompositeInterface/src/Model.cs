using System;

namespace Intel.Composite.Interface
{
    [Serializable]
    public class ServiceInfo
    {
        /// <summary>
        /// The parameterless constructor lets serializers and object initializers create an
        /// instance and fill the properties afterwards.
        /// </summary>
        public ServiceInfo()
        {
        }

        public string ServiceType
        {
            get;
            set;
        }

        public string ServiceImplType
        {
            get;
            set;
        }

        public string Discriminatory
        {
            get;
            set;
        }

        /// <summary>
        /// True if the service is a singleton, false if multiple instances of the service can be resolved.
        /// </summary>
        public bool IsSingleton
        {
            get;
            set;
        }
    }

    [Serializable]
    public class DefaultParameter<T>
    {
        /// <summary>
        /// The value is set only here, and the private setter keeps it fixed afterwards.
        /// </summary>
        public DefaultParameter(T value)
        {
            Value = value;
        }

        public T Value
        {
            get;
            private set;
        }
    }

    public enum EMultiplicity
    {
        Singleton,

        Multiple,

    }
}
