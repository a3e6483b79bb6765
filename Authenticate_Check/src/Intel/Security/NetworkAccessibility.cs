/*
 * Lazily creates one shared instance and reports internet reachability by first checking for any
 * network interface and then deferring to the cached connectivity probe. Any exception yields
 * false.
 */
using System;
using System.Net.NetworkInformation;

namespace Intel.Security
{
    public sealed class NetworkAccessibility
    {
        private static volatile NetworkAccessibility _instance = null;
        private static readonly object SyncObject = new object();

        private NetworkAccessibility()
        {
        }

        public static NetworkAccessibility Instance
        {
            get
            {
                // The volatile field lets this unlocked read skip the lock once an instance
                // exists, and the second check under the lock stops two threads from each creating
                // one.
                if (_instance == null)
                {
                    lock (SyncObject)
                    {
                        if (_instance == null)
                            _instance = new NetworkAccessibility();
                    }
                }

                return _instance;
            }
        }

        public bool IsInternetAvailable()
        {
            try
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                    return false;
                return NetworkListManager.Instance.IsConnectedToInternet;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
