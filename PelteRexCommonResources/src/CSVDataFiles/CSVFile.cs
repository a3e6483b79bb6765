/*
 * Wraps one CSV file as a table of named columns, with an in-memory column cache that is loaded
 * lazily from a read stream and rebuilt on demand. The constructor opens separate read and write
 * streams on the same path. If write access is refused it falls back to read-only. It also makes
 * the file end in a line break, loads the header row and leaves the writer at the end.
 * AppendRecord writes a row at that position, first widening the table through WriteColumns when a
 * key is new. WriteColumns rewrites the whole file from the cache. Reads go through AllData, which
 * reloads the cache after InvalidateCache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using PelteRex.CommonResources;

namespace PelteRex.CommonResources.CSVDataFiles
{
    public class CSVFile 
        :
        ICSVFile, IDisposable
    {
        /// <summary>
        /// Bytes used to check the file's last byte and, if needed, append a CR LF line ending.
        /// </summary>
        private const byte LF = 0x0A;
        private const byte CR = 0x0D;

        /// <summary>
        /// One entry per column in header order; row i of the table is the i-th value of every
        /// column. The cell values are current only while _isCacheLoaded is true.
        /// </summary>
        private readonly List<CSVColumn> _dataCache = new List<CSVColumn>();
        private StreamWriter _streamWriter;
        private StreamReader _streamReader;
        private bool _isCacheLoaded;
        /// <summary>
        /// Set when opening for write throws UnauthorizedAccessException; no writer is then created
        /// and Flush does nothing.
        /// </summary>
        private readonly bool _onlyForRead;
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSVFile"/> class.
        /// </summary>
        /// <param name="filePath">Path to file.</param>
        /// <param name="overrideFile">Overrides file.</param>
        /// <param name="doNotCreate">Does not create file.</param>
        /// <exception cref="System.ArgumentNullException">filePath</exception>
        /// <exception cref="System.IO.FileNotFoundException">filePath</exception>
        public CSVFile(string filePath, bool overrideFile = false, bool doNotCreate = false)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            // With doNotCreate a missing file throws here, before the OpenOrCreate below could
            // create it.
            if (doNotCreate && !File.Exists(filePath))
            {
                throw new FileNotFoundException();
            }

            if (overrideFile)
            {
                // overrideFile empties the file, or creates it empty, before any stream opens, so
                // the table starts without headers.
                File.WriteAllText(filePath, string.Empty);
            }
            
            FileStream fileStreamRead, fileStreamWrite; // для записи и чтения файла
            try
            {
                // The writer shares Read and the reader below shares ReadWrite, so both streams
                // can stay open on the same file at once.
                fileStreamWrite = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
            }
            catch (UnauthorizedAccessException)
            {
                // Write access was refused, so this stream is opened for reading only and is used
                // just for the line-ending check.
                _onlyForRead = true;
                fileStreamWrite = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            
            fileStreamRead = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            // корректируем перенос строки в CSV-файле
            if (fileStreamRead.Length > 0)
            {
                // Checks the last byte; if it is not LF and writing is allowed, CR LF is appended
                // so the next record starts on its own line. For example, a file ending in "a,b"
                // becomes "a,b\r\n".
                fileStreamRead.Seek(-1, SeekOrigin.End);
                
                if (fileStreamRead.ReadByte() != LF && !_onlyForRead)
                {
                    fileStreamWrite.Seek(0, SeekOrigin.End); // устанавливаем указатель на конец потока для записи
                    fileStreamWrite.Write(new byte[] { CR, LF }, 0, 2);
                }
            }

            _streamReader = new StreamReader(fileStreamRead);

            if (!_onlyForRead)
            {
                // AutoFlush is off, so written lines stay buffered until Flush; ReadCache and
                // WriteColumns flush first so the reader sees them.
                _streamWriter = new StreamWriter(fileStreamWrite) { AutoFlush = false };
            }

            // Adds one empty column per header name. The cache is still marked not loaded, so the
            // first AllData access reloads everything.
            ReadHeaders();

            if (!_onlyForRead)
            {
                // Puts the writer at the end of the file so AppendRecord adds rows after the
                // existing content.
                _streamWriter.BaseStream.Seek(0, SeekOrigin.End);
            }
        }
        /// <summary>
        /// Gets the number of columns.
        /// </summary>
        /// <value>
        /// The number of columns.
        /// </value>
        public int NumberOfColumns
        {
            get
            {
                return _dataCache.Count;
            }
        }

        public int NumberOfLines
        {
            get
            {
                // Reading AllData loads the cache; the row count is taken from the first column,
                // and is 0 when the file has no columns.
                var lastColumn = AllData.FirstOrDefault();

                return lastColumn == null ? 0 : lastColumn.Data.Count;
            }
        }

        /// <summary>
        /// Gets the names of columns.
        /// </summary>
        public IEnumerable<string> Header
        {
            get
            {
                // Does not call ReadCache, so it returns the column names currently held in the
                // cache.
                return _dataCache.Select(column => column.Header);
            }
        }

        /// <summary>
        /// Gets all data.
        /// </summary>
        /// <returns>All data</returns>
        public IEnumerable<ICSVColumn> AllData
        {
            get
            {
                ReadCache();
                // ReadCache runs first, so a cache invalidated by AppendRecord is reread from the
                // file here.
                return _dataCache.Select(c => c).AsEnumerable();
            }
        }

        /// <summary>
        /// Column of the cache: ChangeableData is the live list that CSVFile edits, while Data
        /// gives callers a read-only view of it.
        /// </summary>
        public class CSVColumn : 
            ICSVColumn
        {
            internal CSVColumn(string header)
            {
                Header = header;
            }

            public string Header
            {
                get; private set;
            }

            internal List<string> ChangeableData
            {
                get
                {
                    return _data;
                }
            }

            public ReadOnlyCollection<string> Data
            {
                get
                {
                    return _data.AsReadOnly();
                }
            }

            private readonly List<string> _data = new List<string>();
        }

        /// <summary>
        /// Reads the data of specified columns.
        /// </summary>
        /// <param name="headersToRead">Headers names to read</param>
        /// <returns>Dictionary: column header, read column values.</returns>
        /// <exception cref="System.ArgumentNullException">headersToRead</exception>
        public Dictionary<string, ReadOnlyCollection<string>> ReadColumns(IEnumerable<string> headersToRead)
        {
            if (headersToRead == null)
            {
                throw new ArgumentNullException("headersToRead");
            }

            // Materialises the input once so the validation and the join below do not enumerate it
            // twice.
            var headersToReadList = headersToRead as IList<string> ?? headersToRead.ToList();

            // Every requested header must exist. The first unknown one is reported; for example,
            // asking for "x" in a file with headers a,b throws an error naming "x".
            var unknownHeader = headersToReadList.FirstOrDefault(header => _dataCache.All(column => column.Header != header));
            if (unknownHeader != null)
            {
                throw new ArgumentException(string.Format("Unknown column header: {0}", unknownHeader), "headersToRead");
            }

            // Joins the requested headers to the loaded columns and keys the result by header; a
            // header requested twice makes ToDictionary throw.
            return headersToReadList.Join(AllData, header => header, column => column.Header, (s, column) => column)
                .ToDictionary(column => column.Header, column => column.Data);
        }
        
        /// <summary>
        /// Appends new tuple of columns to table.
        /// </summary>
        /// <param name="data">Dictionary containing key = column name and value = value for new tuple.</param>
        /// <returns>True if any new column placed. Otherwise false.</returns>
        /// <exception cref="System.ArgumentNullException">data</exception>
        public bool AppendRecord(Dictionary<string, string> data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Keys with no matching column get one through WriteColumns with empty lists, which
            // rewrites the file with the extra headers.
            var newHeaders = data.Keys.Where(newHeader => !Header.Contains(newHeader)).ToList();

            if (newHeaders.Any())
            {
                WriteColumns(newHeaders.ToDictionary(header => header, header => new List<string>()));
            }

            // Builds the row in current header order, trimming values and leaving cells empty for
            // absent keys. For example, headers a,b,c with {c:" 3 ", a:"1"} give the row 1, empty,
            // 3.
            var orderedRecord = Header.Select(header => data.ContainsKey(header) ? data[header].Trim() : string.Empty).ToList();
            
            // The new row is only in the file, so the cache is marked stale; the next read flushes
            // and reloads it.
            InvalidateCache();
            _streamWriter.WriteLine(orderedRecord.ToLine());

            // True only when new columns were added, which means the whole file was rewritten.
            return newHeaders.Any();
        }

        /// <summary>
        /// Writes columns to csv file.
        /// </summary>
        /// <param name="newData">Data to write. Key - column name, value - data to write to column.</param>
        /// <exception cref="System.ArgumentNullException">data</exception>
        public void WriteColumns(Dictionary<string, List<string>> newData)
        {
            if (newData == null)
            {
                throw new ArgumentNullException("newData");
            }

            // An empty dictionary leaves the file and the cache untouched.
            if (!newData.Any())
            {
                return;
            }

            // The rewrite below is produced entirely from the cache, so the cache must be complete
            // before truncating. Flush first pushes buffered appended rows so ReadCache can read
            // them.
            ReadCache();
            Flush();

            // Truncates the file; from here on its contents come only from _dataCache.
            _streamWriter.BaseStream.Seek(0, SeekOrigin.Begin);
            _streamWriter.BaseStream.SetLength(0); // clear file

            // tableSize becomes the longest of the new and cached column lengths. For example,
            // with 5 cached rows and a new column of 3 values, tableSize is 5 and the new column
            // is resized to 5. With a new column of 8 values, every cached column is resized to 8.
            var tableSize = newData.Max(pair => pair.Value.Count);
            var cacheTableSize = _dataCache.Any() ? _dataCache.Max(column => column.ChangeableData.Count) : 0;

            if (cacheTableSize < tableSize)
            {
                foreach (var column in _dataCache)
                {
                    column.ChangeableData.Resize(tableSize);
                }
            }
            else
            {
                tableSize = cacheTableSize;
            }

            foreach (var newPair in newData)
            {
                // An existing header has its values overwritten from row 0 onward; rows beyond the
                // new list keep their old values.
                var oldColumn = _dataCache.FirstOrDefault(column => column.Header == newPair.Key);

                if (oldColumn == null)
                {
                    var newColumn = new CSVColumn(newPair.Key);
                    newColumn.ChangeableData.AddRange(newPair.Value);
                    newColumn.ChangeableData.Resize(tableSize);
                    _dataCache.Add(newColumn);
                }
                else
                {
                    var i = 0;
                    foreach (var data in newPair.Value)
                    {
                        oldColumn.ChangeableData[i++] = data;
                    }
                }
            }

            // Writes the header line, then one line per row built from the i-th value of each
            // column.
            _streamWriter.WriteLine(Header.ToLine());

            for (int i = 0; i < tableSize; i++)
            {
                var curIndex = i;
                var recordData = _dataCache.Select(column => column.ChangeableData[curIndex]);
                
                _streamWriter.WriteLine(recordData.ToLine());
            }
        }

        /// <summary>
        /// Occurs when new CSV data received.
        /// </summary>
        public event EventHandler<CsvDataEventArgs> NewCsvFileData
        {
            // Subscribing or unsubscribing always throws NotSupportedException.
            add
            {
                throw new NotSupportedException();
            }
            remove
            {
                throw new NotSupportedException();
            }
        }

        public void Flush()
        {
            if (!_onlyForRead)
            {
                _streamWriter.Flush();
            }
        }

        /// <summary>
        /// Reads all data from file if cache is not loaded
        /// </summary>
        private void ReadCache()
        {
            if (_isCacheLoaded)
            {
                return;
            }

            // Pushes buffered writes to disk before reading, so appended rows are included in the
            // reload.
            Flush();

            // Rebuilds the columns from the header row before reading data lines, which are
            // assigned to columns by position.
            _dataCache.Clear();
            ReadHeaders();

            string line;
            var recordsCount = 0;

            // recordsCount also counts blank lines, so the number in the error message follows the
            // line's position among the lines after the header.
            while ((line = _streamReader.ReadLine()) != null)
            {
                recordsCount++;
                line = line.Trim();

                if (line == string.Empty)
                {
                    continue;
                }

                var record = line.ToRecord();

                // Every non-blank line must have exactly one value per header. If not, it throws
                // and _isCacheLoaded stays false, so the next read tries again.
                if (record.Length != NumberOfColumns)
                {
                    throw new InvalidDataException(string.Format("Invalid number of columns in line {0}. Expected {1}, has {2}.", recordsCount, NumberOfColumns, record.Length));
                }

                AddRecordToCache(record);
            }

            _isCacheLoaded = true;
        }

        /// <summary>
        /// Reads headers from file
        /// </summary>
        private void ReadHeaders()
        {
            var fileHeaders = CsvFileUtils.GetFileHeaders(_streamReader);
            foreach (var header in fileHeaders)
            {
                _dataCache.Add(new CSVColumn(header.Trim()));
            }
        }

        /// <summary>
        /// Adds the record to cache.
        /// </summary>
        /// <param name="record">Record to add.</param>
        private void AddRecordToCache(IList<string> record)
        {
            var count = 0;

            // Position i of the record goes to the i-th column, trimmed, which matches header
            // order.
            foreach (var column in _dataCache)
            {
                column.ChangeableData.Add(record[count].Trim());
                count++;
            }
        }

        /// <summary>
        /// Invalidates the cache.
        /// </summary>
        public void InvalidateCache()
        {
            _isCacheLoaded = false;
        }

        /// <summary>
        /// Repeated calls return at once; the reader and writer are disposed and their fields set
        /// to null.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            if (_streamReader != null)
            {
                _streamReader.Dispose();
                _streamReader = null;
            }

            if (_streamWriter != null)
            {
                _streamWriter.Dispose();
                _streamWriter = null;
            }
        }
    }
}
