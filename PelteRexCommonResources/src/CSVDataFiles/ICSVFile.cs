namespace PelteRex.CommonResources.CSVDataFiles
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A CSV file addressed by column header.
    /// </summary>
    public interface ICSVFile : IDisposable
    {
        int NumberOfColumns { get; }
        int NumberOfLines { get; }

        IEnumerable<string> Header { get; }

        IEnumerable<ICSVColumn> AllData { get; }

        void Flush();

        /// <summary>
        /// Request certain columns data
        /// </summary>
        /// <param name="headersToRead">Headers (column names) to read</param>
        /// <returns>Dictionary that maps header to columns</returns>
        Dictionary<string, ReadOnlyCollection<string>> ReadColumns(IEnumerable<string> headersToRead);

        /// <summary>
        /// Adds one row, keyed by header.
        /// </summary>
        bool AppendRecord(Dictionary<string, string> data);

        void WriteColumns(Dictionary<string, List<string>> newData);

        /// <summary>
        /// Raised when the file gets new data.
        /// </summary>
        event EventHandler<CsvDataEventArgs> NewCsvFileData;
    }
}
