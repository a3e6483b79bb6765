using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Mono.Addins;
using Utils.Configuration;
using Utils.Exceptions;

namespace ExtensionLib
{
    public static class DynamicPluginLoader
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(DynamicPluginLoader));
        /// <summary>
        /// Initialize the addin manager if it hasn't been initialized
        /// </summary>
        public static void Initialize()
        {
            // AddinManager.Initialize is only called when the manager is not yet initialized, so
            // repeated calls here leave the existing setup in place.
            if (!AddinManager.IsInitialized)
            {
                InitializeAddinManager();
            }
        }
        /// <summary>
        /// Load and create instances of all plugins that implements type T.
        /// Instance will be created using their default (no param) constructor
        /// </summary>
        /// <typeparam name="T">interface of the plugins you want to load</typeparam>
        /// <exception cref="Exception">Exception if something goes wrong</exception>
        public static List<T> LoadPluginInstances<T>()
        {
            try
            {
                if (!AddinManager.IsInitialized)
                {
                    InitializeAddinManager();
                }
                // Passing false asks Mono.Addins to create the objects without reusing cached
                // instances, with each add-on's default constructor doing the construction.
                return AddinManager.GetExtensionObjects<T>(false).ToList();
            }
            catch (Exception e)
            {
                // The error is logged before the wrapping exception is thrown, so the details
                // reach the debug log even if the caller swallows the exception.
                e.ReportToDebugLog(_debugLog);
                throw new Exception(string.Format("Failed to dynamically load {0} plugins", typeof(T)), e.InnerException);
            }
        }
        /// <summary>
        /// Retrieve extension node info for plugins implementing type T.
        /// </summary>
        /// <typeparam name="T">interface which plugins implement</typeparam>
        /// <exception cref="Exception">Exception if something goes wrong</exception>
        public static ExtensionNodeList GetPluginNodes<T>()
        {
            try
            {
                if (!AddinManager.IsInitialized)
                {
                    InitializeAddinManager();
                }
                return AddinManager.GetExtensionNodes(typeof(T));
            }
            catch (Exception e)
            {
                e.ReportToDebugLog(_debugLog);
                throw new Exception(string.Format("Failed to retrieve data about the {0} plugins", typeof(T)), e.InnerException);
            }
        }

        /// <summary>
        /// Initialize the addin manager so that we scan in the addin directory
        /// </summary>
        private static void InitializeAddinManager()
        {
            _debugLog.InfoFormat("Initializing  AddinManager path: {0}", AppConfig.AddinsParentDir);
            // This must run before any use of AddinManager.Registry, which relies on the add-in
            // system having been initialized against this folder.
            AddinManager.Initialize(AppConfig.AddinsParentDir);
            // The registry is rescanned after initialization so add-ons dropped into the folder
            // since the last run are registered before any extension lookup; passing null runs the
            // update without a progress monitor.
            AddinManager.Registry.Update(null);
        }
    }
}
