/*
 * Extends a sensor record with an orientation quaternion and a 3x3 rotation matrix, and keeps two
 * field layouts for it. The constructor copies the source's identity and timing and keeps its
 * numeric Data. It then rebuilds Metadata[0] so the numeric field names come first, followed by
 * the text fields Quaternion and Rotation Matrix holding formatted strings, then the source's
 * other text fields. GetCsvFormatDeviceOrientationRecord turns this into a flat CSV record,
 * replacing those two text fields with thirteen numeric columns. Quaternion and
 * RotationMatrixValue are plain float holders.
 */
using System.Collections.Generic;
using System.Linq;
using PelteRex.CommonResources;

namespace SensorViewer.Common.Utils
{
    public class DeviceOrientationSensorRecord : SensorRecord
    {
        /// <summary>
        /// These names mark the two text fields this class adds; both methods look them up to skip
        /// or remove them.
        /// </summary>
        private const string SENSOR_DATA_TYPE_QUATERNION_FIELD = "Quaternion";
        private const string SENSOR_DATA_TYPE_ROTATION_MATRIX_FIELD = "Rotation Matrix";

        private readonly Quaternion _quaternion;
        private readonly RotationMatrixValue _rotationMatrix;

        /// <summary>
        /// Expects Metadata[0].DataFields to list one name per Data value first, then the text
        /// fields in DataString order.
        /// </summary>
        /// <summary>
        /// Takes the quaternion as x, y, z, w and the rotation matrix row by row.
        /// </summary>
        public DeviceOrientationSensorRecord(SensorRecord sensorRecord, IList<float> quaternion, IList<float> rotationMatrix)
            : this(sensorRecord,
                new Quaternion { fX = quaternion[0], fY = quaternion[1], fZ = quaternion[2], fW = quaternion[3] },
                new RotationMatrixValue
                {
                    fRM11 = rotationMatrix[0], fRM12 = rotationMatrix[1], fRM13 = rotationMatrix[2],
                    fRM21 = rotationMatrix[3], fRM22 = rotationMatrix[4], fRM23 = rotationMatrix[5],
                    fRM31 = rotationMatrix[6], fRM32 = rotationMatrix[7], fRM33 = rotationMatrix[8]
                })
        {
        }

        /// <summary>
        /// Trace: Data of length 3, DataFields A, B, C, Status and DataString ok give the fields A,
        /// B, C, Quaternion, Rotation Matrix, Status and the strings quaternion text, matrix text,
        /// ok.
        /// </summary>
        private DeviceOrientationSensorRecord(SensorRecord sensorRecord, Quaternion quaternion, RotationMatrixValue rotationMatrix)
        {
            _quaternion = quaternion;
            _rotationMatrix = rotationMatrix;
            UpdateFields(sensorRecord, this);

            Metadata = sensorRecord.Metadata;

            var realDataFields = Metadata[0].DataFields;

            var newDataFields = new List<string>(realDataFields.Take(sensorRecord.Data.Length));
            var newDataStrings = new List<string>();

            newDataFields.Add(SENSOR_DATA_TYPE_QUATERNION_FIELD);
            newDataStrings.Add($"[x={_quaternion.fX}, y={_quaternion.fY}, z={_quaternion.fZ}, w={_quaternion.fW}]");

            newDataFields.Add(SENSOR_DATA_TYPE_ROTATION_MATRIX_FIELD);
            newDataStrings.Add($"[M11={_rotationMatrix.fRM11}, M12={_rotationMatrix.fRM12}, M13={_rotationMatrix.fRM13}]" +
                       $"{System.Environment.NewLine}[M21={_rotationMatrix.fRM21}, M22={_rotationMatrix.fRM22}, M23={_rotationMatrix.fRM23}]" +
                       $"{System.Environment.NewLine}[M31={_rotationMatrix.fRM31}, M32={_rotationMatrix.fRM32}, M33={_rotationMatrix.fRM33}]");

            var realDataStringsCount = sensorRecord.DataString == null ? 0 : sensorRecord.DataString.Length;
            // i walks the source's text field names, which start after the numeric ones, and j
            // walks the matching DataString entries. A skipped name also advances j, so an
            // existing Quaternion or Rotation Matrix string is dropped together with its name. The
            // loop ends when either list runs out.
            for (int i = sensorRecord.Data.Length, j = 0; i < realDataFields.Length && j < realDataStringsCount; i++, j++)
            {
                if (realDataFields[i] == SENSOR_DATA_TYPE_QUATERNION_FIELD
                    || realDataFields[i] == SENSOR_DATA_TYPE_ROTATION_MATRIX_FIELD)
                {
                    continue;
                }

                newDataFields.Add(realDataFields[i]);
                newDataStrings.Add(sensorRecord.DataString[j]);
            }

            Data = sensorRecord.Data;
            Metadata[0].DataFields = newDataFields.ToArray();
            // Units are reset to an array of nulls whose length matches the rebuilt field list.
            Metadata[0].DataFieldUnits = new string[newDataFields.Count];
            DataString = newDataStrings.ToArray();
        }

