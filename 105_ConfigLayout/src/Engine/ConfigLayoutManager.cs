using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using ConfigGuiPluginInterface;
using ConfigLayout.UI;
using ExtensionLib;

namespace ConfigLayout.Engine
{
    /// <summary>
    /// Opens the SUT configuration editor. Configure reads the layout settings and checks that the
    /// page add-ins load; DisplayConfigLayout opens the editor on the selected SUT (or on a new ME
    /// SUT when there is none) with a fresh instance of every page.
    /// </summary>
    public class ConfigLayoutManager
    {
        private static readonly Lazy<ConfigLayoutManager> _instance = new Lazy<ConfigLayoutManager>(() => new ConfigLayoutManager());

        private ConfigLayoutManager()
        {
        }

        public static ConfigLayoutManager Instance => _instance.Value;

        public bool IsConfigured { get; private set; }

        /// <summary>Set when the selected SUT changed in a way that needs the open package reloaded.</summary>
        public bool IsRequiredPackageRefresh { get; private set; }

        public Type MeEntityType { get; private set; }

        public Type TxeEntityType { get; private set; }

        public void SetIsRequiredPackageRefresh(bool isRequired)
        {
            IsRequiredPackageRefresh = isRequired;
        }

        /// <summary>Reads the layout settings file and loads the page add-ins once.</summary>
        public void Configure(string settingsPath)
        {
            XElement layout = XDocument.Load(settingsPath).Root;
            MeEntityType = Type.GetType((string)layout.Element("MeEntityType"), true);
            TxeEntityType = Type.GetType((string)layout.Element("TxeEntityType"), true);
            if (LoadPages().Count == 0)
            {
                throw new InvalidOperationException("No SUT configuration pages were found");
            }
            IsConfigured = true;
        }

        /// <summary>
        /// Shows the editor for the selected SUT, opened on the page titled pageName when given.
        /// While a test runs (runningState) the pages are shown read-only.
        /// </summary>
        public void DisplayConfigLayout(bool runningState, string pageName)
        {
            if (!IsConfigured)
            {
                throw new InvalidOperationException("The SUT configuration editor is not configured");
            }
            GenericEntity entity = ConfigRepository.Instance.GetSelectedOrFirstEntity();
            ConfigTabMode mode = ConfigTabMode.NormalMode;
            if (entity == null)
            {
                var sut = (SystemEntity)Activator.CreateInstance(MeEntityType);
                sut.Role |= EntityRole.SUT;
                entity = sut;
                mode = ConfigTabMode.New;
            }
            using (var tabs = new ConfigTabs(entity, mode, !runningState, LoadPages(), pageName))
            {
                tabs.ShowDialog();
            }
        }

        /// <summary>A SUT name must be given and not be used by another SUT.</summary>
        public bool ValidateSutName(string name, ref string msg)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                msg = "SUT name is required";
                return false;
            }
            if (ConfigRepository.Instance.AllEntities.Any(entity => string.Equals(entity.UniqueName, name.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                msg = "A SUT named \"" + name.Trim() + "\" already exists";
                return false;
            }
            return true;
        }

        private static List<IConfigControl> LoadPages()
        {
            return DynamicPluginLoader.LoadPluginInstances<IConfigControl>();
        }
    }
}
