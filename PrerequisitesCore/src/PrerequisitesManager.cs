/*
 * Loads every IPrerequisite export found in the configured plugin directory through MEF and keeps
 * them in one process-wide instance tied to a system entity. Initialize must run before Instance
 * returns anything; it discards any previous instance and reloads the plugins. The query methods
 * read each plugin's PrerequisitAttribute, copy it and return the copies sorted by Order. They
 * filter either by IsMatched against the stored entity or by DisplayToUser and IsAvailable against
 * a passed entity.
 */
using ConfigCore.DataStructure.Entiteis;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Utils.Configuration;
using Utils.Exceptions;

namespace Prerequisites.Core
{
    public class PrerequisitesManager
    {
        static readonly ILog _debugLog = LogManager.GetLogger(typeof(PrerequisitesManager));
        /// <summary>
        /// Null until Initialize runs and again after Clear; Instance hands it out as is.
        /// </summary>
        static PrerequisitesManager _instance = null;
        static object _lock = new object();
        /// <summary>
        /// Entity fixed at Initialize; null makes every attribute-bearing plugin count as supported
        /// in GetAllPrerequisites.
        /// </summary>
        SystemEntity _entity = null;
        List<IPrerequisite> _prerequisites;

        #region Constructor
        /// <summary>
        /// Private, so instances come only from Initialize; plugin loading happens here, so its
        /// exceptions surface from Initialize.
        /// </summary>
        PrerequisitesManager()
        {
            _prerequisites = LoadPluginInstances<IPrerequisite>();
        }
        #endregion

        List<T> LoadPluginInstances<T>()
        {
            using (var catalog = new AggregateCatalog())
            {
                using (var dirCatelog = new DirectoryCatalog(AppConfig.PrerequisitePluginsDir))
                {
                    catalog.Catalogs.Add(dirCatelog);

                    using (var container = new CompositionContainer(catalog))
                    {
                        try
                        {
                            // Composition failures are logged and swallowed, so exports that did
                            // load can still be read below.
                            container.ComposeParts();
                        }
                        catch (System.ComponentModel.Composition.CompositionException e)
                        {
                            e.ReportToDebugLog(_debugLog);
                        }

                        try
                        {
                            return container.GetExportedValues<T>().ToList();
                        }
                        catch (Exception e)
                        {
                            e.ReportToDebugLog(_debugLog);
                            // Any failure while creating exports is logged, then rethrown with the
                            // plugin type named in the message.
                            throw new Exception(string.Format("Failed to dynamically load {0} plugins", typeof(T)), e.InnerException);
                        }
                    }
                }
            }
        }

        #region Accesor Functions
        public static bool Initialize(SystemEntity entity)
        {
            // Clearing first means a load failure in the constructor leaves Instance null rather
            // than holding the old manager.
            Clear();

            _instance = new PrerequisitesManager();
            _instance._entity = entity;
            return true;
        }
        public static void Clear()
        {
            _instance = null;
        }
        public static PrerequisitesManager Instance
        {
            get
            {
                lock (_lock)
                {
                    {
                        return _instance;
                    }
                }
            }
        }
        #endregion

        public List<PrerequisitAttribute> GetAllPrerequisites()
        {
            List<PrerequisitAttribute> results = new List<PrerequisitAttribute>();
            foreach (IPrerequisite prerequisite in _prerequisites)
            {
                // With no stored entity every plugin is treated as supported; otherwise the
                // plugin's own IsMatched decides.
                var supported = _entity == null || prerequisite.IsMatched(_entity);

                // Exact type match: an attribute subclass is ignored, and plugins without the
                // attribute are left out of the results.
                PrerequisitAttribute att = prerequisite.GetType().GetCustomAttributes(false)
                                   .Where(x => x.GetType() == typeof(PrerequisitAttribute))
                                   .FirstOrDefault() as PrerequisitAttribute;
                if (att != null)
                {
                    // A copy is returned, carrying this call's isSupported value.
                    PrerequisitAttribute localAtt = new PrerequisitAttribute();
                    localAtt.Name = att.Name;
                    localAtt.DisplayName = att.DisplayName;
                    localAtt.DisplayToUser = att.DisplayToUser;
                    localAtt.Group = att.Group;
                    localAtt.IsSelected = att.IsSelected;
                    localAtt.Description = att.Description;
                    localAtt.Order = att.Order;
                    localAtt.isSupported = supported;
                    results.Add(localAtt);
                }
            }

            // OrderBy is stable: Orders 3, 1, 1 come back as 1, 1, 3, with the two 1s in plugin
            // load order.
            return results.OrderBy(x => x.Order).ToList();
        }
        /// <summary>
        /// Rebuilt on each access, so IsMatched runs again for every plugin each time.
        /// </summary>
        public List<PrerequisitAttribute> SupportedPrerequisites => GetAllPrerequisites().Where(o => o.isSupported == true).ToList();
        /// <summary>
        /// Returns the manager's own list, so changes made by callers affect later queries.
        /// </summary>
        public List<IPrerequisite> PrerequisitesList => _prerequisites;

        /// <summary>
        /// Uses the given entity, not the stored one; copies made here leave isSupported false.
        /// </summary>
        public List<PrerequisitAttribute> GetPrerequisites(SystemEntity entity)
        {
            List<PrerequisitAttribute> results = new List<PrerequisitAttribute>();
            foreach (IPrerequisite prerequisite in _prerequisites)
            {
                PrerequisitAttribute att = prerequisite.GetType().GetCustomAttributes(false)
                                   .Where(x => x.GetType() == typeof(PrerequisitAttribute))
                                   .FirstOrDefault() as PrerequisitAttribute;
                if (att != null && att.DisplayToUser)
                {
                    // IsAvailable is asked only of plugins whose attribute is marked
                    // DisplayToUser.
                    if (prerequisite.IsAvailable(entity))
                    {
                        PrerequisitAttribute localAtt = new PrerequisitAttribute();
                        localAtt.Name = att.Name;
                        localAtt.DisplayName = att.DisplayName;
                        localAtt.DisplayToUser = att.DisplayToUser;
                        localAtt.Group = att.Group;
                        localAtt.IsSelected = att.IsSelected;
                        localAtt.Description = att.Description;
                        localAtt.Order = att.Order;

                        results.Add(localAtt);
                    }
                }
            }

            return results.OrderBy(x => x.Order).ToList();
        }
    }
}