        public SensorRecord GetCsvFormatDeviceOrientationRecord()
        {
            var newSensorRecord = new SensorRecord();
            UpdateFields(this, newSensorRecord);

            #region Data

            // The quaternion and matrix floats are widened to double and appended after the
            // original numeric values, giving Data.Length + 13 entries.
            var newData = new List<double>(Data)
            {
                _quaternion.fX, _quaternion.fY, _quaternion.fZ,  _quaternion.fW,
                _rotationMatrix.fRM11, _rotationMatrix.fRM12, _rotationMatrix.fRM13,
                _rotationMatrix.fRM21, _rotationMatrix.fRM22, _rotationMatrix.fRM23,
                _rotationMatrix.fRM31, _rotationMatrix.fRM32, _rotationMatrix.fRM33
            };
            #endregion Data
            #region DataFields
            var newDataFields = new List<string>
            {
                QuaternionAxisNames.fX.ToString(),
                QuaternionAxisNames.fY.ToString(),
                QuaternionAxisNames.fZ.ToString(),
                QuaternionAxisNames.fW.ToString(),
                RotationMatrix.fRM11.ToString(),
                RotationMatrix.fRM12.ToString(),
                RotationMatrix.fRM13.ToString(),
                RotationMatrix.fRM21.ToString(),
                RotationMatrix.fRM22.ToString(),
                RotationMatrix.fRM23.ToString(),
                RotationMatrix.fRM31.ToString(),
                RotationMatrix.fRM32.ToString(),
                RotationMatrix.fRM33.ToString()
            };
            #endregion DataFields
            #region DataString
            var newDataStrings = DataString == null ? null : new List<string>(DataString);
            #endregion DataString
            #region Metadata
            var metadataDataFields = new List<string>(Metadata[0].DataFields);
            var quaternionIndex = metadataDataFields.IndexOf(SENSOR_DATA_TYPE_QUATERNION_FIELD);
            var dataElementsCount = Data.Length;
            if (quaternionIndex >= 0)
            {
                metadataDataFields.RemoveAt(quaternionIndex);
                // Text field names follow the numeric ones, so a field index minus Data.Length is
                // its DataString index. Continuing the trace, Quaternion at 3 removes string 0;
                // Rotation Matrix then also sits at 3 and removes the new string 0, which leaves
                // only ok.
                var stringIndexToRemove = quaternionIndex - dataElementsCount;
                if (newDataStrings != null && stringIndexToRemove >= 0 && stringIndexToRemove < newDataStrings.Count)
                {
                    newDataStrings.RemoveAt(stringIndexToRemove);
                }
            }
            var rotationMatrixIndex = metadataDataFields.IndexOf(SENSOR_DATA_TYPE_ROTATION_MATRIX_FIELD);
            if (rotationMatrixIndex >= 0)
            {
                metadataDataFields.RemoveAt(rotationMatrixIndex);
                var stringIndexToRemove = rotationMatrixIndex - dataElementsCount;
                if (newDataStrings != null && stringIndexToRemove >= 0 && stringIndexToRemove < newDataStrings.Count)
                {
                    newDataStrings.RemoveAt(stringIndexToRemove);
                }
            }

            // The thirteen component names go right after the numeric field names, so the first
            // Data.Length + 13 names line up with newData; the trace gives A, B, C, the thirteen
            // component names, then Status.
            metadataDataFields.InsertRange(Data.Length, newDataFields);
            #endregion Metadata

            newSensorRecord.Data = newData.ToArray();
            var newMetadata = new Metadata
            {
                DataFields = metadataDataFields.ToArray(),
                DataFieldUnits = new string[metadataDataFields.Count]
            };
            // The result carries a single Metadata entry built here, not the source's array.
            newSensorRecord.Metadata = new[] {newMetadata};
            newSensorRecord.DataString = newDataStrings == null ? null : newDataStrings.ToArray();

            return newSensorRecord;
        }

        /// <summary>
        /// Copies only identity and timing; each caller sets Data, Metadata and DataString
        /// afterwards.
        /// </summary>
        private static void UpdateFields(SensorRecord source, SensorRecord target)
        {
            target.Sensor = source.Sensor;
            target.CsvSensorName = source.CsvSensorName;
            target.MilliSeconds = source.MilliSeconds;
            target.SystemTimeStamp = source.SystemTimeStamp;
            target.TimeStamp = source.TimeStamp;
        }
    }

    /// <summary>
    /// Plain settable holder; the CSV record emits its components in fX, fY, fZ, fW order.
    /// </summary>
    public class Quaternion
    {
        public float fX { get; set; }
        public float fY { get; set; }
        public float fZ { get; set; }
        public float fW { get; set; }
    }

    /// <summary>
    /// fRMrc is row r, column c; the list constructor fills them row by row from nine values, so
    /// index 5 becomes fRM23.
    /// </summary>
    public class RotationMatrixValue
    {
        public float fRM11 { get; set; }
        public float fRM12 { get; set; }
        public float fRM13 { get; set; }
        public float fRM21 { get; set; }
        public float fRM22 { get; set; }
        public float fRM23 { get; set; }
        public float fRM31 { get; set; }
        public float fRM32 { get; set; }
        public float fRM33 { get; set; }
    }
}
