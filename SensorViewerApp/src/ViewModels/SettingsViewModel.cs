using System.Linq;
using SensorViewer.Common.ViewModels;
using SensorViewer.Mediator;

namespace SensorViewer.App.ViewModels
{
    /// <summary>
    /// The settings panel: configuration and logging commands, the status line, whether settings
    /// can be changed now, and how many sensors are selected, polled and streamed.
    /// </summary>
    public class SettingsViewModel : SettingsDataModel
    {
        private readonly MainViewModel _mainViewModel;
        private string _lastMessage;
        private bool _isSettingEnabled = true;

        public SettingsViewModel(MainViewModel mainViewModel)
            : base(mainViewModel, new ConfigManagerViewModel(mainViewModel), new LoggingSettingsViewModel(mainViewModel))
        {
            _mainViewModel = mainViewModel;
        }

        public ConfigManagerViewModel ConfigManagerViewModel => (ConfigManagerViewModel)ConfigDataModel;

        public LoggingSettingsViewModel LoggingSettingsViewModel => (LoggingSettingsViewModel)LoggingSettingsDataModel;

        public override string LastMessage
        {
            get { return _lastMessage; }
            set
            {
                _lastMessage = value;
                RaisePropertyChanged(nameof(LastMessage));
            }
        }

        public bool IsSettingEnabled
        {
            get { return _isSettingEnabled; }
            set
            {
                _isSettingEnabled = value;
                RaisePropertyChanged(nameof(IsSettingEnabled));
            }
        }

        public int SelectedSensorsCount { get; private set; }

        public int PollingSensorsCount { get; private set; }

        public int StreamingSensorsCount { get; private set; }

        public void UpdateCounters()
        {
            var sensors = _mainViewModel.Sensors.OfType<SensorViewModel>().ToList();
            SelectedSensorsCount = sensors.Count(s => s.IsSelected);
            PollingSensorsCount = sensors.Count(s => s.IsPollingEnabled);
            StreamingSensorsCount = sensors.Count(s => s.IsStreamingEnabled);
            RaisePropertyChanged(nameof(SelectedSensorsCount));
            RaisePropertyChanged(nameof(PollingSensorsCount));
            RaisePropertyChanged(nameof(StreamingSensorsCount));
        }
    }
}
