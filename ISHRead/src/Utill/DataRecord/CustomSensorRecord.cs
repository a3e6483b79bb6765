/*
 * Turns a list of custom-sensor readings into CSV text and writes it to a file. The header is
 * generic (Value1, Value2 and so on), counted from the property keys of the first reading. Each
 * row lists one reading's property values in dictionary order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Windows.Devices.Sensors.Custom;

namespace ISHRead.Utill.DataRecord
{
    public class CustomSensorRecord : IBaseRecord<CustomSensorReading>
    {
        public List<string> IncludedFields { get; set; }
        public List<CustomSensorReading> SensorsRecord { get; set; }
        public StringBuilder output { get; set; }
        public List<string> FieldsToPrint { get; set; }

        public CustomSensorRecord()
        {
            SensorsRecord = new List<CustomSensorReading>();
        }

        public string GetDataStringIncludedFields()
        {
            output = new StringBuilder();


            // The column count comes from the first reading only, so SensorsRecord must hold at
            // least one record; ExportDataToCSV checks this before calling.
            List<string> FirstPropertyKeys = new List<string>(SensorsRecord.FirstOrDefault().Properties.Keys);
            int idx = 1;
            foreach (string key in FirstPropertyKeys)
            {
                // No comma follows the last name, so three keys give the header
                // Value1,Value2,Value3.
                if (idx < FirstPropertyKeys.Count)
                {
                    output.Append("Value" + idx.ToString() + ",");
                }
                else
                {
                    output.Append("Value" + idx.ToString());
                }
                idx++;
            }
            output.AppendLine();

            foreach (var record in SensorsRecord)
            {
                int i = 0;
                foreach (var prop in record.Properties)
                {
                    // A null value becomes an empty cell.
                    output.Append(prop.Value?.ToString() ?? "");
                    if (i < record.Properties.Count - 1)
                        output.Append(',');
                    i++;
                }
                output.AppendLine();
            }

            return output.ToString();
        }

        public void ExportDataToCSV(string Filepath)
        {
            if (SensorsRecord != null && SensorsRecord.Count > 0)
            {
                File.WriteAllText(Filepath, GetDataStringIncludedFields());
            }
        }
    }
}
