/*
 * Backs the main window. It shows the same Sensors collection through two views: one sorted by
 * name and filtered by the search text, and one holding only the selected sensors. It also offers
 * tri-state "all" toggles for selection, streaming and polling, plus commands to save or clear the
 * event log, open help and reload. The constructor builds the settings model and loads the default
 * configuration, then creates the views and hooks each added sensor's PropertyChanged to
 * SensorPropertyChanged, which re-raises the aggregate properties and updates counters. Log
 * messages become colored paragraphs in LogParagraphs, which is assigned from outside; while it is
 * null, logging and clearing skip it and saving writes an empty file.
 */
using SensorViewer.Common;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Interfaces;
using SensorViewer.Common.ViewModels;
using SensorViewer.Mediator;
using WpfResources.Utils;
using PelteRex;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using WpfResources;
using SensorViewer.Common.Utils;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Windows.Documents;
using Microsoft.Win32;
using System.Windows.Media;

namespace SensorViewer.App.ViewModels
{
	public class MainViewModel : MainDataModel
	{
		/// <summary>
		/// A relative name, so File.Exists and Process.Start look for it in the current working
		/// directory.
		/// </summary>
		private const string DOCUMENATION_FILE_NAME = "SensorViewer Manual.pdf";
		private const string SAVE_ACTION_TITLE = "Save event";
		private const string FILE_NAME_DEFAULT = "EventLogs";
		private const string FILE_DEFAULT_EXT = "txt";

		private ICommand _showHelpCommand;
		private ICommand _saveLogsCommand;
		private ICommand _clearLogsCommand;
		private ICommand _refreshViewCommand;

		private readonly CollectionViewSource _filteredSensorsViewSource;
		private readonly CollectionViewSource _selectedSensorsViewSource;
		private string _filters = string.Empty;

		private bool _isFilterOn;

		/// <summary>
		/// Constructor of the <see cref="MainViewModel"/> class.
		/// </summary>
		public MainViewModel()
		{
			// Settings have higher priority over Log
			SettingsDataModel = new SettingsViewModel(this);

			// Load the default configuration
			SettingsViewModel.ConfigManagerViewModel.LoadDefault(null);

			// Collection All
			_filteredSensorsViewSource = new CollectionViewSource { Source = Sensors };
			// The sort uses a property path string, so renaming SensorName on SensorViewModel
			// would break sorting without a compile error.
			_filteredSensorsViewSource.SortDescriptions.Add(new SortDescription("SensorName", ListSortDirection.Ascending));
			// The filter is evaluated only when the view is rebuilt or refreshed; the Filters
			// setter calls FilterList.Refresh for that reason.
			_filteredSensorsViewSource.Filter += (sender, args) => args.Accepted = Filter(args.Item);

			// Collection Selected
			_selectedSensorsViewSource = new CollectionViewSource { Source = Sensors };
			// The view does not re-filter by itself when IsSelected changes, so
			// SensorPropertyChanged posts a Refresh of SelectedList.
			_selectedSensorsViewSource.Filter += (sender, args) => args.Accepted = ((SensorViewModel)args.Item).IsSelected;

			AboutWindowViewModel = new AboutWindowViewModel();

			// Unsubscribing removed sensors and subscribing added ones keeps exactly one handler
			// per sensor in the list; counters are updated once per item.
			Sensors.CollectionChanged += (sender, args) =>
			{
				if (args.OldItems != null)
				{
					foreach (SensorViewModel sensor in args.OldItems)
					{
						sensor.PropertyChanged -= SensorPropertyChanged;

						SettingsViewModel.UpdateCounters();
					}
				}

				if (args.NewItems != null)
				{
					foreach (SensorViewModel sensor in args.NewItems)
					{
						sensor.PropertyChanged += SensorPropertyChanged;

						SettingsViewModel.UpdateCounters();
					}
				}

				// Raised after every collection change so controls that depend on an empty or
				// non-empty list re-evaluate.
				RaisePropertyChanged("IsAnySensorSelected");
				RaisePropertyChanged("AreSensorsAvailable");
			};
		}

