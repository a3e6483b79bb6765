using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Timers;

namespace PelteRex.CommonResources.CSVDataFiles
{
    /// <summary>
    /// Follows a CSV file that another process keeps appending to and raises NewCsvFileData for
    /// each completed row; the read-style members of ICSVFile are not supported.
    /// </summary>
    public class CsvFileWatcher : ICSVFile, IDisposable
    {
        #region Private fields

        private readonly StreamReader _streamReader;
        private readonly Timer _timer;
        private string[] _headers;

        private bool _isDisposed;

        private readonly string _filePath;
        private readonly object _fileLock = new object();

        private DateTime _lastWriteTime = DateTime.MinValue;

        #endregion

        #region Private constants

        private const int ASCII_SPACE = ' ';
        private const int ASCII_EOF = -1;
        private const int ASCII_EOL = 0x0d;
        private const int ASCII_LF = 0x0a;


        #endregion

        #region Constructor
        public CsvFileWatcher(double watcherInterval, string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException();
            }

            _filePath = filePath;

            var folderPath = Path.GetDirectoryName(filePath);
            if (null == folderPath)
            {
                throw new DirectoryNotFoundException();    
            }

            // FileShare.ReadWrite lets the writer keep the file open while it is being watched.
            var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            _streamReader = new StreamReader(fileStream);

            lock (_fileLock)
            {
               _headers= CsvFileUtils.GetFileHeaders(_streamReader);
            }
            // Skips the rows already in the file without raising events, so only rows added after
            // construction are reported.
            ReadLines(false);    

            _timer = new Timer(watcherInterval);
            _timer.Elapsed +=TimerOnElapsed;
            _timer.Enabled = true;
            _timer.Start();
        }
        #endregion

        #region Private methods
     
        private const double RESOLUTION_IN_MILLISECONDS = 10.0;
        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            if (_isDisposed)
            {
                return;
            }

            // Re-reads the header when it was empty at startup.
            if (_headers.Length == 0)
            {
                lock (_fileLock)
                {
                    _headers = CsvFileUtils.GetFileHeaders(_streamReader);
                }
            }   

            ReadLines(true); //refresh and send the data   
        }


        /// <summary>
        /// Reads one completed line from the file. If the line is not completed yet, the stream position is restored and null is returned
        /// </summary>
        /// <param name="streamReader">StreamReader object from which a line will be read</param>
        private static string ReadLine(StreamReader streamReader)
        {         
            var readLine = new List<char>();           
            var rawChars = new List<char>();

            var tempCurrentChar = 0;
            // Stops at CR or LF; an LF read as the first character, such as the one after a CR,
            // is skipped because it is below space.
            while (tempCurrentChar != ASCII_EOF && tempCurrentChar != ASCII_EOL && (tempCurrentChar != ASCII_LF || readLine.Count == 0))
            {
                tempCurrentChar = streamReader.Read();
                if (tempCurrentChar != ASCII_EOF)
                {
                    rawChars.Add((char)tempCurrentChar);
                }

                // Drops control characters, so tabs inside a field are lost.
                if (tempCurrentChar != ASCII_EOF && tempCurrentChar != ASCII_EOL && tempCurrentChar != ASCII_LF && tempCurrentChar >= ASCII_SPACE)
                {
                    // append only ASCII characters to the readLine.     
                    readLine.Add((char)tempCurrentChar);
                }
            }

            // A line counts as complete only when it ends in CR; reaching EOF means the writer may
            // still be mid-line.
            if (tempCurrentChar != ASCII_EOF)
            {
                return new string(readLine.ToArray());
            }

            // Steps the raw stream back over the partial line and discards the StreamReader buffer.
            streamReader.BaseStream.Position -= streamReader.CurrentEncoding.GetByteCount(rawChars.ToArray());
            streamReader.DiscardBufferedData();
            return null;
        }

        private void ReadLines(bool sendCompletedLinesAsRecords)
        {
            // TryEnter rather than lock: when a previous tick is still reading, this tick is
            // skipped instead of queuing up.
            if(System.Threading.Monitor.TryEnter(_fileLock))  
            {
                try
                {
                    var lastWriteTimeUtc = File.GetLastWriteTimeUtc(_filePath);
                    // Write times closer than 10 ms to the last one are treated as no change unless
                    // unread bytes remain; for example, a gap of 9.5 ms alone reads nothing.
                    var newWritingData = ((lastWriteTimeUtc - _lastWriteTime).TotalMilliseconds >= RESOLUTION_IN_MILLISECONDS);

                    if ((_lastWriteTime >= lastWriteTimeUtc || !newWritingData) && _streamReader.BaseStream.Position >= _streamReader.BaseStream.Length)
                    {
                        return;
                    }

                    while (true)
                    {
                        var line = ReadLine(_streamReader);

                        if (line == null)
                        {
                            return;
                        }

                        // Updated after every completed line, so the next tick reads only when the
                        // file changes again or unread bytes remain.
                        _lastWriteTime = File.GetLastWriteTimeUtc(_filePath);

                        if (sendCompletedLinesAsRecords)
                        {
                            var record = line.ToRecord();

                            var lineData = new CsvDataEventArgs { Data = new Dictionary<string, string>() };

                            for (var i = 0; i < _headers.Length && i < record.Length; i++)
                            {
                                // A shorter row, such as a blank line, gives only the fields it has;
                                // extra fields are ignored, and a repeated header keeps its last field.
                                lineData.Data[_headers[i]] = record[i];
                            }

                            OnNewCsvFileData(lineData);
                        }
                    }                    
                }
                finally
                {
                    System.Threading.Monitor.Exit(_fileLock);        
                }
            }            
        }

        #endregion

        #region Implementation of IDispose interface

        public void Dispose()
        {
            // Holding the lock means a read in progress finishes before the reader is closed.
            lock (_fileLock)
            {
                _isDisposed = true;
                _timer.Stop();
                _timer.Enabled = false;
                _timer.Elapsed -= this.TimerOnElapsed;
                _streamReader.Dispose();

                _timer.Dispose();
            }
        }
        #endregion


        public int NumberOfColumns
        {
            get { return _headers.Length; }
        }

        public int NumberOfLines
        {
            get { throw new NotSupportedException(); }
        }

        public IEnumerable<string> Header
        {
            get { return _headers; }
        }

        /// <summary>
        /// Not applicable to the watcher so throws exception
        /// </summary>
        public IEnumerable<ICSVColumn> AllData
        {
            get { throw new NotSupportedException(); }
        }



        #region Public methods

        public void Flush()
        {

        }

        /// <summary>
        /// Not applicable to the watcher so throws exception
        /// </summary>
        /// <param name="headersToRead"></param>
        public Dictionary<string, ReadOnlyCollection<string>> ReadColumns(IEnumerable<string> headersToRead)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not applicable to the watcher so throws exception
        /// </summary>
        /// <param name="data"></param>
        public bool AppendRecord(Dictionary<string, string> data)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not applicable to the watcher so throws exception
        /// </summary>
        public void WriteColumns(Dictionary<string, List<string>> newData)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region Events
        /// <summary>
        /// Raised on the timer's thread-pool thread, not on the thread that created the watcher.
        /// </summary>
        public event EventHandler<CsvDataEventArgs> NewCsvFileData;
        protected void OnNewCsvFileData(CsvDataEventArgs e)
        {
            // Copied to a local so that a handler removed on another thread between the check and
            // the call cannot cause a null call.
            var handler = NewCsvFileData;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
    }
}
