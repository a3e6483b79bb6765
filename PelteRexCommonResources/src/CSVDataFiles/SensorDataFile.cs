/*
 * Converts between SensorRecord objects and the columns of a CSV file reached through ICSVFile.
 * Records are written as a row or a batch of columns, and columns are read back into records
 * grouped by sensor name. Header strings are parsed into SensorFileHeader values by UpdateHeaders,
 * and every read and write filters that cached _headers list, so it is re-parsed after each write.
 * Reading pairs the timestamp columns found by GetTimeStampHeaders with each sensor's axis columns
 * and parses each cell as a double or as text. Subscribing to SensorRecordTransmitted hooks the
 * file's new-data event, so each incoming row is turned into records and raised.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using JetBrains.Annotations;

#endregion

namespace PelteRex.CommonResources.CSVDataFiles
{
    public class SensorDataFile : IDisposable
    {
        #region Constants

        const string TIMESTAMP_FORMAT = "dd-MMM-yy HH:mm:ss.fff";
        /// <summary>
        /// Composite format string with a {0:...} placeholder, passed to String.Format when
        /// timestamps are written; its pattern is also the last entry of _possibleReadFormat, so
        /// timestamps written with it can be read back.
        /// </summary>
        const string TIMESTAMP_FORMAT_DECORATED="{0:dd-MMM-yy HH:mm:ss.fff}";
        /// <summary>
        /// Name, data field and sensor type used for the throwaway record that carries a relative
        /// timestamp through unit conversion.
        /// </summary>
        const string TIMESTAMP_SENSOR_TYPE = "TimeStamp";

        #endregion

        #region Fields
        /// <summary>
        /// Owned by this instance: Dispose disposes it and sets it to null, which is why the event
        /// accessors check it for null.
        /// </summary>
        ICSVFile _csvFile;
        /// <summary>
        /// Parsed form of the file's current header row; rebuilt by UpdateHeaders and filtered by
        /// every read and write to find timestamp and sensor-axis columns.
        /// </summary>
        private List<SensorFileHeader> _headers;
        /// <summary>
        /// Filled lazily by DefinedHeaders; null only until the first access.
        /// </summary>
        SensorHeader[] _definedHeaders;
        /// <summary>
        /// Backing delegate for the custom SensorRecordTransmitted accessors.
        /// </summary>
        private event EventHandler<SensorRecordTransmittedEventArgs> _sensorRecordTransmitted;

        /// <summary>
        /// Handles one new row whose Data maps header text to cell text. It collects the distinct
        /// sensor names of the sensor-axis headers and returns if there are none. It then wraps
        /// each cell in a one-value column and converts the row once per sensor name with
        /// numberOfLines 1. Columns are matched against _headers, the file's parsed headers, not
        /// against the row's keys.
        /// </summary>
        private void CsvFileOnNewCsvFileData(Object sender, CsvDataEventArgs csvColumnsEventArgs)
        {
            List<String> sensorNames = new List<String>();
            IHeaderParser headerParser = new HeaderParser();

            foreach (String key in csvColumnsEventArgs.Data.Keys)
            {
                SensorFileHeader header = headerParser.ParseHeader(key);
                // List.Contains compares ordinally, so names that differ only in case are each
                // converted separately.
                if (header.TypeOfHeader == SensorFileHeader.HeaderType.SensorAxis && !sensorNames.Contains(header.TypeOfSensor))
                    sensorNames.Add(header.TypeOfSensor);
            }

            if (sensorNames.Count == 0)
                return;
            
            List<CSVFile.CSVColumn> allData = new List<CSVFile.CSVColumn>();

            foreach ( KeyValuePair<String, String> kvp in csvColumnsEventArgs.Data)
            {
                // Each column holds exactly one value at index 0, which matches the single line
                // passed to ConvertToSensorRecords.
                var column = new CSVFile.CSVColumn(kvp.Key);
                column.ChangeableData.Add(kvp.Value);
                allData.Add(column);
            }

            foreach (String sensorName in sensorNames)
            {
                String log;
                SensorType sensorType;
                // The name is resolved by enum description first, then by enum name ignoring case,
                // and falls back to Custom.
                if (!EnumerationTools.TryParseByDescriptionOrDefault<SensorType>(sensorName, out sensorType) &&
                    !Enum.TryParse(sensorName, true, out sensorType))
                {
                    sensorType = SensorType.Custom;
                }
                List<SensorRecord> records = ConvertToSensorRecords(1, allData, sensorName, out log, sensorType);
                // A record is raised only when the conversion yields exactly one. Zero means the
                // row had no usable cells. With Custom every sensor-axis header is admitted, so a
                // file with two sensors gives two groups and nothing is raised.
                if (records.Count == 1)
                    OnSensorRecordTransmitted(records[0], records[0].Sensor.SensorID);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The chained constructor runs first, so headers are parsed before FileName is set;
        /// FileName stays null for the ICSVFile constructor.
        /// </summary>
        public SensorDataFile([NotNull] string fileName, Boolean overrideContent = false, Boolean doNotCreate = false)
            : this(new CSVFile(fileName, overrideContent, doNotCreate))
        {
            FileName = fileName;
        }

        public SensorDataFile([NotNull]ICSVFile csvFile)
        {
            if (csvFile == null)
                throw new ArgumentNullException("csvFile");

            _csvFile = csvFile;
            // Default for writing; see TimestampFormat for the placeholder rule.
            TimestampFormat = TIMESTAMP_FORMAT_DECORATED;

            // Must run before any other member, since they dereference _headers.
            UpdateHeaders();
        }

        #endregion

        #region Events

        public event EventHandler<SensorRecordTransmittedEventArgs> SensorRecordTransmitted
        {
            // CsvFileOnNewCsvFileData is hooked at most once, and unhooked when the last
            // subscriber is removed.
            add
            {
                _sensorRecordTransmitted += value;
                if (_csvFile!=null)
                {
                    _csvFile.NewCsvFileData -= CsvFileOnNewCsvFileData;
                    _csvFile.NewCsvFileData += CsvFileOnNewCsvFileData;
                }
            }
            remove
            {
                _sensorRecordTransmitted -= value;
                // A null delegate after removal means the last subscriber is gone.
                if (_csvFile != null && _sensorRecordTransmitted == null)
                    _csvFile.NewCsvFileData -= CsvFileOnNewCsvFileData;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Send SensorRecords SensorRecordTransmitted protected event base on params in SensorRecord
        /// </summary>
        /// <param name="sensorRecord">Prepared SensorRecord</param>
        /// <param name="id">id of sender</param>
        protected void OnSensorRecordTransmitted(SensorRecord sensorRecord, UInt32 id)
        {
            // Copying to a local keeps a subscriber removed between the check and the call from
            // leaving a null delegate to invoke.
            EventHandler<SensorRecordTransmittedEventArgs> handler = _sensorRecordTransmitted;
            if (handler != null)
                handler(this, new SensorRecordTransmittedEventArgs(sensorRecord, id));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Distinct sensor names from the sensor-axis headers, compared ignoring case; set by
        /// UpdateHeaders as a lazy query over the header list current at that time.
        /// </summary>
        [CanBeNull]
        public IEnumerable<String> Sensors { get; private set; }

        [CanBeNull]
        public String FileName { get; private set; }

        /// <summary>
        /// Used as a composite format with the timestamp as argument {0}. A bare pattern such as
        /// TIMESTAMP_FORMAT, without a placeholder, would be written as literal text.
        /// </summary>
        [NotNull]
        public String TimestampFormat { get; set; }

        /// <summary>
        /// True only when a timestamp header has the axis "Timestamp", ignoring case; this is the
        /// same test GetTimeStampHeaders uses to find the relative column.
        /// </summary>
        public Boolean IsTimestampAvaliable
        {
            get
            {
                var headers = _headers.Where(h => h.TypeOfHeader == SensorFileHeader.HeaderType.Timestamp);
                return headers.Any(h => "Timestamp".Equals(h.Axis, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Loaded on first use. If loading throws, an empty array is cached, so the load is not
        /// retried and lookups by type simply find nothing.
        /// </summary>
        [NotNull]
        IEnumerable<SensorHeader> DefinedHeaders
        {
            get
            {
                if (_definedHeaders == null)
                {
                    try
                    {
                        _definedHeaders = XMLParser.GenericSensorHeaders.SensorHeaders;
                    }
                    catch (Exception)
                    {
                        _definedHeaders = new SensorHeader[0];
                    }

                }
                return _definedHeaders;
            }
        }

        #endregion

        #region Others

        /// <summary>
        /// Builds one row as a map from column header to cell text, with timestamps first and then
        /// values, and appends it. When AppendRecord returns true, the headers are re-parsed so
        /// that later reads and writes see the current columns.
        /// </summary>
        public void AppendSensorRecords(SensorRecord sensorRecord, TimestampType timestampType = TimestampType.All)
        {
            if (sensorRecord == null)
                throw new ArgumentNullException("sensorRecord");

            // A record with neither numeric nor string data is skipped without writing anything.
            if (sensorRecord.Data == null && sensorRecord.DataString==null)
                return;

            Int32 dataStringLength = sensorRecord.DataString == null ? 0 : sensorRecord.DataString.Length;
            Int32 dataLength = sensorRecord.Data == null ? 0 : sensorRecord.Data.Length;
            
            // Capacity for one entry per value plus up to three timestamp columns.
            var fieldsToWrite = new Dictionary<String, String>(dataLength + dataStringLength + 3);
            GetTimeStampFields(sensorRecord, timestampType, fieldsToWrite);
            GetSensorData(sensorRecord, fieldsToWrite);
            if (_csvFile.AppendRecord(fieldsToWrite))
                UpdateHeaders();        
        }

        #endregion

        [NotNull]
        public List<SensorRecord> ReadSensorRecords(SensorType sensorType)
        {
            String log;
            // Uses the enum's description as the sensor name and discards the log.
            return ReadSensorRecords(EnumerationTools.GetDescriptionOrDefault(sensorType), out log, sensorType);
        }

        [NotNull]
        public List<SensorRecord> ReadSensorRecords(String sensorTypeName, SensorType sensorType = SensorType.Custom)
        {
            String log;
            return ReadSensorRecords(sensorTypeName, out log, sensorType);
        }
        [NotNull]

        public List<SensorRecord> ReadSensorRecords(String sensorTypeName, out String log, SensorType sensorType = SensorType.Custom)
        {
            // Converts every line and column of the file.
            return ConvertToSensorRecords(_csvFile.NumberOfLines, _csvFile.AllData, sensorTypeName, out log, sensorType);
        }

        /// <summary>
        /// Selects the headers to read for one sensor name and builds records from them, grouped by
        /// sensor. If a defined header has a matching Type (ignoring case), an axis header
        /// qualifies when its sensor name is in that definition's Headers list or equals the
        /// requested name. Otherwise the name must match exactly, ignoring case. Skipped or
        /// inconsistent cells are reported through log.
        /// </summary>
        [NotNull]
        protected List<SensorRecord> ConvertToSensorRecords(Int32 numberOfLines, [NotNull] IEnumerable<ICSVColumn> csvData, [NotNull] String sensorTypeName, [NotNull]out String log, SensorType sensorType = SensorType.Custom)
        {
            var result = new List<SensorRecord>();

            var logBulider = new StringBuilder();

            SensorHeader headerDefinition = DefinedHeaders.FirstOrDefault(header => header.Type.Equals(sensorTypeName, StringComparison.OrdinalIgnoreCase));
            Func<SensorFileHeader, bool> nameVerficationFunc;
            if (headerDefinition == null)
                nameVerficationFunc =
                    sensorFileHeader => sensorFileHeader.TypeOfSensor.Equals(sensorTypeName, StringComparison.OrdinalIgnoreCase);
            else
                nameVerficationFunc =
                    header =>
                        headerDefinition.Headers.Any(
                            supportedHeader => supportedHeader.Equals(header.TypeOfSensor, StringComparison.OrdinalIgnoreCase))
                        || header.TypeOfSensor.Equals(sensorTypeName, StringComparison.OrdinalIgnoreCase);

            // Unknown headers are always kept, and Custom admits every sensor-axis header. For
            // example, a Custom read of a file holding two sensors' axes yields two groups.
            var headersWithTheSameName =
                _headers.Where(
                    h => h.TypeOfHeader == SensorFileHeader.HeaderType.Unknown ||
                         (h.TypeOfHeader == SensorFileHeader.HeaderType.SensorAxis &&
                          (nameVerficationFunc(h) || sensorType == SensorType.Custom))).ToList();

            List<ICSVColumn> data = csvData.ToList();

            ICSVColumn relativeColumn;
            String relativeColumnUnit;
            ICSVColumn systemColumn;
            ICSVColumn receivedColumn;
            TimestampType readedTimestamps;

            GetTimeStampHeaders(data, out relativeColumn, out relativeColumnUnit, out systemColumn, out receivedColumn, out readedTimestamps);

            // Grouping uses the default string comparer, so sensor names that differ only in case
            // form separate groups.
            var groupedHeaders = headersWithTheSameName.GroupBy(e => e.TypeOfSensor).Select(grp => grp.ToList()).ToList();

            foreach (List<SensorFileHeader> header in groupedHeaders)
            {
                // sensorType is not passed on, so CreateListFromRecords resolves each group's type
                // from its sensor name.
                CreateListFromRecords(numberOfLines, header, data, logBulider, relativeColumn, relativeColumnUnit, systemColumn,
                                      receivedColumn, result);
            }

            log = logBulider.ToString();
            return result;
        }

        public List<SensorRecord> ReadSensorRecords(out String log)
        {
            TimestampType readTimeStamps;
            return ReadSensorRecords(out log, out readTimeStamps);
        }

        /// <summary>
        /// Reads every sensor-axis group without filtering by name, and Unknown headers are
        /// excluded. Returns null, with the log "Not find any values" and TimestampType.None, when
        /// the file has no sensor-axis header; otherwise it returns a list that may be empty.
        /// </summary>
        [CanBeNull]
        public List<SensorRecord> ReadSensorRecords(out String log, out TimestampType readTimeStamps)
        {
            var result = new List<SensorRecord>();
            var logBulider = new StringBuilder();

            List<SensorFileHeader> sensorHeaders = _headers.Where(h => h.TypeOfHeader == SensorFileHeader.HeaderType.SensorAxis).ToList();
            if (!sensorHeaders.Any())
            {
                logBulider.Append("Not find any values");
                log = logBulider.ToString();
                readTimeStamps = TimestampType.None;
                return null;
            }

            List<ICSVColumn> data = _csvFile.AllData.ToList();

            ICSVColumn relativeColumn;
            String relativeColumnUnit;
            ICSVColumn systemColumn;
            ICSVColumn receivedColumn;

            GetTimeStampHeaders(data, out relativeColumn, out relativeColumnUnit, out systemColumn, out receivedColumn, out readTimeStamps);

            var groupedHeaders = sensorHeaders.GroupBy(e => e.TypeOfSensor).Select(grp => grp.ToList()).ToList();

            foreach (List<SensorFileHeader> header in groupedHeaders)
            {
                CreateListFromRecords(_csvFile.NumberOfLines, header, data, logBulider, relativeColumn, relativeColumnUnit, systemColumn,
                                      receivedColumn, result);
            }

            log = logBulider.ToString();
            return result;
        }

        /// <summary>
        /// Builds one record per line for a single group of headers. For each line, numeric cells
        /// are added before text cells, and the metadata fields and units follow the same order.
        /// The relative, system and received timestamps are then attached. A record is added to
        /// result only if at least one cell was used.
        /// </summary>
        private static void CreateListFromRecords(Int32 numberOfLinesInFile, List<SensorFileHeader> header, IEnumerable<ICSVColumn> data,
                                                  StringBuilder logBulider, ICSVColumn relativeColumn, String relativeUnit,
                                                  ICSVColumn systemColumn, ICSVColumn receivedColumn,
                                                  List<SensorRecord> result, SensorType sensorType = default(SensorType))
        {
            // When no type is given, it is parsed from the group's sensor name by description; a
            // name still unresolved but on the Windows custom list becomes Custom.
            if (sensorType == default(SensorType))
                EnumerationTools.TryParseByDescriptionOrDefault(header[0].TypeOfSensor, out sensorType);

            if (sensorType == default(SensorType) && CustomSensorXMLParserHelper.CheckIfOnCustomList(header[0].TypeOfSensor, CustomSensorOsType.Windows))
            {
                sensorType = SensorType.Custom;
            }

            // Reuses the sequence when it is already an array, avoiding a copy.
            ICSVColumn[] csvColumns = data as ICSVColumn[] ?? data.ToArray();

            Int32[] columnTypes = new Int32[csvColumns.Length];

            var mutableHeader = header.ToList();
            for (int i = 0; i < csvColumns.Length; i++)
            {
                ICSVColumn csvColumn = csvColumns[i];
                // Index of the header in this group whose text equals the column header exactly
                // (case-sensitive), or -1 when the column belongs to no header of the group.
                columnTypes[i] = mutableHeader.FindIndex(sfh => sfh.ToString().Equals(csvColumn.Header));
            }

            // Per column: null until the first value is seen, then true if that value parsed as a
            // number and false if it was text. Later values of the other kind are logged and
            // skipped.
            Boolean?[] stringContainer = new Boolean?[csvColumns.Length];

            for (Int32 i = 0; i < numberOfLinesInFile; i++)
            {
                var record = new SensorRecord
                    {
                        CsvSensorName = header[0].TypeOfSensor,
                        Sensor = new GeneralSensor(sensorType)
                    };
                var metadataForDoubles = new List<KeyValuePair<String, String>>();

                var metadataForStrings = new List<KeyValuePair<String, String>>();

                var recordDoubleData = new List<Double>();
                var recordStringData = new List<String>();

                for (Int32 j = 0; j < columnTypes.Length; j++)
                {
                    Int32 columnType = columnTypes[j];
                    if (columnType == -1) //When -1 appears in this place it means that program didn't find any column headers which equals to this one in set of CSVColumns
                        continue;

                    // Each matched column must hold at least numberOfLinesInFile values.
                    String valueFromFile = csvColumns[j].Data[i];
                    // Only this cell is skipped; the line's other cells still form a record.
                    if (String.IsNullOrEmpty(valueFromFile))
                    {
                        logBulider.AppendLine("Record in line " + i + " has not valid values. It hasn't been added");
                        continue;
                    }

                    Double valueConverted;
                    // The invariant culture is used here, as for the timestamps below and for
                    // writing.
                    if (Double.TryParse(valueFromFile, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out valueConverted))
                    {
                        // Example: a column whose first value is "1.5" is fixed as numeric, so a
                        // later "abc" in it is logged and left out of that line's record.
                        if (!stringContainer[j].HasValue)
                        {
                            stringContainer[j] = true;
                        }
                        else if (!stringContainer[j].Value)
                        {
                            logBulider.AppendLine(
                                "Inconsistent value in line " + i + " at cell " + j +
                                ". Current value is double while another value for the same column recognized as string.");
                            continue;
                        }
                        metadataForDoubles.Add(new KeyValuePair<String, String>(header[columnType].Axis, header[columnType].Unit));
                        recordDoubleData.Add(valueConverted);
                    }
                    else
                    {
                        if (!stringContainer[j].HasValue)
                        {
                            stringContainer[j] = false;
                        }
                        else if (stringContainer[j].Value)
                        {
                            logBulider.AppendLine(
                                "Inconsistent value in line " + i + " at cell " + j +
                                ". Current value is string while another value for the same column recognized as double.");
                            continue;
                        }
                        metadataForStrings.Add(new KeyValuePair<String, String>(header[columnType].Axis, header[columnType].Unit));
                        recordStringData.Add(valueFromFile);
                    }
                }

                var metadata = new Metadata { Name = header[0].TypeOfSensor };
                // Text fields are appended after numeric ones, so the field list lines up with
                // Data followed by DataString. GetSensorData relies on the same order when
                // writing.
                metadataForDoubles.AddRange(metadataForStrings);
                metadata.DataFields = metadataForDoubles.Select(kv => kv.Key).ToArray();
                metadata.DataFieldUnits = metadataForDoubles.Select(kv => kv.Value).ToArray();


                record.Data = recordDoubleData.ToArray();
                record.DataString = recordStringData.ToArray();

                record.Metadata = new[] { metadata };

                //timestamps

                if (relativeColumn != null)
                {
                    Double tmpTimeStamp;
                    // A relative timestamp that does not parse becomes 0.
                    Double finalTimeStamp = Double.TryParse(relativeColumn.Data[i], NumberStyles.Any, CultureInfo.InvariantCulture, out tmpTimeStamp) ? tmpTimeStamp : 0;

                    if (relativeUnit != null)
                    {
                        var tempRecord = new SensorRecord
                        {
                            Sensor = new GeneralSensor(SensorType.TimeStamp),
                            Metadata = new[] { new Metadata { Name = TIMESTAMP_SENSOR_TYPE, DataFields = new[] { TIMESTAMP_SENSOR_TYPE }, DataFieldUnits = new[] { relativeUnit } } },
                            Data = new[] { finalTimeStamp }
                        };

                        // The value is converted to the default unit of a TimeStamp record, using
                        // a temporary record, and then read back.
                        UnitConvertions.ConvertSensordRecordUnitToDefault(tempRecord, false);
                        finalTimeStamp = tempRecord.Data[0];
                    }

                    record.MilliSeconds = finalTimeStamp;
                }

                DateTime tempDataTime;
                // Tries each format in _possibleReadFormat; a value that does not parse leaves the
                // timestamp property unset.
                if (systemColumn != null && DateTime.TryParseExact(systemColumn.Data[i], _possibleReadFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDataTime))
                {
                    record.SystemTimeStamp = tempDataTime;
                }

                if (receivedColumn != null && DateTime.TryParseExact(receivedColumn.Data[i], _possibleReadFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDataTime))
                {
                    record.TimeStamp = tempDataTime;
                }

                // Drops lines where every cell was empty, unmatched or inconsistent.
                if (record.Metadata.Any(meta => meta.DataFields.Length != 0))
                    result.Add(record);
            }
        }

        /// <summary>
        /// Finds, among the timestamp headers, the first with the axis "Timestamp", "System" or
        /// "Received" (ignoring case) and the column whose header text equals it. A flag is set
        /// whenever the header exists, even if no column matched, in which case that column is
        /// null.
        /// </summary>
        private void GetTimeStampHeaders(List<ICSVColumn> data, out ICSVColumn relativeColumn, out String relativeColumnUnit, out ICSVColumn systemColumn, out ICSVColumn receivedColumn, out TimestampType readedTimestamps)
        {
            List<SensorFileHeader> timestampTypes = _headers.Where(h => h.TypeOfHeader == SensorFileHeader.HeaderType.Timestamp).ToList();
            readedTimestamps = TimestampType.None;
            SensorFileHeader relativeHeader = timestampTypes.FirstOrDefault(h => "Timestamp".Equals(h.Axis, StringComparison.OrdinalIgnoreCase));
            relativeColumn = null;
            relativeColumnUnit = null;
            if (relativeHeader != null)
            {
                relativeColumnUnit = relativeHeader.Unit;
                relativeColumn = data.FirstOrDefault(c => c.Header == relativeHeader.ToString());
                readedTimestamps |= TimestampType.Relative;
            }

            SensorFileHeader systemHeader = timestampTypes.FirstOrDefault(h => "System".Equals(h.Axis, StringComparison.OrdinalIgnoreCase));
            systemColumn = null;
            if (systemHeader != null)
            {
                systemColumn = data.FirstOrDefault(c => c.Header == systemHeader.ToString());
                readedTimestamps |= TimestampType.System;
            }

            SensorFileHeader receivedHeader = timestampTypes.FirstOrDefault(h => "Received".Equals(h.Axis, StringComparison.OrdinalIgnoreCase));
            receivedColumn = null;
            if (receivedHeader != null)
            {
                receivedColumn = data.FirstOrDefault(c => c.Header == receivedHeader.ToString());
                readedTimestamps |= TimestampType.Received;
            }
        }
        /// <summary>
        /// Pivots the records into columns, keyed by header, with one list entry per record row,
        /// then writes them all and re-parses the headers.
        /// </summary>
        public void WriteSensorRecords([NotNull] IEnumerable<SensorRecord> records, TimestampType timestampType = TimestampType.All)
        {
            if (records == null)
                throw new ArgumentNullException("records");

            var fieldsToWrite = new Dictionary<String, List<String>>();


            Int32 rowIndex = 0;
            foreach (SensorRecord sensorRecord in records)
            {
                var record = new Dictionary<String, String>();

                GetTimeStampFields(sensorRecord, timestampType, record);
                GetSensorData(sensorRecord, record);
 
                foreach (KeyValuePair<String, String> keyValuePair in record)
                {
                    if (!fieldsToWrite.ContainsKey(keyValuePair.Key))
                        fieldsToWrite.Add(keyValuePair.Key, new List<String>());
                    
                    // Example: a column first seen in the record at rowIndex 3 is resized to four
                    // entries, and the value is placed at index 3. A column missing from later
                    // records is not resized again, so lists can end at different lengths.
                    fieldsToWrite[keyValuePair.Key].Resize(rowIndex + 1);
                    fieldsToWrite[keyValuePair.Key][rowIndex] = keyValuePair.Value;
                }
                rowIndex++;
            }

            _csvFile.WriteColumns(fieldsToWrite);
            UpdateHeaders();      
        }

        public void Flush()
        {
            _csvFile.Flush();
        }

        /// <summary>
        /// Adds the selected timestamp columns to outputDictionary. Each one reuses the matching
        /// timestamp header already in the file, or else a default header name. The relative column
        /// reuses the first timestamp header with an empty axis.
        /// </summary>
        void GetTimeStampFields([NotNull]SensorRecord record, TimestampType timestampType, [NotNull] IDictionary<String, String> outputDictionary)
        {
            List<SensorFileHeader> timestampTypes = _headers.Where(h => h.TypeOfHeader == SensorFileHeader.HeaderType.Timestamp).ToList();

            // timestampType is compared by equality, not as flags: only the exact values listed
            // select each column.
            if (timestampType == TimestampType.Relative || timestampType == TimestampType.All)
            {
                var columnHeader = timestampTypes.FirstOrDefault(h => Extensions.IsNullOrEmpty(h.Axis)).SafeToString("Time [millisecond]");
                if (!outputDictionary.ContainsKey(columnHeader))
                    outputDictionary.Add(columnHeader, "");
                // Milliseconds are written with the invariant culture, matching the invariant
                // parse when reading.
                outputDictionary[columnHeader] = record.MilliSeconds.ToString(CultureInfo.InvariantCulture);
            }

            if (timestampType == TimestampType.Received || timestampType == TimestampType.All || timestampType == TimestampType.ReceivedAndSystem)
            {
                var columnHeader = timestampTypes.FirstOrDefault(h => !h.Axis.IsNullOrEmpty() && h.Axis.Equals("Received", StringComparison.OrdinalIgnoreCase)).SafeToString("TimeStamp-Received");
                if (!outputDictionary.ContainsKey(columnHeader))
                    outputDictionary.Add(columnHeader, "");
                outputDictionary[columnHeader] = String.Format(CultureInfo.InvariantCulture, TimestampFormat, record.TimeStamp);
            }

            if (timestampType == TimestampType.System || timestampType == TimestampType.All || timestampType == TimestampType.ReceivedAndSystem)
            {
                var columnHeader = timestampTypes.FirstOrDefault(h => !h.Axis.IsNullOrEmpty() && h.Axis.Equals("System", StringComparison.OrdinalIgnoreCase)).SafeToString("TimeStamp-System");
                if (!outputDictionary.ContainsKey(columnHeader))
                    outputDictionary.Add(columnHeader, "");
                outputDictionary[columnHeader] = String.Format(CultureInfo.InvariantCulture, TimestampFormat, record.SystemTimeStamp);
            }
        }

        /// <summary>
        /// Re-parses every header of the file and recomputes Sensors. Any write that may add
        /// columns must call it, or later reads and writes would work from stale headers.
        /// </summary>
        void UpdateHeaders()
        {
            IHeaderParser headerParser = new HeaderParser();
            _headers = _csvFile.Header.Select(headerParser.ParseHeader).ToList();
            Sensors = _headers.Where(h => h.TypeOfHeader == SensorFileHeader.HeaderType.SensorAxis).Select(h => h.TypeOfSensor).Distinct(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Puts each value of the record under a column header. The sensor name is the type's
        /// description, or CsvSensorName for a Custom record that has one. Values are taken in
        /// Data-then-DataString order, and each gets the axis name and unit at the same position in
        /// the record's flattened metadata. An existing column with the same axis and unit
        /// (ignoring case) is reused.
        /// </summary>
        void GetSensorData(SensorRecord sensorRecord, IDictionary<String, String> fieldsToWrite)
        {
            var sensorTypeName = sensorRecord.Sensor.SensorType != SensorType.Custom || Extensions.IsNullOrEmpty(sensorRecord.CsvSensorName) ? sensorRecord.Sensor.SensorType.GetDescriptionOrDefault() : sensorRecord.CsvSensorName;

            var columnHeaders = _headers
                .Where(h => h.TypeOfHeader == SensorFileHeader.HeaderType.SensorAxis && h.TypeOfSensor.Equals(sensorTypeName, StringComparison.OrdinalIgnoreCase))
                .ToList();

            String[] axis = sensorRecord.Metadata.SelectMany(m => m.DataFields).ToArray();
            String[] axisUnits = sensorRecord.Metadata.SelectMany(m => m.DataFieldUnits).ToArray();

            Int32 dataStringLength = sensorRecord.DataString == null ? 0 : sensorRecord.DataString.Length;
            Int32 dataLength = sensorRecord.Data == null ? 0 : sensorRecord.Data.Length;

            for (Int32 i = 0; i < dataLength + dataStringLength; i++)
            {
                // When there are more values than axis names, the remaining values are not
                // written.
                if (i >= axis.Length)
                    return;

                String axisName = axis[i];
                if (Extensions.IsNullOrEmpty(axisName))
                    axisName = i.ToString(CultureInfo.InvariantCulture);
                String axisUnit = axisUnits.Length>i ? axisUnits[i] : String.Empty;

                var sensorId = sensorRecord.Sensor.SensorID == UInt32.MaxValue ? 0 : sensorRecord.Sensor.SensorID; //UInt32.MaxValue means ID hasn't been defined and it will have incorrect influance to file
                // Example: sensor name "Acc", axis "X", id 2 and unit "g" give "Acc.X{2} [g]".
                // Names starting with "Custom" get no id part, and an empty unit gives no bracket
                // part.
                String headerToLookFor = sensorTypeName + '.' + axisName + (sensorTypeName.StartsWith("Custom") ? String.Empty : "{" + sensorId + "}") + (Extensions.IsNullOrEmpty(axisUnit) ? String.Empty : " [" + axisUnit + "]");

                var columnHeader = columnHeaders.FirstOrDefault(h => axisName.Equals(h.Axis, StringComparison.OrdinalIgnoreCase) && StringComparer.OrdinalIgnoreCase.Compare(axisUnit, h.Unit) == 0).SafeToString(headerToLookFor);

                if (columnHeader == null)
                    continue;

                    // Example: with 3 numeric and 2 string values, indices 0–2 are written from
                    // the numeric data, and index 3 maps to DataString[0].
                    Int32 offsetAdjustedIndex = i - (sensorRecord.Data == null ? 0 : sensorRecord.Data.Length);

                    if (offsetAdjustedIndex < 0)
                        fieldsToWrite[columnHeader] = sensorRecord.GetValueByIndex(i).ToString(CultureInfo.InvariantCulture);
                    else if (sensorRecord.DataString != null)
                        fieldsToWrite[columnHeader] = sensorRecord.DataString[offsetAdjustedIndex];
            }
        }

        #region Disposer

        private Boolean _disposed;

        /// <summary>
        /// Repeated calls do nothing after the first; the file is disposed once and the reference
        /// cleared.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;

            if (_csvFile != null)
            {
                _csvFile.Dispose();
                _csvFile = null;
            }         
        }

        #endregion

        /// <summary>
        /// Read formats tried in order; the last matches the default write format.
        /// </summary>
        static readonly String[] _possibleReadFormat = { "dd-MMM-yy HH:mm:ss.ffffff", "dd-MMMM-yyyy HH-mm-ss.ffffff", "dd-MMM-yy HH:mm:ss.fff" };
    }
}
