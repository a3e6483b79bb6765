/*
 * Exposes the logging settings to the view, adding a list of timestamp type labels and a command
 * that opens the log folder in Windows Explorer. The command first reports the action through the
 * settings message.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using PelteRex.CommonResources;
using SensorViewer.Mediator;
using WpfResources;

namespace SensorViewer.App.ViewModels
{
    public class LoggingSettingsViewModel : LoggingSettingsDataModel
    {
        private ICommand _navigateRootFolder;
        private readonly MainDataModel _mainDataModel;

        public LoggingSettingsViewModel(MainDataModel mainDataModel) : base(mainDataModel)
        {
            _mainDataModel = mainDataModel;
        }

        public IEnumerable<string> TimestampTypes
        {
            // Recomputed on every get from the descriptions, or names, of the TimestampType
            // values.
            get { return EnumerationTools.GetDescriptionsOrNames(typeof(TimestampType)); }
        }

        public ICommand NavigateRootFolderCommand
        {
            get { return _navigateRootFolder ?? (_navigateRootFolder = new RelayCommand(NavigateRootFolder, null)); }
        }

        private void NavigateRootFolder(object obj)
        {
            _mainDataModel.SettingsDataModel.LastMessage = string.Format("Opening folder {0} in File explorer.", LogPath);
            // The path is wrapped in quotes so that a folder name containing spaces reaches
            // explorer.exe as one argument.
            var startInfo = new ProcessStartInfo("explorer.exe", "\"" + LogPath + "\"");
            Process.Start(startInfo);
        }
    }
}
