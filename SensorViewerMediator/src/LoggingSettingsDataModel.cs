/*
 * Switches CSV event logging on and off and persists whether it is on. Logging counts as enabled
 * exactly when the shared CsvLogger.DataLogger is set. Turning it on builds a new logger, with a
 * path made from app settings (root folder, record name, timestamped filenames) and a timestamp
 * type also read from a setting. Turning it off clears the logger, and each change posts a status
 * message to the settings model. Serialize and Deserialize round-trip only the enabled flag
 * through LoggingConfig.
 */
using System;
using System.Configuration;
using System.IO;
using PelteRex;
using PelteRex.CommonResources;
using SensorViewer.Common.Configs;
using SensorViewer.Common.Interfaces;
using SensorViewer.Common.Utils;
using WpfResources.Utils;
using ConfigurationManager = System.Configuration.ConfigurationManager;

namespace SensorViewer.Mediator;

public abstract class LoggingSettingsDataModel : BaseViewModel, ISerializable
{
    #region Fields

    private string _logPath;
    private readonly MainDataModel _mainDataModel;

    #endregion

    protected LoggingSettingsDataModel(MainDataModel mainDataModel)
    {
        _mainDataModel = mainDataModel;
    }

    #region Properties

    /// <summary>
    /// The getter reads shared static state, so setting CsvLogger.DataLogger elsewhere changes this
    /// value too. Assigning the current value does nothing: no message is posted and no logger is
    /// created.
    /// </summary>
    public bool IsLoggingEnabled
    {
        get => CsvLogger.DataLogger is not null;
        set
        {
            if (IsLoggingEnabled == value)
            {
                return;
            }

            if (value)
            {
                _mainDataModel.SettingsDataModel.LastMessage = "Started logging events to csv files in folder: " + LogPath;
            }
            else
            {
                _mainDataModel.SettingsDataModel.LastMessage = "Stopped logging events to csv files.";
            }

            CsvLogger.DataLogger = value ? CreateConfiguredDataLogger() : null;
            RaisePropertyChanged(nameof(IsLoggingEnabled));
        }
    }

    protected TimestampType LoggingTimestampType
    {
        get
        {
            var type = ConfigurationManager.AppSettings["LoggingTimeStampType"];
            bool result = Enum.TryParse(type, out TimestampType parsedType);
            // A missing or unrecognized setting falls back to Relative, because TryParse returns
            // false for both.
            return result ? parsedType : TimestampType.Relative;
        }
    }

    public string LogRootPath
    {
        get
        {
            // True when the setting has a value; only then is it used,
            // otherwise the working directory is.
            var hasLogRootPath = !ConfigurationManager.AppSettings["LogRootPath"].IsNullOrEmpty();
            return hasLogRootPath ? ConfigurationManager.AppSettings["LogRootPath"] : Directory.GetCurrentDirectory();
        }
    }

    public string LogPath
    {
        // Until a logger has been created, this reports the root path.
        get => _logPath ?? LogRootPath;

        private set
        {
            if (_logPath == value)
            {
                return;
            }

            _logPath = value;
            RaisePropertyChanged(nameof(LogPath));
            // If a logger is active, it gets rebuilt for the new path.
            LogPathChanged();
        }
    }

    /// <summary>
    /// Convert.ToBoolean treats a missing (null) setting as false. Text that is not a boolean
    /// throws a FormatException.
    /// </summary>
    private bool IsLogFilenamesWithTimestamp => Convert.ToBoolean(ConfigurationManager.AppSettings["IsLogFilenamesWithTimestamp"]);

    /// <summary>
    /// Falls back to "log" when the setting is empty or missing.
    /// </summary>
    private string LogRecordName
    {
        get
        {
            var hasLogRecordName = !ConfigurationManager.AppSettings["LogRecordName"].IsNullOrEmpty();
            return hasLogRecordName ? ConfigurationManager.AppSettings["LogRecordName"] : "log";
        }
    }

    #endregion

    #region Methods

    private DataLogger CreateConfiguredDataLogger()
    {
        // The path is rebuilt every time a logger is made. Assigning it through LogPath raises the
        // change notification.
        LogPath = LogPathBuilder.BuildPath(LogRootPath, LogRecordName, IsLogFilenamesWithTimestamp, true);
        // A configured All timestamp type is passed to the logger as All; any value that does
        // not parse falls back to Relative.
        return _mainDataModel.CreateDataLogger(LogPath, LoggingTimestampType.Equals(TimestampType.All) ? TimestampType.All : LoggingTimestampType);
    }

    private void LogPathChanged()
    {
        if (CsvLogger.DataLogger == null)
        {
            return;
        }

        // If logging was currently enabled, recreate the logger to update the path.
        CsvLogger.DataLogger = CreateConfiguredDataLogger();
    }

    #endregion

    #region Persistence

    /// <summary>
    /// Only the enabled flag is persisted. The path and timestamp options always come from the app
    /// settings.
    /// </summary>
    public Config Serialize()
    {
        var config = new LoggingConfig {IsLoggingEnabled = IsLoggingEnabled};

        return config;
    }

    /// <summary>
    /// Null input, or a config that is not a LoggingConfig, is ignored and leaves logging as it is.
    /// </summary>
    public void Deserialize(Config propertyConfig)
    {
        var config = propertyConfig as LoggingConfig;
        if (config != null)
        {
            IsLoggingEnabled = config.IsLoggingEnabled;
        }
    }

    #endregion
}
