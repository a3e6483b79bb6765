/*
 * Console form of the main data model: it prints log messages to standard output and loads
 * settings synchronously inside its constructors. The one-argument constructor serves standard
 * runs and reports a missing path or file rather than throwing. The two-argument constructor
 * serves config creation, loading an existing input file when there is one and otherwise default
 * settings for the given API.
 */
using System;
using System.IO;
using SensorViewer.Common.Enums;
using SensorViewer.Common.Utils;
using SensorViewer.Mediator;

namespace SensorViewer.CLI.DataModels
{
    public class MainCliDataModel : MainDataModel
    {
        public MainCliDataModel(string inputConfigFilePath)
        {
            // The settings model is created first so that it exists even when the constructor
            // returns early.
            SettingsDataModel = new SettingsCliDataModel(this);

            if (string.IsNullOrEmpty(inputConfigFilePath))
            {
                PrintLog("No config file", MessageType.Error);
                return;
            }

            if (!File.Exists(inputConfigFilePath))
            {
                PrintLog("File was not found", MessageType.Error);
                return;
            }
            PrintLog(string.Format("Loading configuration from file {0}", inputConfigFilePath), MessageType.Info);

            // Wait blocks until loading ends, so the constructor returns with the config already
            // applied.
            SettingsDataModel.ConfigDataModel.LoadConfigFromFile(inputConfigFilePath).Wait();

            // The log path is printed only when a CSV data logger exists after loading.
            if (CsvLogger.DataLogger != null)
            {
                PrintLog("Logs will be written to " + SettingsDataModel.LoggingSettingsDataModel.LogPath, MessageType.Info);
            }
        }

        public MainCliDataModel(string inputConfigFilePath, ApiType apiType)
        {
            SettingsDataModel = new SettingsCliDataModel(this);

            // An existing input file takes precedence over defaults, and apiType is then not used.
            if (!string.IsNullOrEmpty(inputConfigFilePath) && File.Exists(inputConfigFilePath))
            {
                SettingsDataModel.ConfigDataModel.LoadConfigFromFile(inputConfigFilePath).Wait();
                return;
            }

            SettingsDataModel.ConfigDataModel.LoadDefaultEmptyConfig(apiType).Wait();
        }

        /// <summary>
        /// Every message goes to the console regardless of its type; sealing stops subclasses from
        /// changing this.
        /// </summary>
        protected sealed override void SaveLog(string message, MessageType messageType)
        {
            Console.WriteLine(message);
        }
        protected override bool IfAsyncGettingSensors
        {
            get
            {
                return false;
            }
        }
    }
}
