
/*
 * Builds CSV text from any list of reading objects by reflection and writes it to a file.
 * FieldsToPrint supplies the header names, and IncludedFields supplies the property names read
 * from each record, so headers match columns only when the two lists line up by position. Both
 * lists must be set before export, because the loops read them directly. Nothing is written when
 * the record list is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace ISHRead.Utill.DataRecord
{
    public class SensorRecord<T> : IBaseRecord<T>
    {
        public List<T> SensorsRecord { get; set; }
        public List<string> IncludedFields { get; set; }
        public List<string> FieldsToPrint { get; set; }
        public StringBuilder output { get; set; }

        public SensorRecord()
        {
            SensorsRecord = new List<T>();
        }

        /// <summary>
        /// Exports the data to csv.
        /// </summary>
        /// <param name="Filepath">The filepath.</param>
        public void ExportDataToCSV(string Filepath)
        {
            // A null or empty list leaves any existing file untouched.
            if (SensorsRecord != null && SensorsRecord.Count > 0)
            {
                File.WriteAllText(Filepath, this.GetDataStringIncludedFields());
            }
        }


        /// <summary>
        /// Gets the data string included fields.
        /// </summary>
        /// <returns></returns>
        public string GetDataStringIncludedFields()
        {
            output = new StringBuilder();
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (string field in FieldsToPrint)
            {
                int propIdx = 0;
                output.Append(field);
                if (propIdx < FieldsToPrint.Count - 1)
                {
                    output.Append(",");
                }
            }
            output.AppendLine();

            foreach (T sensorsRecord in SensorsRecord)
            {
                foreach (string IncludedField in IncludedFields)
                {
                    int propIdx = 0;
                    // Each name in IncludedFields must be a public property of the record's
                    // runtime type, because the lookup is done by name on that type.
                    object fieldValue = sensorsRecord.GetType().GetProperty(IncludedField).GetValue(sensorsRecord);
                    var valuestr = "";
                    // A null value leaves its cell empty.
                    if (fieldValue != null)
                    {
                        valuestr = fieldValue.ToString();
                        // Carriage returns and line feeds become spaces, so a multi-line value
                        // stays in one CSV row; for example, "a\r\nb" becomes "a  b".
                        if (valuestr.Contains("\r"))
                        {
                            valuestr = valuestr.Replace("\r", " ");
                        }
                        if (valuestr.Contains("\n"))
                        {
                            valuestr = valuestr.Replace("\n", " ");
                        }
                        output.Append(valuestr);
                    }
                    if (propIdx < properties.Length - 1)
                    {
                        output.Append(",");

                    }
                }
                output.AppendLine();
            }

            return output.ToString();
        }
    }
}
