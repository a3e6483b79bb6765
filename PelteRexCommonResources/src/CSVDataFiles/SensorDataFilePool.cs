/*
 * Routes sensor records into one CSV file per sensor inside a directory. AppendData builds a file
 * name from the record's sensor, opens a SensorDataFile for that path the first time it appears,
 * and appends through it with the pool's timestamp type. Files stay open in the dictionary until
 * Dispose closes them all. One lock serializes appends against each other and against disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelteRex.CommonResources;
using PelteRex.CommonResources.CSVDataFiles;


namespace PelteRex.CommonResources.CSVDataFiles
{
    public class SensorDataFilePool : IDisposable
    {
        /// <summary>
        /// Keyed by full file path, so every record whose sensor yields the same name shares one
        /// open file.
        /// </summary>
        private readonly Dictionary<string, SensorDataFile> _dataFiles =
           new Dictionary<string, SensorDataFile>();

        private readonly string _directoryPath;
        private readonly TimestampType _timestampType;

        private readonly object lockWriting = new object();
        private bool _disposed;

        public SensorDataFilePool(string directoryPath, TimestampType timestampType)
        {
            _directoryPath = directoryPath;
            _timestampType = timestampType;
        }

        public static string GetSensorFileName(SensorType  sensorType, string friendlyName, string description, PNRHelpers.LUID luid)
        {
            string sensorName;
            if (!sensorType.Equals(SensorType.Custom)) {
                sensorName = sensorType.ToString();
            } else {
                // A custom sensor is named by its friendly name, else by its converted
                // description, else by its type name.
                sensorName = friendlyName.IsNullOrEmpty() ? CustomSensorXMLParserHelper.ConvertDescriptionToName(description, CustomSensorOsType.Windows) : friendlyName;
                if (sensorName.IsNullOrEmpty()) {
                    sensorName = sensorType.ToString();
                }
            }

            return GetFileNameBaseOn(sensorName, sensorType, luid);
        }

        private static string GetSensorFileName( GeneralSensor generalSensor )
        {
            return GetSensorFileName(generalSensor.SensorType, generalSensor.FriendlyName, generalSensor.Description,
                                     generalSensor.LocalLUID);
        }

        private static string GetFileNameBaseOn(string sensorName, SensorType sensorType, PNRHelpers.LUID sensorLuid)
        {
            // The type's description is used only when a non-custom name arrives empty.
            var sensorNameString = sensorType == SensorType.Custom || !string.IsNullOrEmpty(sensorName)
                                     ? sensorName
                                     : sensorType.GetDescriptionOrDefault();

            if (sensorLuid != null)
            {
                sensorNameString = sensorNameString + "-" + sensorLuid;    
            }

            // Only letters, digits and '-' survive, so a sensor named "Accel 3D" with no LUID
            // gives "SensorData-Accel3D.csv".
            return "SensorData-" + String.Join(String.Empty, sensorNameString.Where(ch => Char.IsLetterOrDigit(ch) || ch == '-')) + ".csv";
        }

        public void AppendData(SensorRecord record)
        {
            SensorDataFile dataFile;

            lock (lockWriting)
            {
                var path = Path.Combine(_directoryPath, GetSensorFileName(record.Sensor));
                if (!_dataFiles.TryGetValue(path, out dataFile))
                {
                    _dataFiles.Add(path, dataFile = new SensorDataFile(path));
                }

                dataFile.AppendSensorRecords(record, _timestampType);
            }
        }

        public void Dispose()
        {
            // Checked before taking the lock, so a repeated Dispose returns without touching the
            // files again.
            if (_disposed)
            {
                return;
            }

            lock (lockWriting)
            {
                _disposed = true;

                foreach (var file in _dataFiles)
                {
                    file.Value.Dispose();
                }

                _dataFiles.Clear();
            }
        }
    }
}
