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

        /// <summary>For each page type named in the layout, the entity types it is shown for.</summary>
        private ILookup<string, Type> _pageEntities = Enumerable.Empty<string>().ToLookup(page => page, page => typeof(object));

        /// <summary>The page types a new SUT gets whatever its entity type.</summary>
        private List<string> _newSutPages = new List<string>();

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
            _pageEntities = layout.Elements("PagesOf")
                .SelectMany(pages => pages.Elements("Page").Select(page => new { Page = page.Value, Entity = Type.GetType((string)pages.Attribute("Entity"), true) }))
                .ToLookup(pair => pair.Page, pair => pair.Entity);
            _newSutPages = layout.Elements("PagesOfNewSut").Elements("Page").Select(page => page.Value).ToList();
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
            // A new SUT's own pages come after the pages of a new SUT (in the layout's order), so they are saved after them.
            Func<IConfigControl, int> newSutOrder = page => mode == ConfigTabMode.New && _newSutPages.Contains(page.GetType().FullName) ? _newSutPages.IndexOf(page.GetType().FullName) : _newSutPages.Count;
            List<IConfigControl> pages = LoadPages().Where(page => IsPageOf(page, entity) || newSutOrder(page) < _newSutPages.Count).OrderBy(newSutOrder).ToList();
            using (var tabs = new ConfigTabs(entity, mode, !runningState, pages, pageName))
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

        private bool IsPageOf(IConfigControl page, GenericEntity entity)
        {
            string pageType = page.GetType().FullName;
            return !_pageEntities.Contains(pageType) || _pageEntities[pageType].Any(type => type.IsInstanceOfType(entity));
        }

        private static List<IConfigControl> LoadPages()
        {
            return DynamicPluginLoader.LoadPluginInstances<IConfigControl>();
        }
    }
}
