/*
 * Lets the user save and load settings through WPF commands, either through file dialogs or
 * through the default location handled by the base class's Manager and SaveToFile. Each command is
 * created on first access and then cached. Every load goes through ApplyConfig, which runs
 * UpdateConfiguration inside the main view model's RunActionWithDisabledSettings wrapper.
 * ApplyConfig reports progress through LastMessage and the log.
 */
using System.Windows.Input;
using Microsoft.Win32;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Enums;
using SensorViewer.Mediator;
using WpfResources;

namespace SensorViewer.App.ViewModels
{
    public class ConfigManagerViewModel : ConfigDataModel
    {
        private const string FILE_FILTER = "Configuration xml file|*.xml|All files|*.*";
        private const string FILE_DEFAULT_EXT = "Configuration xml file|*.xml|";
        private const string FILE_NAME_DEFAULT = "Settings";
        private const string SAVE_ACTION_TITLE = "Save Settings";
        private const string LOAD_ACTION_TITLE = "Load Settings";
        private const string SETTINGS_LOADED = "Settings loaded from file: {0}";
        private const string SETTINGS_LOADING = "Loading settings from file: {0}";
        private const string DEFAULT_SETTINGS_LOADED = "Default settings loaded";
        private const string DEFAULT_SETTINGS_LOADING = "Loading default settings";

        private ICommand _saveConfigurationCommand;
        private ICommand _loadConfigurationCommand;
        private ICommand _saveDefaultCommand;
        private ICommand _loadDefaultCommand;
        private ICommand _loadFactorySettings;
        private readonly MainViewModel _mainViewModel;

        public ConfigManagerViewModel(MainViewModel mainDataModel) : base(mainDataModel)
        {
            _mainViewModel = mainDataModel;
        }

        public ICommand SaveCommand
        {
            // Created on the first get and reused afterwards, so every binding receives the same
            // command instance.
            get { return _saveConfigurationCommand ?? (_saveConfigurationCommand = new RelayCommand(Save, null)); }
        }

        public ICommand SaveDefaultCommand
        {
            get { return _saveDefaultCommand ?? (_saveDefaultCommand = new RelayCommand(SaveDefault, null)); }
        }

        private void Save(object val)
        {
            var dialog = new SaveFileDialog
            {
                Filter = FILE_FILTER,
                DefaultExt = FILE_DEFAULT_EXT,
                FileName = FILE_NAME_DEFAULT,
                Title = SAVE_ACTION_TITLE
            };

            // ShowDialog returns a nullable bool, and both false and null (cancel or close) end
            // the save without writing anything.
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            SaveToFile(dialog.FileName);
        }

        private void SaveDefault(object obj)
        {
            // Passes no path, unlike Save, so the choice of target is left to SaveToFile.
            SaveToFile(null);
        }

        public ICommand LoadCommand
        {
            get { return _loadConfigurationCommand ?? (_loadConfigurationCommand = new RelayCommand(Load, null)); }
        }

        public ICommand LoadDefaultCommand
        {
            get { return _loadDefaultCommand ?? (_loadDefaultCommand = new RelayCommand(LoadDefault, null)); }
        }

        public ICommand LoadFactorySettingsCommand
        {
            get { return _loadFactorySettings ?? (_loadFactorySettings = new RelayCommand(LoadFactorySettings, null)); }
        }

        public void LoadDefault(object obj)
        {
            string fileName;
            // If Manager finds no stored default it returns null, and the built-in
            // GetDefaultConfig is used instead. The out file name is passed along either way, so
            // the messages use the default wording only when it is null.
            ApplyConfig(Manager.LoadDefault(out fileName) ?? GetDefaultConfig(), fileName);
        }

        public async void LoadFactorySettings(object obj)
        {
            // Logging is switched off and the configuration cleared before the API reset is
            // awaited.
            MainDataModel.SettingsDataModel.LoggingSettingsDataModel.IsLoggingEnabled = false;
            ClearConfiguration();
            await MainDataModel.SettingsDataModel.ResetApiAsync().ConfigureAwait(false);
        }

        private void Load(object val)
        {
            var dialog = new OpenFileDialog
            {
                Filter = FILE_FILTER,
                DefaultExt = FILE_DEFAULT_EXT,
                Title = LOAD_ACTION_TITLE
            };

            // Same rule as in Save: only an explicit true continues.
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            // Unlike LoadDefault, there is no fallback here, and whatever LoadFromFile returns
            // goes straight to ApplyConfig.
            ApplyConfig(Manager.LoadFromFile(dialog.FileName), dialog.FileName);
        }

        /// <summary>
        /// This is async void because command handlers call it without awaiting, so the caller
        /// returns before the configuration is applied.
        /// </summary>
        private async void ApplyConfig(MainConfig config, string filename = null)
        {
            await _mainViewModel.RunActionWithDisabledSettings(async () =>
            {
                // A null filename selects the default wording. For example, "a.xml" gives "Loading
                // settings from file: a.xml".
                _mainViewModel.SettingsViewModel.LastMessage = filename == null
                    ? DEFAULT_SETTINGS_LOADING
                    : string.Format(SETTINGS_LOADING, filename);

                await UpdateConfiguration(config).ConfigureAwait(false);

                string message = filename == null
                    ? DEFAULT_SETTINGS_LOADED
                    : string.Format(SETTINGS_LOADED, filename);
                // The final message is both shown in the settings view and written to the log as
                // Info.
                _mainViewModel.SettingsViewModel.LastMessage = message;
                _mainViewModel.PrintLog(message, MessageType.Info);
            });
        }
    }
}