		/// <summary>
		/// It will filter the "Filtered" views based on the focused search box value.
		/// </summary>
		/// <param name="objectSensor">The sender.</param>
		/// <returns>Whether to display an item or not.</returns>
		private bool Filter(object objectSensor)
		{
			// An empty search shows every sensor; otherwise a case-insensitive substring match is
			// used, e.g. "temp" accepts "CPU Temp".
			if (Filters.IsNullOrEmpty())
				return true;

			if (!(objectSensor is SensorViewModel sensor))
				return false;

			return sensor.SensorName.Contains(_filters, StringComparison.OrdinalIgnoreCase);
		}

		internal BlockCollection LogParagraphs { get;  set; }

		#region Selection and Filtering View

		/// <summary>
		/// If sensor is selected, it will show "Refresh" button.
		/// </summary>
		private void SensorPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only these property names are handled; any other sensor property change is ignored.
			switch (e.PropertyName)
			{
				case "IsSelected":
					// Selection changed, notify Refresh button, Select All and Reload to be enabled
					RaisePropertyChanged("IsAnySensorSelected");

					RaisePropertyChanged("AreAllSensorsSelected");

					SettingsViewModel.UpdateCounters();

					// Refresh source list
					GlobalSynchronizationContext.InterfaceSynchronizationContext.Post(o => SelectedList.Refresh(), null);
					break;
				case "IsPollingEnabled":
					RaisePropertyChanged("AreAllSensorPollingEnabled");

					SettingsViewModel.UpdateCounters();
					break;
				case "IsStreamingEnabled":
				// Both names affect the streaming aggregate, because its getter treats sensors
				// that cannot change streaming specially.
				case "IsStreamingCanBeChanged":
					RaisePropertyChanged("AreAllSensorEventsEnabled");

					SettingsViewModel.UpdateCounters();
					break;
			}
		}

		/// <summary>
		/// Gets the filter's list of view.
		/// </summary>
		public ICollectionView FilterList => _filteredSensorsViewSource.View;

		/// <summary>
		/// Gets the selected's list oif view.
		/// </summary>
		public ICollectionView SelectedList => _selectedSensorsViewSource.View;

		/// <summary>
		/// Gets and sets the filters.
		/// </summary>
		public string Filters
		{
			get => _filters;
			set
			{
				// The three aggregates are computed over FilterList only, so changing the search
				// text can change their values and they are re-raised after the refresh.
				_filters = value;

				RaisePropertyChanged("Filters");

				FilterList.Refresh();

				RaisePropertyChanged("AreAllSensorsSelected");

				RaisePropertyChanged("AreAllSensorEventsEnabled");

				RaisePropertyChanged("AreAllSensorPollingEnabled");
			}
		}

		public ICommand SaveLogsCommand => _saveLogsCommand ?? (_saveLogsCommand = new RelayCommand(SaveLogsActionHandler));

		private void SaveLogsActionHandler(object obj)
		{

				SaveFileDialog saveFileDialog = new SaveFileDialog
				{
								InitialDirectory = Directory.GetCurrentDirectory(),
								RestoreDirectory = false,
								DefaultExt = FILE_DEFAULT_EXT,
								FileName = FILE_NAME_DEFAULT,
								Title = SAVE_ACTION_TITLE
			};

			bool? result = saveFileDialog.ShowDialog();

			// ShowDialog returns false or null when the dialog is cancelled or closed; nothing is
			// written then.
			if (result == false || result == null)
				return;

			SettingsViewModel.LastMessage = $"Saving logs to file: {saveFileDialog.FileName}";

			// File.CreateText overwrites an existing file with the same name.
			using (StreamWriter outputFile = File.CreateText(saveFileDialog.FileName))
			{
				if (LogParagraphs != null)
				{

					// Only the first inline of each paragraph is written, and only if it is a Run;
					// SaveLog builds each paragraph from a single Run, so each line reads
					// "[yyyy-MM-dd HH:mm:ss] message".
					foreach (Run p in LogParagraphs.OfType<Paragraph>().Select(k => k.Inlines.FirstInline).OfType<Run>())
					{
						outputFile.WriteLine(p.Text);
					}
				}
			}

			SettingsViewModel.LastMessage = $"Logs saved to: {saveFileDialog.FileName}";
		}
		public ICommand ClearLogsCommand => _clearLogsCommand ?? (_clearLogsCommand = new RelayCommand(ClearLogsActionHandler));

