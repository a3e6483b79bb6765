/*
 * Connects to the management engine over the loopback address, reads every event log record and
 * saves them as a text report in a timestamped .rtf file under FolderPath. Exec closes the
 * connection before any file work. It then creates a fresh eventsReturned builder, which
 * ExtractEvents fills and Exec writes out, so ExtractEvents must run only after that builder is
 * set. Any exception, including file and formatting errors, is logged and returns false.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.Events;
using Intel.PeTS.TDK;
using Amt;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Utils;
using Utils.ResultsLog;

namespace PIBootOptions {
    [TestBlock(Name = "GetEventLogs", Description = "Get event logs via AMT")]
    internal class TBGetEventLogs : StoppableTB, ITestBlock {

        #region ConfigMembers

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        #endregion

        #region Private Members

        private string _folderPath;

        private StringBuilder eventsReturned;

        private const string PetAlertsRtfFileName = "PetAlerts";
        #endregion

        public string FolderPath {
            get => _folderPath;
            // The assigned value is stored after the absolute path of "." from AppConfig and a
            // backslash, so the getter never returns the raw value that was set.
            set => _folderPath = Utils.Configuration.AppConfig.GetAbsolutePath(".") + "\\" + value;
        }

        public string FileName {
            get;
            set;
        }

        // Main execution
        public bool Exec(ref IResultLogger logger) {
            try {
                string _localHostAddress = IPAddress.Loopback.ToString();
                List<Record> Logs;
                using (IAMTInstance AMT = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx(_localHostAddress))) {
                    logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                    Logs = AMT.Events.Log.GetAllRecords();
                    logger.LogActionAndResult("Extracting event logs from the SUT", "Succeeded");
                }

                // FileName is overwritten on each run, for example PetAlerts_<timestamp>.rtf,
                // though the content is plain text.
                FileName = $"{PetAlertsRtfFileName}_{DateTimeUtils.GetTimestamp()}.rtf";
                string logFilePath = $"{FolderPath}\\{FileName}";
                // CreateDirectory also makes missing parent folders. If FolderPath was never set
                // it is null, and this step throws into the catch.
                if (!Directory.Exists(FolderPath)) {
                    Directory.CreateDirectory(FolderPath);
                }
                eventsReturned = new StringBuilder();
                ExtractEvents(Logs);
                File.WriteAllText(logFilePath, eventsReturned.ToString(), Encoding.Default);
                logger.LogActionAndResult("Saving log file", "The log file was successfully saved to {0}", logFilePath);

                return true;
            } catch (Exception e) {
                logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes a header, then either a single no-messages line for an empty list or one block
        /// per record, with the fields in uppercase hex of at least two digits and a separator line
        /// after each block.
        /// </summary>
        private void ExtractEvents(List<Record> petAlerts) {
            eventsReturned.Append("Platform Event Trap (PET) Messages:\n");
            if (petAlerts.Count == 0) {
                eventsReturned.Append("\nNo PET messages reported.");
                return;
            }

            foreach (Record alert in petAlerts) {
                // Data1 to Data5 take the first five bytes of EventData, with N/A for each byte
                // past its end. For EventData {0x01, 0xAB}, Data1 is 0x01, Data2 is 0xAB and Data3
                // to Data5 are N/A.
                string strData1 = (alert.EventData.Length != 0 ? $"0x{alert.EventData[0]:X2}" : "N/A");
                string strData2 = (alert.EventData.Length > 1 ? $"0x{alert.EventData[1]:X2}" : "N/A");
                string strData3 = (alert.EventData.Length > 2 ? $"0x{alert.EventData[2]:X2}" : "N/A");
                string strData4 = (alert.EventData.Length > 3 ? $"0x{alert.EventData[3]:X2}" : "N/A");
                string strData5 = (alert.EventData.Length > 4 ? $"0x{alert.EventData[4]:X2}" : "N/A");

                eventsReturned.AppendFormat("PET Description: {0,-20}\n ", alert.Message);
                eventsReturned.Append($"\t SensorType: ");
                eventsReturned.AppendLine($"0x{alert.SensorType.Id:X2}");
                eventsReturned.Append($"\t Type: ");
                eventsReturned.AppendLine($"0x{alert.EventType.Id:X2}");
                eventsReturned.Append($"\t Offset: ");
                eventsReturned.AppendLine($"0x{alert.EventOffset.Id:X2}");
                eventsReturned.Append($"\t SourceType: ");
                // EventSource goes through its text form: if that text is not a decimal integer,
                // uint.Parse throws and Exec's catch returns false before any file is written.
                eventsReturned.AppendLine($"0x{uint.Parse(alert.EventSource.ToString()):X2}");
                eventsReturned.Append($"\t Severity: ");
                eventsReturned.AppendLine($"0x{alert.Severity.Id:X2}");
                eventsReturned.Append($"\t DeviceAddress: ");
                eventsReturned.AppendLine($"0x{alert.DeviceAddress:X2}");
                eventsReturned.Append($"\t SensorNumber: ");
                eventsReturned.AppendLine($"0x{alert.SensorNumber:X2}");
                eventsReturned.Append($"\t Entity: ");
                eventsReturned.AppendLine($"0x{alert.Entity.Id:X2}");
                eventsReturned.Append($"\t EntityInstance: ");
                eventsReturned.AppendLine($"0x{alert.EntityInstance:X2}");
                eventsReturned.Append($"\t Data1: ");
                eventsReturned.AppendLine(strData1);
                eventsReturned.Append($"\t Data2: ");
                eventsReturned.AppendLine(strData2);
                eventsReturned.Append($"\t Data3: ");
                eventsReturned.AppendLine(strData3);
                eventsReturned.Append($"\t Data4: ");
                eventsReturned.AppendLine(strData4);
                eventsReturned.Append($"\t Data5: ");
                eventsReturned.AppendLine(strData5);
                eventsReturned.Append("======================================================\n");
            }
        }
    }
}
