using System;
using System.Collections.Generic;

namespace APSCommon.Drivers
{
    /// <summary>
    /// The power-provider driver classes the program knows, and a new instance of one on request.
    /// </summary>
    public static class APSDriverFactory
    {
        private static readonly List<Type> _drivers = new List<Type>();

        public static void RegisterDriver(Type driverType)
        {
            if (!typeof(IAPSDriver).IsAssignableFrom(driverType))
                throw new ArgumentException(driverType + " is not a power provider driver", "driverType");
            lock (_drivers)
            {
                if (!_drivers.Contains(driverType))
                    _drivers.Add(driverType);
            }
        }

        public static IEnumerable<Type> EnumerateRegisteredDrivers()
        {
            lock (_drivers)
            {
                return _drivers.ToArray();
            }
        }

        public static IAPSDriver GetDriver(Type driverType)
        {
            return (IAPSDriver)Activator.CreateInstance(driverType);
        }
    }
}