		private void ClearLogsActionHandler(object obj)
		{
				// Clearing removes only the displayed paragraphs; nothing written to disk is
				// touched.
				if (LogParagraphs != null)
				{
					LogParagraphs.Clear();
				}

				SettingsViewModel.LastMessage = $"Events console cleared.";
			}

		public SettingsViewModel SettingsViewModel => SettingsDataModel as SettingsViewModel;

		public ICommand HelpCommand => _showHelpCommand ?? (_showHelpCommand = new RelayCommand(ShowHelpActionHandler, CanShowHelp));

		private void ShowHelpActionHandler(object val)
		{
			// The file is checked again because it may have been removed after the command's
			// CanExecute was last evaluated.
			if (!CanShowHelp(null))
			{ 
				MessageBox.Show($"Documentation file {DOCUMENATION_FILE_NAME} not found.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

				return;
			}

			try
			{
				SettingsDataModel.LastMessage = "Opening documentation file.";

				// A Win32Exception from starting the file is shown in a message box; other
				// exception types are not caught here.
				Process.Start(DOCUMENATION_FILE_NAME);
			}
			catch (Win32Exception e)
			{
				MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private static bool CanShowHelp(object val) => File.Exists(DOCUMENATION_FILE_NAME);

		public ICommand RefreshCommand => _refreshViewCommand ?? (_refreshViewCommand = new AsyncRelayCommand(o => Refresh()));

		private async Task Refresh()
		{
			// The current configuration is persisted first, then the API of the current type is
			// reloaded.
			SettingsViewModel.ConfigManagerViewModel.SaveCurrentConfiguration();

			await ReloadApi(_currentApiType);
		}

		/// <summary>
		/// It gets and sets whether all sensors are "Checked" or "Unchecked" (or "Indeterminate" - mixed).
		/// </summary>
		public bool? AreAllSensorsSelected
		{
			get
			{
				// All three aggregate getters examine only sensors that pass the search filter.
				// Example: 3 visible sensors with 1 selected gives null; an empty view gives
				// false.
				var selectedSensors = FilterList.Cast<SensorViewModel>().ToArray();

				if (selectedSensors.Any() && selectedSensors.All(sensor => sensor.IsSelected))
					return true;

				if (selectedSensors.Any(sensor => sensor.IsSelected))
					return null;

				return false;
			}

			set
			{
				// A null value (the indeterminate state) is ignored. Each sensor change also fires
				// SensorPropertyChanged, which updates counters and the selected view.
				if (!value.HasValue)
					return;

				foreach (SensorViewModel sensor in FilterList)
				{
					sensor.IsSelected = value.Value;
				}

				SettingsDataModel.LastMessage = value.Value ? "All sensors added to view." : "All sensors removed from view.";

				RaisePropertyChanged("AreAllSensorsSelected");
			}
		}

		/// <summary>
		/// It gets and sets whether all sensors are "Checked" or "Unchecked" (or "Indeterminate" - mixed).
		/// </summary>
		public bool? AreAllSensorEventsEnabled
		{
			get
			{
				var state = FilterList.Cast<SensorViewModel>().ToArray();

				// With A enabled and B unable to change, the result is true; with A enabled and C
				// changeable but disabled, it is null; if no visible sensor can change, it is
				// false.
				if (state.Any() && state.All(sensor => !sensor.IsStreamingCanBeChanged))
					return false;

				if (state.Any() && state.All(sensor => sensor.IsStreamingEnabled || !sensor.IsStreamingCanBeChanged))
					return true;

				if (state.Any(sensor => sensor.IsStreamingEnabled))
					return null;

				return false;
			}

			set
			{
				if (!value.HasValue)
					return;

				// Parallel.ForEach sets the flags on thread-pool threads, so sensor
				// PropertyChanged handlers can run off the UI thread.
				Parallel.ForEach(FilterList.Cast<SensorViewModel>(), sensor => sensor.IsStreamingEnabled = value.Value);

				SettingsDataModel.LastMessage = value.Value ? "Streaming for all sensors started." : "Streaming for all sensors stopped.";

				RaisePropertyChanged("AreAllSensorEventsEnabled");
			}
		}

		/// <summary>
		/// It gets and sets whether all sensors are "Checked" or "Unchecked" (or "Indeterminate" - mixed).
		/// </summary>
		public bool? AreAllSensorPollingEnabled
		{
			get
			{
				var state = FilterList.Cast<SensorViewModel>().ToArray();

				// Polling follows the same true, mixed (null) and false rule as selection.
				if (state.Any() && state.All(sensor => sensor.IsPollingEnabled))
					return true;

				if (state.Any(sensor => sensor.IsPollingEnabled))
					return null;

				return false;
			}

			set
			{
				if (!value.HasValue)
					return;

				foreach (SensorViewModel sensor in FilterList)
				{
					sensor.IsPollingEnabled = value.Value;
				}

				SettingsDataModel.LastMessage = value.Value ? "Polling for all sensors started." : "Polling for all sensors stopped.";

				RaisePropertyChanged("AreAllSensorPollingEnabled");
			}
		}

		#endregion

		protected override void SaveLog(string message, MessageType messageType)
		{
			if (LogParagraphs != null)
			{
				// Document blocks belong to the UI thread, so the paragraph is added through the
				// UI context. The timestamp is taken when the posted callback runs, not when
				// SaveLog is called.
				GlobalSynchronizationContext.InterfaceSynchronizationContext.Post(o =>
				{
					var color = MessageTypeHelper.GetMessageColor(messageType);

					SolidColorBrush brush = new SolidColorBrush(color);

					LogParagraphs.Add(new Paragraph(new Run(DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss] ") + message))
					{
						Foreground = brush
					});
				}, null);
			}	
		}

		protected override bool IfAsyncGettingSensors => true;

		/// <summary>
		/// Settings stay disabled while the action runs. An exception is logged as an error instead
		/// of propagating. Because of ConfigureAwait(false), the finally block may run off the UI
		/// thread; it re-enables settings and re-raises AreSensorsAvailable, which depends on
		/// IsSettingEnabled.
		/// </summary>
		public async Task RunActionWithDisabledSettings(Func<Task> action)
		{
			try
			{
				SettingsViewModel.IsSettingEnabled = false;

				await action().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				PrintLog(e.Message, MessageType.Error);
			}
			finally
			{
				SettingsViewModel.IsSettingEnabled = true;

				RaisePropertyChanged("AreSensorsAvailable");
			}
		}

		public bool IsAnySensorSelected => Sensors.Any(s => s.IsSelected);
		/// <summary>
		/// This is false both when there are no sensors and while RunActionWithDisabledSettings has
		/// settings disabled.
		/// </summary>
		public bool AreSensorsAvailable => Sensors.Any() && SettingsViewModel.IsSettingEnabled;

		public AboutWindowViewModel AboutWindowViewModel { get; private set; }

		public bool IsFilterOn
		{
			get => _isFilterOn;
			set
			{
				_isFilterOn = value;
				// Turning the filter off clears the search text, and the Filters setter then
				// refreshes FilterList to show all sensors.
				if (!_isFilterOn)
					Filters = string.Empty;
				RaisePropertyChanged("IsFilterOn");
			}
		}
	}
}
