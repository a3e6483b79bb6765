using System.IO;

namespace PelteRex.CommonResources.CSVDataFiles
{
    public static class CsvFileUtils
    {
        /// <summary>
        /// Retrives headers from a stream of CSV file
        /// </summary>
        /// <param name="streamReader">StreamReader of a CSV file</param>
        /// <returns>String array with CSV file headers</returns>
        public static string[] GetFileHeaders(StreamReader streamReader)
        {
            // Rewinds to the start and drops buffered characters so the header is always read from
            // the first line, whatever the current position.
            streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
            streamReader.DiscardBufferedData();

            // Throws if the stream is empty, because ReadLine then returns null.
            string[] headers = streamReader.ReadLine().ToRecord();
            return headers;
        }
    }
}
