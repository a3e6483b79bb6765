namespace PelteRex.CommonResources.PNRHelpers
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using PelteRex.CommonResources.CSVDataFiles;
    using PelteRex.CommonResources.Sensors;

    /// <summary>
    /// Parsing PNR format from ISH to CSV data.
    /// </summary>
    public static class PNRFormatParsing
    {
        /// <summary> 
        /// Parse raw data base on PNR format specifically for selected sensor.
        /// </summary>
        /// <param name="rawData"> The binary raw data in PNR format (from converted to file or ISH Live).</param>
        /// <param name="sensorType"> The defined sensor using for reference ISH sensor information.</param>
        /// <param name="errorMessage"> Return error message in parsing when finish decoding.</param>
        /// <returns> The extracted sensor records.</returns>
        public static List<SensorRecord> ParsePNRData(byte[] rawData, SensorType sensorType, out string errorMessage)
        {
            // Only the first physical definition that matches the type is used. A type with no
            // definition throws instead of returning an empty list.
            var physicalSensor = XMLParser.PhysicalSensors.Sensors.FirstOrDefault(sensor => sensor.Type == sensorType);
            if (physicalSensor == null)
            {
                throw new NotSupportedException(string.Format("The sensor from type {0} not supported for PNR parsing.", sensorType));
            }

            return ParsePNRData(rawData, new[] { physicalSensor }, out errorMessage);
        }

        /// <summary>
        /// Parse raw data base on PNR format for general sensors. 
        /// </summary>
        /// <param name="rawData"> The binary raw data in PNR format (from converted to file or ISH Live).</param>
        /// <param name="errorMessage"> Return error message in parsing when finish decoding.</param>
        /// <returns> The extracted sensor records.</returns>
        public static List<SensorRecord> ParsePNRData(byte[] rawData, out string errorMessage)
        {
            return ParsePNRData(rawData, XMLParser.PhysicalSensors.Sensors, out errorMessage);
        }

        /// <summary>
        /// Parse raw data base on PNR format related to ISH-Sensor-Format. 
        /// </summary>
        /// <param name="rawData"> The binary raw data in PNR format (from converted to file or ISH Live).</param>
        /// <param name="errorMessage"> Return error message in parsing when finish decoding.</param>
        /// <returns> The extracted sensor records.</returns>
        public static List<SensorRecord> ParsePNRDataForISHSensor(byte[] rawData, out string errorMessage)
        {
            // This overload uses the format definitions, whose data fields can vary in size,
            // instead of the fixed 4-byte axes used by the physical sensor definitions.
            return ParsePNRData(rawData, PNRSensorFormatXMLParser.PNRSensorDefinitions.Sensors, out errorMessage);
        }

        /// <summary>
        /// Parse raw data base on PNR format using the ISH-Sensor-Format definitions. 
        /// </summary>
        /// <param name="rawData"> The binary raw data in PNR format (from converted to file or ISH Live).</param>
        /// <param name="sensorInfos"> The sensor format definitions used to interpret each record.</param>
        /// <param name="errorMessage"> Return error message in parsing when finish decoding.</param>
        /// <returns> The extracted sensor records.</returns>
        private static List<SensorRecord> ParsePNRData(byte[] rawData, IEnumerable<SensorItem> sensorInfos, out string errorMessage)
        {
            var message = new StringBuilder();
            var datas = new List<byte[]>();

            // Frames are packed back to back and each one's first byte holds its own total length,
            // so the loop steps by that byte. A zero length would never advance, so it ends the
            // walk with a message instead.
            for (var i = 0; i < rawData.Length; i = i + rawData[i])
            {
                // As in the walk in ConvertToPNRFrames, a length that runs past the end of
                // rawData also ends the walk with a message.
                var data = (rawData[i] == 0 || (rawData[i] + i) > rawData.Length) ? null : rawData.SubArray((uint)i, rawData[i]);
                if (data == null)
                {
                    message.AppendLine(string.Format("The data starts at index {0} recorded partially or corrupted. Specified length {1} shorter than remaining data length.", i, rawData[i]));
                    break;
                }

                datas.Add(rawData.SubArray((uint)i, rawData[i]));
            }

            var bag = new ConcurrentBag<SensorRecord>();

            // Records are parsed in parallel, so the bag ends up in no fixed order. The sort on
            // MilliSeconds below restores time order, and records with equal timestamps keep no
            // guaranteed order between them.
            Parallel.ForEach(datas, data => ParseSingleRecord(data, message, sensorInfos, bag));

            var sortedSensorRecord = bag.AsParallel().OrderBy((record) => record.MilliSeconds);
            errorMessage = message.ToString();
            return new List<SensorRecord>(sortedSensorRecord);
        }

        /// <summary>
        /// Parsing a single data base-on PNR format with the ISH-Sensor-Format definitions.
        /// </summary>
        /// <param name="data">Binary raw data of a single record.</param>
        /// <param name="message">One single message to collect the PNR parsing errors</param>
        /// <param name="sensorInfos">The sensor format definitions used to interpret the record.</param>
        /// <param name="bag">Concurrent bag that stores parsed sensor records.</param> 
        private static void ParseSingleRecord(byte[] data, StringBuilder message, IEnumerable<SensorItem> sensorInfos, ConcurrentBag<SensorRecord> bag)
        {
            try
            {
                LUID luid;
                // The frame layout is: byte 0 holds the length, bytes 1-8 the LUID, bytes 9-16 the
                // timestamp and bytes 17 onward the payload. A frame must be longer than 9 bytes
                // to hold a LUID. Any failure caused by a short timestamp or payload is caught
                // below and reported as a record error.
                if (9 < data.Length)
                {
                    luid = new LUID(data.SubArray(PNRMessage.LUID_POSITION, LUID.LuidLenght));
                }
                else
                {
                    lock (message)
                    {
                        message.AppendLine("Last part of data from file is corrupted.");
                    }

                    return;
                }

                // Records whose sensor type ID has no definition are dropped without a message, so
                // an unknown sensor shrinks the output but adds nothing to errorMessage.
                var sensorInfo = sensorInfos.FirstOrDefault(info => info.ID == luid.SensorTypeID);

                if (sensorInfo == null)
                {
                    return;
                }

                var sensorType = SensorTypeMapping.MappingFromUsageID(luid.SensorTypeID);
                var sensorRecord = new SensorRecord
                {
                    Sensor = new GeneralSensor(sensorType, luid, uint.MaxValue),
                    MilliSeconds = GetMilliseconds(data.SubArray(PNRMessage.TIME_STAMP_POSITION, PNRMessage.TIME_STAMP_LENGHT))
                };

                sensorRecord.CsvSensorName = sensorInfo.SensorName;
                sensorRecord.Sensor.FriendlyName = sensorInfo.SensorName;
                sensorRecord.Sensor.Description = sensorInfo.IdSTr;
                sensorRecord.Sensor.SensorID = luid.instance;

                // The payload length comes from the frame's own length byte. For example, a
                // 29-byte frame carries 29 - 17 = 12 payload bytes, which is three 4-byte fields.
                GetSensorRecordFromData(sensorInfo, data.SubArray(17, data[0] - 17u), sensorRecord);

                bag.Add(sensorRecord);
            }
            catch (Exception ex)
            {
                // Any failure in a single frame is recorded by its hex dump and skipped, so the
                // remaining frames are still parsed.
                lock (message)
                {
                    message.AppendLine(string.Format("Error when parsing record {0}. Error message {1}.", BitConverter.ToString(data), ex.Message));
                }
            }
        }

        /// <summary>
        /// Fill the sensor record from PNR data using the data fields of the sensor format definition.
        /// </summary>
        /// <param name="sensorInfo">Sensor format definition from XML.</param>
        /// <param name="rawSensorData">The raw binary single record PNR data.</param>
        /// <param name="sensorRecord">A sensor record represent the data frame parsing result.</param>
        private static void GetSensorRecordFromData(SensorItem sensorInfo, byte[] rawSensorData, SensorRecord sensorRecord)
        {
            try
            {
                var dataFields = sensorInfo.DataFields;
                sensorRecord.Data = new double[dataFields.Length];

                var offset = 0;
                // Fields are read back to back in definition order, with no padding between them.
                // Fields of 2, 4 and 2 bytes, for example, start at offsets 0, 2 and 6. Payload
                // bytes beyond the last field are ignored.
                for (var i = 0; i < dataFields.Length; i++)
                {
                    var length = dataFields[i].Length;
                    if (offset + length > rawSensorData.Length)
                    {
                        throw new Exception(string.Format("Data Length for {0} sensor format is not correct to parse the binary", sensorInfo.IdSTr));
                    }

                    sensorRecord.Data[i] = TransformValuesFromBinary(dataFields[i], rawSensorData.Skip(offset).Take(length).ToArray());
                    offset += length;
                }

                sensorRecord.DataString = dataFields.Select(dataField => dataField.Name).ToArray();
                sensorRecord.Metadata = new Metadata[1];
                sensorRecord.Metadata[0] = new Metadata(sensorInfo.SensorName, sensorRecord.DataString);
                sensorRecord.Metadata[0].DataFieldUnits = dataFields.Select(dataField => dataField.Unit).ToArray();
            }
            catch (Exception e)
            {
                // The inner exception is flattened into the message text. Callers only see that
                // text in errorMessage.
                throw new Exception("While reading sensor data get Exception. Exception message: " + e.Message);
            }
        }

        /// <summary>
        /// Transform the binary value of a data field in PNR to correct sensor value.
        /// </summary>
        /// <param name="sensorField">The data field definition from XML.</param>
        /// <param name="rawSensorDataAxis">The raw bytes of the data field.</param>
        /// <returns>The real value in float format.</returns>
        private static float TransformValuesFromBinary(DataField sensorField, byte[] rawSensorDataAxis)
        {
            float value = 0f;
            try
            {
                // BitConverter uses the machine's byte order, which is little-endian on the
                // platforms .NET Framework runs on. The frame values are therefore read as
                // little-endian.
                if (sensorField.Signedness == DataFieldSignedness.Signed)
                {
                    switch (sensorField.Length)
                    {
                        case 1:
                            value = (sbyte)rawSensorDataAxis[0];
                            break;
                        case 2:
                            value = BitConverter.ToInt16(rawSensorDataAxis, 0);
                            break;
                        case 4:
                            value = BitConverter.ToInt32(rawSensorDataAxis, 0);
                            break;
                        case 8:
                            // Values of 8 bytes are stored in a float, so anything past 24 bits of
                            // precision is rounded.
                            value = BitConverter.ToInt64(rawSensorDataAxis, 0);
                            break;
                        default:
                            throw new Exception("Signed data elememt length is not matched.");
                    }
                }
                else
                {
                    switch (sensorField.Length)
                    {
                        case 1:
                            value = rawSensorDataAxis[0];
                            break;
                        case 2:
                            value = BitConverter.ToUInt16(rawSensorDataAxis, 0);
                            break;
                        case 4:
                            value = BitConverter.ToUInt32(rawSensorDataAxis, 0);
                            break;
                        case 8:
                            value = BitConverter.ToUInt64(rawSensorDataAxis, 0);
                            break;
                        default:
                            throw new Exception("Unsigned data elememt length is not matched.");
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("data structure error for the Element\n" + ex.Message);
            }

            // The raw integer is scaled by 10^Exponent. For example, a raw value of 1234 with
            // Exponent -3 becomes 1.234. The float power can add small rounding errors.
            return value * (float)Math.Pow(10, sensorField.Exponent);
        }

        /// <summary>
        /// Extract all LUID from given PNR data.
        /// </summary>
        /// <param name="pnrData"> The binary raw data in PNR format (from converted to file or ISH Live).</param>
        /// <param name="errorMessage"> The message for errors when parse PNR.</param>
        /// <returns> List of LUIDs for the records in PNR data.</returns>
        public static IEnumerable<LUID> ExtractLuids(byte[] pnrData, out string errorMessage)
        {
            // This uses all physical sensor definitions, so LUIDs for sensor types that are not
            // defined, or that lack the Physical flag, never appear in the result.
            var records = ParsePNRData(pnrData, out errorMessage);

            // Distinct relies on LUID equality. Without an equality override, this removes only
            // repeated references to the same object, not equal values.
            return records.Where(record => record.Sensor != null && record.Sensor.LocalLUID != null)
                .Select(record => record.Sensor.LocalLUID).Distinct();
        }

        /// <summary>
        /// Parse raw data base on PNR format from ISH. 
        /// </summary>
        /// <param name="rawData"> The binary raw data in PNR format (from converted to file or ISH Live).</param>
        /// <param name="sensorInfos"> The existing sensor definition using for reference ISH sensor information.</param>
        /// <param name="errorMessage"> Return error message in parsing when finish decoding.</param>
        /// <returns> The extracted sensor records.</returns>
        private static List<SensorRecord> ParsePNRData(byte[] rawData, IEnumerable<PhysicalSensor> sensorInfos, out string errorMessage)
        {
            var message = new StringBuilder();
            var datas = new List<byte[]>();

            for (var i = 0; i < rawData.Length; i = i + rawData[i])
            {
                var data = (rawData[i] == 0 || (rawData[i] + i) > rawData.Length) ? null : rawData.SubArray((uint)i, rawData[i]);
                if (data == null)
                {
                    message.AppendLine(string.Format("The data starts at index {0} recorded partially or corrupted. Specified length {1} shorter than remaining data length.", i, rawData[i]));
                    break;
                }

                datas.Add(rawData.SubArray((uint)i, rawData[i]));
            }

            var bag = new ConcurrentBag<SensorRecord>();

            Parallel.ForEach(datas, data => ParseSingleRecord(data, message, sensorInfos, bag));

            var sortedSensorRecord = bag.AsParallel().OrderBy((record) => record.MilliSeconds);
            errorMessage = message.ToString();
            return new List<SensorRecord>(sortedSensorRecord);
        }

        /// <summary>
        /// Parsing a single data base-on PNR format, and see the error if exist PNR errors
        /// </summary>
        /// <param name="data">Binary raw data in PNR format (from converted to file or ISH Live)</param>
        /// <param name="message">One single message to count the PNR parsing errors</param>
        /// <param name="sensorInfos">A list of existing sensor definitions using for reference ISH sensor information.</param>
        /// <param name="bag">Concurrent bag that stores parsed sensor records.</param> 
        private static void ParseSingleRecord(byte[] data, StringBuilder message, IEnumerable<PhysicalSensor> sensorInfos, ConcurrentBag<SensorRecord> bag)
        {
            try
            {
                LUID luid;
                if (9 < data.Length)
                {
                    luid = new LUID(data.SubArray(PNRMessage.LUID_POSITION, LUID.LuidLenght));
                }
                else
                {
                    lock (message)
                    {
                        message.AppendLine("Last part of data from file is corrupted.");
                    }

                    return;
                }

                // Only LUIDs flagged Physical are parsed against the physical definitions. All
                // other records are skipped without a message.
                if (!luid.flag.HasFlag(LUIDFlags.Physical))
                {
                    return;
                }

                var sensorInfo = sensorInfos.FirstOrDefault(info => info.ID == luid.SensorTypeID);

                if (sensorInfo == null)
                {
                    return;
                }

                var sensorRecord = new SensorRecord
                {
                    Sensor = new GeneralSensor(sensorInfo.Type, luid, uint.MaxValue),
                    MilliSeconds = GetMilliseconds(data.SubArray(PNRMessage.TIME_STAMP_POSITION, PNRMessage.TIME_STAMP_LENGHT))
                };

                // A physical sensor payload is AxisCount consecutive 4-byte values, read starting
                // at byte 17.
                GetSensorData(sensorInfo, data.SubArray(17, data[0] - 17u), sensorRecord);

                // AddUnits replaces Metadata entirely, so it must run after the record's sensor
                // type is set.
                AddUnits(sensorRecord);

                bag.Add(sensorRecord);
            }
            catch (Exception ex)
            {
                lock (message)
                {
                    message.AppendLine(string.Format("Error when parsing record {0}. Error message {1}.", BitConverter.ToString(data), ex.Message));
                }
            }
        }

        /// <summary>
        /// Get millisecond for sensor record.
        /// </summary>
        /// <param name="dataBytes"> The datainfomation size of 8bytes.</param>
        /// <returns> millisecond in double format.</returns>
        private static double GetMilliseconds(byte[] dataBytes)
        {
            ulong time = BitConverter.ToUInt64(dataBytes, 0);
            // The timestamp field counts thousandths of a millisecond. For example, 1500 becomes
            // 1.5 ms. SensorRecordToPNR multiplies by 1000 to reverse this.
            return Convert.ToDouble(time) / 1000;
        }

        /// <summary> 
        /// Add units to the sensor record for accelerometer, gyroscope and magnetometer sensors.
        /// </summary>
        /// <param name="sensorRecord"> The sensor record</param>
        private static void AddUnits(SensorRecord sensorRecord)
        {
            var sensor = SensorFactory.Factory(sensorRecord.Sensor.SensorType);
            sensorRecord.Metadata = new Metadata[1];
            sensorRecord.Metadata[0] = new Metadata(sensorRecord.Sensor.SensorType.ToString(), sensor.Registers.ToArray());
            UnitConvertions.AddDefaultUnitForWindows(sensorRecord);
        }

        /// <summary>
        /// Get sensor data from PNR data frame format.
        /// </summary>
        /// <param name="physicalSensor">Defined sensor informathiom from XML.</param>
        /// <param name="rawSensorData">The raw binary single record PNR data.</param>
        /// <param name="sensorRecord">A sensor record represent the data frame parsing result.</param>
        private static void GetSensorData(PhysicalSensor physicalSensor, byte[] rawSensorData, SensorRecord sensorRecord)
        {
            try
            {
                sensorRecord.Data = new double[physicalSensor.AxisCount];

                for (var i = 0; i < physicalSensor.AxisCount; i++)
                {
                    // If the payload is shorter than 4 * AxisCount bytes, Take returns fewer than
                    // 4 bytes and BitConverter throws. That exception then fails the whole record.
                    sensorRecord.Data[i] = TransformValuesFromBinary(physicalSensor, rawSensorData.Skip(4 * i).Take(4).ToArray());
                }
            }
            catch (Exception e)
            {
                throw new Exception("While reading sensor data get Exception. Exception message: " + e.Message);
            }
        }

        /// <summary>
        /// Transform the binary value in PNR to correct sensor value.
        /// </summary>
        /// <param name="physicalSensor">Defined sensor informathiom from XML.</param>
        /// <param name="rawSensorDataAxis"> The raw bytes of one axis.</param>
        /// <returns>The real value in float format.</returns>
        private static float TransformValuesFromBinary(PhysicalSensor physicalSensor, byte[] rawSensorDataAxis)
        {
            if (physicalSensor.Signedness == AxesSignedness.Signed)
            {
                int signValue = BitConverter.ToInt32(rawSensorDataAxis, 0);
                return signValue * (float)Math.Pow(10, physicalSensor.Exponent);
            }
            else
            {
                uint unsignValue = BitConverter.ToUInt32(rawSensorDataAxis, 0);
                return unsignValue * (float)Math.Pow(10, physicalSensor.Exponent);
            }
        }

        /// <summary>
        /// Convert CSV records in a list to binary ISH PNR format, one record at a time.
        /// </summary>
        /// <param name="sensorRecords">a generic List<SensorRecord>.</param>
        /// <param name="sensorTypes"> A liust of current sensor types.</param>
        /// <returns>List of <ref> byte[] </ref> to be used for lazy processing.</returns>
        public static IEnumerable<byte[]> LazyConvertToPnrFormat(IEnumerable<SensorRecord> sensorRecords, List<SensorType> sensorTypes)
        {
            Dictionary<SensorType, AbstractSensor> registersDict;
            Dictionary<SensorType, PhysicalSensor> sensorInfoDict;

            // Sensor definitions and registers are looked up once, before the loop, instead of for
            // every record. An unsupported type throws on the first MoveNext, because iterators
            // run lazily.
            GetSensorsInformation(sensorTypes, out registersDict, out sensorInfoDict); // store these for optimization
           
            foreach (var sensorRecord in sensorRecords)
            {
                // This converts the caller's record in place to the default units. Enumerating
                // twice converts the same record again.
                UnitConvertions.ConvertSensordRecordUnitToWindowsDefault(sensorRecord);
                yield return SensorRecordToPNR(sensorRecord, registersDict, sensorInfoDict);
            }
        }

        /// <summary>
        /// Convert CSV records in a list to binary ISH PNR format.
        /// </summary>
        /// <param name="sensorRecords">a generic List<SensorRecord>.</param>
        /// <returns> PNR data in format of <ref>byte[] </ref></returns>
        public static IEnumerable<byte> ConvertToPnrFormat(List<SensorRecord> sensorRecords)
        {
            Dictionary<SensorType, AbstractSensor> registersDict;
            Dictionary<SensorType, PhysicalSensor> sensorInfoDict;
            var records = new List<byte>();
            // Distinct is needed here because GetSensorsInformation adds to a dictionary, and a
            // repeated sensor type would throw.
            var sensorList = sensorRecords.Select(e => e.Sensor.SensorType).Distinct();
            GetSensorsInformation(sensorList, out registersDict, out sensorInfoDict);

            // the only thing that matters is time
            sensorRecords = sensorRecords.OrderBy(d => d.MilliSeconds).ToList();

            var dictLock = new object();
            Dictionary<int, byte[]> results = new Dictionary<int, byte[]>();
            // Frames are built in parallel and stored under their index. Sorting by key afterwards
            // keeps the output in timestamp order.
            Parallel.For(0, sensorRecords.Count, (index) =>
            {
                UnitConvertions.ConvertSensordRecordUnitToWindowsDefault(sensorRecords[index]);
                var bytes = SensorRecordToPNR(sensorRecords[index], registersDict, sensorInfoDict);
                lock (dictLock)
                {
                    results.Add(index, bytes);
                }
            });

            var sortedResult = results.ToList();
            // Subtracting the keys is safe because the indices are non-negative list positions, so
            // the result cannot overflow.
            sortedResult.Sort((a, b) => a.Key - b.Key);

            foreach (var result in sortedResult)
            {
                records.AddRange(result.Value);
            }

            return records.ToArray();
        }

        /// <summary>
        /// Convert CSV records in a list to PNR formation.
        /// </summary>
        /// <param name="sensorRecords">a generic List<SensorRecord>.</param>
        /// <param name="luid">For sensor expected to convert to.</param>
        /// <returns> List of PNRMessage Objects.</returns>
        public static IEnumerable<PNRMessage> ConvertToPNRFrames(List<SensorRecord> sensorRecords, LUID luid)
        {
            var sensorInfo = XMLParser.PhysicalSensors.Sensors.FirstOrDefault(e => e.ID.Equals(luid.SensorTypeID));
            if (sensorInfo == null)
            {
                throw new NotSupportedException(string.Format("The sensor from typeID {0} not supported for PNR parsing.", luid.SensorTypeID));
            }

            var dictLock = new object();
            Dictionary<int, PNRMessage> results = new Dictionary<int, PNRMessage>();
            // Unlike the byte conversion above, this does not sort by time. The output follows the
            // order of the input list.
            Parallel.For(0, sensorRecords.Count, (index) =>
            {
                UnitConvertions.ConvertSensordRecordUnitToWindowsDefault(sensorRecords[index]);
                lock (dictLock)
                {
                    results.Add(index, new PNRMessage(sensorRecords[index], luid, sensorInfo));
                }
            });

            var sortedResult = results.OrderBy(r => r.Key).ToList();
            return sortedResult.Select(r => r.Value).ToArray();
        }

        /// <summary>
        /// Convert binary raw data to list of <ref>PNRMessage Objects</ref> regardless of its sensortype and luid.
        /// </summary>
        /// <param name="rawData"> The binary raw data in PNR format (from converted to file or ISH Live).</param>
        /// <returns>a generic List<PNRMessage>.</returns>
        public static IEnumerable<PNRMessage> ConvertToPNRFrames(byte[] rawData)
        {
            var message = new StringBuilder();
            var datas = new List<byte[]>();

            for (var i = 0; i < rawData.Length; i = i + rawData[i])
            {
                // This walk also stops when a declared length runs past the end of the data. For
                // example, a length of 20 at index 90 in 100 bytes stops here instead of throwing.
                var data = (rawData[i] == 0 || (rawData[i] + i) > rawData.Length) ? null : rawData.SubArray((uint)i, rawData[i]);
                if (data == null)
                {
                    message.AppendLine(string.Format("The data starts at index {0} recorded partially or corrupted. Specified length {1} shorter than remaining data length.", i, rawData[i]));
                    break;
                }

                datas.Add(rawData.SubArray((uint)i, rawData[i]));
            }

            var _bag = new List<PNRMessage>();
            var _lock = new object();

            Parallel.ForEach(datas, data =>
            {
                PNRMessage single_frame = null;
                try
                {
                    single_frame = new PNRMessage(data);
                }
                catch (Exception ex)
                {
                    message.AppendLine(string.Format("Failed to parse. Error:{0} Invalid PNR data:{1}", ex.Message, BitConverter.ToString(data)));
                    return;
                }

                lock (_lock)
                {
                    _bag.Add(single_frame);
                }
            });

            // Frames are added from parallel workers as each one finishes, so the returned order
            // is not the order they had in rawData.
            return _bag;
        }

        /// <summary>
        /// Convert CSV data records to ISH PNR data based on multiple CSV record.
        /// </summary>
        /// <param name="sensorRecord"> One data records from CSV. </param>
        /// <param name="registersDict">Dictionary result to store sensor's corresponding registers.</param>
        /// <param name="sensorInfoDict">Dictionary result to store sensor's corresponding sensor information from existing sensor definition.</param>
        /// <returns>PNR data in format of <ref>byte[]</ref></returns>
        private static byte[] SensorRecordToPNR(SensorRecord sensorRecord, Dictionary<SensorType, AbstractSensor> registersDict, Dictionary<SensorType, PhysicalSensor> sensorInfoDict)
        {
            var record = new List<byte>();
            var luid = sensorRecord.Sensor.LocalLUID;
            // The frame is built without its length byte first. The length is prepended at the
            // end, once the total size is known.
            record.AddRange(luid.ToByteArray());

            // This is the inverse of GetMilliseconds: 1.5 ms is written as 1500. A negative value
            // makes Convert.ToUInt64 throw.
            var milliSeconds = Convert.ToUInt64(sensorRecord.MilliSeconds * 1000);
            record.AddRange(BitConverter.GetBytes(milliSeconds));

            // Values are written in register order, not CSV column order, so the binary layout
            // follows the sensor's register list.
            foreach (var sensorRegister in registersDict[sensorRecord.Sensor.SensorType].Registers)
            {
                bool isNotFound = true;
                var csvMetaData = sensorRecord.Metadata.FirstOrDefault();
                if (csvMetaData == null)
                {
                    throw new Exception("Sensor Record need to have metadata!");
                }

                for (var i = 0; i < csvMetaData.DataFields.Length; i++)
                {
                    var header = csvMetaData.DataFields[i];
                    if (string.IsNullOrEmpty(header))
                    {
                        continue;
                    }

                    header = header.Trim();
                    // Every matching column is written. If a header repeats a register name, that
                    // value is written twice and the frame grows.
                    if (header.Equals(sensorRegister))
                    {
                        record.AddRange(TransformValuesToBinary(sensorRecord.Data[i], sensorInfoDict[sensorRecord.Sensor.SensorType]));
                        isNotFound = false;
                    }
                }

                if (isNotFound)
                {
                    throw new Exception("Sensor Record missing one of fundemental value");
                }
            }

            // The leading byte counts itself, so a 28-byte body becomes a frame whose first byte
            // is 29. Convert.ToByte throws if the total exceeds 255.
            record.Insert(0, Convert.ToByte(record.Count + 1));
            return record.ToArray();
        }

        /// <summary>
        /// Get dictionaries of soonsor and correcsponding registers and sensorinformation.
        /// </summary>
        /// <param name="sensorsTypes">a sensor from csv record </param>
        /// <param name="registersDict">output Dictionary for registers </param>
        /// <param name="sensorInfoDict">utput Dictionary for sensorinfo </param>
        private static void GetSensorsInformation(IEnumerable<SensorType> sensorsTypes, out Dictionary<SensorType, AbstractSensor> registersDict, out Dictionary<SensorType, PhysicalSensor> sensorInfoDict)
        {
            sensorInfoDict = new Dictionary<SensorType, PhysicalSensor>();
            registersDict = new Dictionary<SensorType, AbstractSensor>();

            foreach (var sensorType in sensorsTypes)
            {
                var sensorInfo = XMLParser.PhysicalSensors.Sensors.FirstOrDefault(e => e.Type.Equals(sensorType));

                if (sensorInfo == null)
                {
                    throw new NotSupportedException(string.Format("The sensor from type {0} not supported for PNR parsing.", sensorType));
                }

                sensorInfoDict.Add(sensorType, sensorInfo);
                registersDict.Add(sensorType, SensorFactory.Factory(sensorType));
            }
        }

        /// <summary> Convert sensor value for PNR data reversely. </summary>
        /// <param name="value"> Sensor value for Windows. </param>
        /// <param name="sensorInfo"> The sensor information. </param>
        /// <returns> The value as Binary type.</returns>
        internal static IEnumerable<byte> TransformValuesToBinary(double value, PhysicalSensor sensorInfo)
        {
            if (sensorInfo.Signedness == AxesSignedness.Signed)
            {
                // This reverses the parsing scale. For example, 1.234 with Exponent -3 becomes
                // 1234. Convert.ToInt32 rounds half to even and throws when the value falls
                // outside the int range.
                int signValue = Convert.ToInt32(value / ((float)Math.Pow(10, sensorInfo.Exponent)));
                return BitConverter.GetBytes(signValue);
            }
            else
            {
                // A negative value, or one too large for uint, makes Convert.ToUInt32 throw an
                // OverflowException.
                uint unsignValue = Convert.ToUInt32(value / ((float)Math.Pow(10, sensorInfo.Exponent)));
                return BitConverter.GetBytes(unsignValue);
            }
        }

        /// <summary>
        /// For parsing a single record from a PNR frame and get the time_stamp of that data in milliseconds.
        /// </summary>
        /// <param name="data">raw data for a single record</param>
        /// <returns> The Time when sample is taken by capture. </returns>
        public static ulong GetTimeForSingleRecord(byte[] data)
        {
            // Casting to ulong drops the fraction. For example, a raw timestamp of 1500 gives 1.5
            // ms, which is returned as 1.
            return (ulong)GetMilliseconds(data.SubArray(PNRMessage.TIME_STAMP_POSITION, PNRMessage.TIME_STAMP_LENGHT));
        }
    }
}
