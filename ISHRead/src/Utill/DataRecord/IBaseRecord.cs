
/*
 * Shared shape of the record collections: each holds readings of type T in SensorsRecord, builds
 * CSV text in output through GetDataStringIncludedFields, and writes it out through
 * ExportDataToCSV.
 */
using System.Collections.Generic;
using System.Text;

namespace ISHRead.Utill.DataRecord
{
    public interface IBaseRecord<T>
    {
        List<T> SensorsRecord { get; set; }
        List<string> FieldsToPrint { get; set; }

        StringBuilder output { get; set; }

        List<string> IncludedFields { get; set; }
        /// <summary>
        /// Exports the data to csv.
        /// </summary>
        /// <param name="Filepath">The filepath.</param>
        void ExportDataToCSV(string Filepath);

        string GetDataStringIncludedFields();

    }
}
