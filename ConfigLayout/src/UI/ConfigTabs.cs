using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using ConfigGuiPluginInterface;
using log4net;
using Utils.Configuration;
using Utils.Exceptions;

namespace ConfigLayout.UI
{
    /// <summary>
    /// The SUT configuration editor: one tab for each page that loads the SUT and applies to it
    /// (a page's choice, such as the ME platform size, may change which do).
    /// The pages edit a copy of the SUT. Save validates every page (the first bad value is shown
    /// and its tab selected), writes the pages into the copy, puts the copy in the repository in
    /// place of the SUT (or adds it, for a new SUT) and saves the SUTs file. Test runs the shown
    /// page's connectivity test.
    /// </summary>
    public class ConfigTabs : BaseForm
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(ConfigTabs));
        /// <summary>Every page with its tab, in order; the tab is in _tabs while the page applies.</summary>
        private readonly List<KeyValuePair<TabPage, IConfigControl>> _pages = new List<KeyValuePair<TabPage, IConfigControl>>();
        private readonly GenericEntity _entity;
        private readonly ConfigTabMode _mode;
        private readonly bool _allowEditing;
        private GenericEntity _inRepository;
        private readonly TabControl _tabs;
        private readonly AMT_OuterButton _buttonTest;
        private readonly AMT_OuterButton _buttonClose;

        public ConfigTabs(GenericEntity entity, ConfigTabMode mode, bool allowEditing, IEnumerable<IConfigControl> pages, string pageName)
        {
            _inRepository = mode == ConfigTabMode.New ? null : entity;
            _entity = mode == ConfigTabMode.New ? entity : (GenericEntity)entity.DeepClone();
            _mode = mode;
            _allowEditing = allowEditing;

            Text = "SUT Configuration - " + (_entity.UniqueName ?? "New SUT");
            ClientSize = new Size(760, 560);
            _tabs = new TabControl { Dock = DockStyle.Fill };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            _buttonClose = new AMT_OuterButton { Text = "Close", Size = new Size(80, 26) };
            ButtonSave = new AMT_OuterButton { Text = "Save", Size = new Size(80, 26), Enabled = allowEditing };
            _buttonTest = new AMT_OuterButton { Text = "Test", Size = new Size(80, 26) };
            _buttonClose.Click += (s, e) => Close();
            ButtonSave.Click += (s, e) => SaveClick();
            _buttonTest.Click += (s, e) => TestSelectedPage();
            buttons.Controls.AddRange(new Control[] { _buttonClose, ButtonSave, _buttonTest });
            Controls.Add(_tabs);
            Controls.Add(buttons);

            foreach (IConfigControl page in pages)
            {
                var tab = new TabPage { AutoScroll = true };
                tab.Controls.Add((Control)page);
                _pages.Add(new KeyValuePair<TabPage, IConfigControl>(tab, page));
            }
            ShowPagesThatApply();
            TabPage first = _tabs.TabPages.Cast<TabPage>().FirstOrDefault(tab => tab.Text == pageName);
            if (first != null)
            {
                _tabs.SelectedTab = first;
            }
        }

        /// <summary>The Save button; pages enable it when the user changes a value.</summary>
        public Button ButtonSave { get; }

        /// <summary>Set by the pages when the user changed a value that is not saved yet.</summary>
        public bool ChangedValues { get; set; }

        /// <summary>
        /// Shows, in their order, the pages that now apply to the SUT (loading each from it) and hides
        /// the shown pages whose prerequisite no longer holds.
        /// </summary>
        public void ShowPagesThatApply()
        {
            int index = 0;
            foreach (var pair in _pages)
            {
                bool shown = _tabs.TabPages.Contains(pair.Key);
                if (shown && !pair.Value.PreRequisite())
                {
                    _tabs.TabPages.Remove(pair.Key);
                }
                else if (!shown && Applies(pair.Value, _mode))
                {
                    pair.Value.AllowEditing(_allowEditing);
                    pair.Key.Text = pair.Value.GetPageTitle();
                    _tabs.TabPages.Insert(index, pair.Key);
                }
                if (_tabs.TabPages.Contains(pair.Key))
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// The Save button's job (pages that change the SUT while loading call it too): validates
        /// and saves every page; false when a page has a bad value or the save fails.
        /// </summary>
        public bool SaveClick()
        {
            var shown = _pages.Where(pair => _tabs.TabPages.Contains(pair.Key)).ToList();
            foreach (var pair in shown)
            {
                string msg = string.Empty;
                if (!pair.Value.ValidateFormat(ref msg))
                {
                    _tabs.SelectedTab = pair.Key;
                    MessageManager.ShowWarningMessage("Invalid values: " + msg, pair.Key.Text, MessageBoxButtons.OK, this);
                    return false;
                }
            }
            foreach (var pair in shown)
            {
                if (!pair.Value.SaveDataToEntity())
                {
                    _tabs.SelectedTab = pair.Key;
                    MessageManager.ShowErrorMessage("The values of this page could not be saved", pair.Key.Text, this);
                    return false;
                }
            }
            try
            {
                ConfigRepository repository = ConfigRepository.Instance;
                int index = _inRepository == null ? -1 : repository.AllEntities.IndexOf(_inRepository);
                if (index < 0)
                {
                    repository.AllEntities.Add(_entity);
                }
                else
                {
                    repository.AllEntities[index] = _entity;
                }
                _inRepository = _entity;
                repository.SaveConfiguration(AppConfig.SutsFile);
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
                MessageManager.ShowErrorMessage("Error saving SUTs data\n" + ex.Message, "Error", this);
                return false;
            }
            ChangedValues = false;
            return true;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (ChangedValues && ButtonSave.Enabled &&
                MessageManager.ShowQuestionMessage("Save the changes made to this SUT?", Text, this) == DialogResult.Yes && !SaveClick())
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private bool Applies(IConfigControl page, ConfigTabMode mode)
        {
            try
            {
                return page.LoadDataFromEntity(_entity, this, mode) && page.PreRequisite();
            }
            catch (Exception ex)
            {
                // A page that cannot read this SUT does not apply to it.
                ex.ReportToDebugLog(_debugLog);
                return false;
            }
        }

        private void TestSelectedPage()
        {
            var pair = _pages.FirstOrDefault(p => p.Key == _tabs.SelectedTab);
            pair.Value?.TestEnvironment();
        }
    }
}
