/*
 * Holds service instances by string key through weak references, so a cached service can still be
 * garbage collected, and guards the dictionary with one lock. FindService returns a live target
 * and drops an entry it finds dead. RemoveService removes by instance and counts down from 50, and
 * the call that reaches zero runs CleanReferences to sweep every dead entry.
 */
using System;
using System.Collections.Generic;
using System.Threading;
namespace Intel.Composite.ServiceRegistry
{ //Keeps a dictionary of weak references to service instances
    internal class ServiceInstancesCache
    {
        Dictionary<string, WeakReference> _serviceInstancesCache = new Dictionary<string, WeakReference>();
        object _serviceInstancesCacheLock = new object();

        const int START_COUNTER_TO_CLEAN = 50;
        int _counterToClean = START_COUNTER_TO_CLEAN;//removals left before dead cache entries are cleaned
        void _HandleCleanReference()
        {
            // Interlocked keeps the countdown consistent because this runs outside the lock; only
            // the call that takes it from 1 to 0 resets it and sweeps.
            int CleanCount = Interlocked.Decrement(ref _counterToClean);
            if (CleanCount == 0)
            {
                Interlocked.Exchange(ref _counterToClean, START_COUNTER_TO_CLEAN);
                CleanReferences();
            }
        }
        public object FindService(string key)
        {
            WeakReference service = null;
            object serviceInstance = null;
            lock (_serviceInstancesCacheLock)
            {
                if (_serviceInstancesCache.TryGetValue(key, out service))
                {
                    if (service.IsAlive)
                    {
                        // The target can be collected between IsAlive and Target, so this may
                        // still yield null for a cached key.
                        serviceInstance = service.Target;
                    }
                    else
                    {
                        // A dead entry is removed on lookup, and the caller gets null as for an
                        // unknown key.
                        _serviceInstancesCache.Remove(key);
                    }
                }
            }
            return serviceInstance;
        }

        public void CacheService(string key, object service)
        {
            lock (_serviceInstancesCacheLock)
            {
                // Replaces any existing entry under the same key.
                _serviceInstancesCache[key] = new WeakReference(service);
            }
        }


        public bool RemoveService(object service)
        {
            var toReturn = false;
            lock (_serviceInstancesCacheLock)
            {
                var serviceKey = (string)null;
                foreach (var cacheEntry in _serviceInstancesCache)
                {
                    // The comparison is by reference, and only the first matching key is removed,
                    // so the same instance cached under other keys stays.
                    if (cacheEntry.Value.Target == service)
                    {
                        serviceKey = cacheEntry.Key;
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(serviceKey))
                {
                    _serviceInstancesCache.Remove(serviceKey);
                    toReturn = true;
                }
            }
            //Clean dictionary of dead references
            _HandleCleanReference();
            return toReturn;
        }

        public void CleanReferences()
        {
            lock (_serviceInstancesCacheLock)
            {
                //Remove the cache keys of dead references
                var keysToClean = new List<string>();
                // Keys are gathered first because removing from a Dictionary while enumerating it
                // throws.
                foreach (var cacheEntry in _serviceInstancesCache)
                {
                    if (cacheEntry.Value.IsAlive == false)
                    {
                        keysToClean.Add(cacheEntry.Key);
                    }
                }
                if (keysToClean.Count > 0)
                {
                    foreach (var key in keysToClean)
                    {
                        _serviceInstancesCache.Remove(key);
                    }
                }
            }
        }
    }
}
