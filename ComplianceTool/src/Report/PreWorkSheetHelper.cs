/*
 * Fills a test-result column in an Open XML spreadsheet with results read through
 * GeneratePreWorkSheetConfiguration. OpenExcel is the discovery pass. For every sheet it finds
 * which visible columns hold the test-name and result headers, and records them in Sheets.
 * UpdatePreWorkSheet is the writing pass: inside a ProgressWindow worker it loads the results for
 * a SUT into ResultList and copies the workbook to the destination when the paths differ.
 * GenerateExcelTemplate then matches each test-name cell against ResultList keys and writes the
 * result into the same row of the chosen result column.
 */
using AMT_SW_GUI;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

namespace ComplianceTool.Report
{
    class PreWorkSheetHelper
    {
        public string FilePath { get; set; }

        /// <summary>
        /// Replaced by configuration.Results in UpdatePreWorkSheet. It is looked up with names that
        /// were passed through RemoveSpecialCharacters and lowercased, so only keys in that form
        /// can match.
        /// </summary>
        private Dictionary<string, string> ResultList = new Dictionary<string, string>();

        private GeneratePreWorkSheetConfiguration configuration = new GeneratePreWorkSheetConfiguration();

        /// <summary>
        /// Holds one entry per sheet scanned by OpenExcel, in workbook order; ClearData does not
        /// empty it.
        /// </summary>
        public List<xlSheet> Sheets = new List<xlSheet>();

        public PreWorkSheetHelper(string filepath)
        {
            FilePath = filepath;
        }

        /// <summary>
        /// Column letters found for one sheet; both hold "N/A" when GetTestRange did not find both
        /// headers.
        /// </summary>
        public struct xlSheet
        {
            public string TNameColumn { get; set; }
            public string RColumn { get; set; }
            public string SheetName { get; set; }
        }

        public void ClearData()
        {
            ResultList.Clear();
        }

        public void OpenExcel(string filepath)
        {
            ClearData();

            try
            {
                using (SpreadsheetDocument document = SpreadsheetDocument.Open(filepath, true))
                {
                    WorkbookPart wbPart = document.WorkbookPart;
                    var sheetcount = document.WorkbookPart.Workbook.Sheets.Count();
                    Sheet tsheet = new Sheet();
                    Worksheet Worksheet = new Worksheet();

                    foreach (Sheet sheet in document.WorkbookPart.Workbook.Sheets)
                    {
                        // Holds the hidden column letters for this sheet only, so a header in a
                        // hidden column is ignored when the test columns are picked.
                        List<string> hiddenclmn = new List<string>();
                        Worksheet = ((WorksheetPart)wbPart.GetPartById(sheet.Id)).Worksheet;
                        Worksheet.GetFirstChild<SheetData>().Descendants<Row>();
                        foreach (Column column in Worksheet.Descendants<Column>().Where(c => c.Hidden != null && c.Hidden.Value == true))
                        {
                            // A Column element covers the 1-based range Min..Max, so Min 3 and Max
                            // 4 add "C" and "D".
                            for (uint i = column.Min.Value; i <= column.Max.Value; i++)
                            {
                                hiddenclmn.Add(GetColumnName(i));
                            }
                        }
                        GetTestRange(document, Worksheet, hiddenclmn, sheet.Name);
                    }
                    document.Close();
                }
            }

            catch (Exception e)
            {
                // Any failure while opening or scanning stops the remaining sheets; entries
                // already added to Sheets stay.
                MessageManager.ShowErrorMessage(e.Message, "Unable to read the Excel File");
            }
        }


        /// <summary>
        /// Finds the header cells for the result and test-name columns of one sheet and appends an
        /// xlSheet for it.
        /// </summary>
        private void GetTestRange(SpreadsheetDocument doc, Worksheet worksheet, List<string> hiddenCl, string shname)
        {
            String testResultCol = null;
            String testNameCol = null;
            string CullmnNA = "N/A";

            List<Row> rows = worksheet.GetFirstChild<SheetData>().Descendants<Row>().ToList();

            // Every row is scanned, not only a header row, and a later matching cell replaces an
            // earlier one, so the last visible match wins.
            foreach (Row row in rows)
            {
                foreach (Cell cell in row.Descendants<Cell>())
                {
                    CellValue currentCellValue = cell.GetFirstChild<CellValue>();
                    string cellText = null;

                    // Cells with no DataType attribute are not examined, so a header is only found
                    // in a cell whose type is set.
                    if (currentCellValue != null && cell.DataType != null)
                    {
                        if (cell.DataType == CellValues.SharedString)
                        {
                            // For shared strings the cell value is an index into the shared string
                            // table, so "5" reads the sixth item.
                            cellText = doc.WorkbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault().SharedStringTable.ElementAt(int.Parse(currentCellValue.Text)).InnerText;
                        }
                        else
                        {
                            cellText = currentCellValue.Text;
                        }

                        if (cellText != null)
                        {
                            // Matching uses Contains, so any text containing "Result" counts;
                            // "Test Result" is already covered by the first test.
                            if (cellText.Contains("Result") || cellText.Contains("Test Result"))
                            {
                                if (!hiddenCl.Contains(GetColumnName(cell.CellReference)))
                                {
                                    testResultCol = GetColumnName(cell.CellReference);
                                    // continue stops this same cell from also being taken as the
                                    // test-name column.
                                    continue;
                                }
                            }
                        }
                        if (cellText != null)
                        {
                            if (cellText.Contains("ME_PM") || cellText.Contains("Test Name"))
                            {
                                if (!hiddenCl.Contains(GetColumnName(cell.CellReference)))
                                {
                                    testNameCol = GetColumnName(cell.CellReference);
                                }
                            }
                        }
                    }
                }
            }
            // Both columns must be found; a sheet missing either is still added with N/A for both,
            // so Sheets holds one entry per scanned sheet.
            if (testResultCol == null || testNameCol == null)
            {
                Sheets.Add(new xlSheet() { SheetName = shname, RColumn = CullmnNA, TNameColumn = CullmnNA }) ;
                return;
            }
            Sheets.Add(new xlSheet() { SheetName = shname, RColumn = testResultCol, TNameColumn = testNameCol });
        }

        /// <summary>
        /// Returns the first run of letters in a reference, so "AB12" gives "AB"; a reference with
        /// no letters throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetColumnName(string cellReference)
        {
            Regex regex = new Regex("[A-Za-z]+");
            if (regex.IsMatch(cellReference))
            {
                return regex.Match(cellReference).Value;
            }
            throw new ArgumentOutOfRangeException(cellReference);
        }

        /// <summary>
        /// Converts a 1-based column number to letters in bijective base 26. For 28, modulo (27 %
        /// 26) = 1 gives "B" and dividend becomes 1; then modulo 0 gives "A", so the result is
        /// "AB". Zero returns an empty string.
        /// </summary>
        private string GetColumnName(uint columnNumber)
        {
            uint dividend = columnNumber;
            string columnName = String.Empty;

            while (dividend > 0)
            {
                uint modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                dividend = (dividend - modulo) / 26;
            }
            return columnName;
        }

        /// <summary>
        /// Runs the whole export inside a ProgressWindow worker. The lambda captures success, which
        /// becomes true only when GenerateExcelTemplate reports success.
        /// </summary>
        public bool UpdatePreWorkSheet(string sutName, string destFileName, int sheetNum,string testColumn,string resultColumn)
        {
            bool success = false;

            try
            {
                using (ProgressWindow progress = new ProgressWindow(new Action<BackgroundWorker, DoWorkEventArgs, object[]>(
                (worker, e, args) =>
                {

                    // When ReadLogsList returns false for the SUT, the workbook is neither copied
                    // nor changed, and false is returned.
                    if (configuration.ReadLogsList(sutName))
                    {
                        ResultList = configuration.Results;
                        // The source file is copied over any existing destination, and FilePath
                        // then points at the copy, so later exports read and write the copy.
                        if (FilePath != destFileName)
                        {
                            System.IO.File.Copy(FilePath, destFileName, true);
                            FilePath = destFileName;
                        }

                        success = GenerateExcelTemplate(FilePath, sheetNum, testColumn, resultColumn);
                    }
                    else
                    {
                        ProgramMessage.ShowErrorMessage("No Logs for the Given SUT", "Error");
                        return;
                    }
                }), null, "Reading Test Cases From the Logs. Please Wait...", "", false, false))
                {

                    progress.ShowDialog();
                    // An exception from the worker is rethrown here so that the catch below
                    // reports it.
                    if (progress.ExceptionCaught != null)
                    {
                        throw progress.ExceptionCaught;
                    }
                }
            }
            catch (Exception e)
            {
                MessageManager.ShowErrorMessage(e.Message, "Cannot Access Selected File");
            }
            return success;
        }

        /// <summary>
        /// Writes results into sheet sheetNum, a zero-based position among the workbook's Sheet
        /// elements, for each row whose testColumn cell names a test found in ResultList.
        /// </summary>
        private bool GenerateExcelTemplate(string filepath, int sheetNum, string testColumn, string resultColumn)
        {

            string resPass = "Pass";
            string resBlock = "Block";

            bool success = false;
            try
            {
                using (SpreadsheetDocument doc = SpreadsheetDocument.Open(filepath, true))
                {
                    WorkbookPart workbookPart = doc.WorkbookPart;
                    var sheetcount = doc.WorkbookPart.Workbook.Sheets.Count();
                    Sheet sheet1 = (Sheet)doc.WorkbookPart.Workbook.Sheets.ChildElements.GetItem(sheetNum);
                    Worksheet worksheet = ((WorksheetPart)workbookPart.GetPartById(sheet1.Id)).Worksheet;
                    List<Row> rows = worksheet.GetFirstChild<SheetData>().Descendants<Row>().ToList();

                    foreach (Row row in rows)
                    {
                        foreach (Cell cell in row.Descendants<Cell>())
                        {
                            // Only cells in the test-name column that hold a value are checked;
                            // the column letters are compared with exact, case-sensitive equality.
                            if (cell.GetFirstChild<CellValue>() != null && GetColumnName(cell.CellReference) == testColumn)
                            {
                                string cellText = null;
                                cellText = GetCellText(cell, doc);

                                if (cellText != null)
                                {
                                    // Builds two candidate keys: the whole normalized text, and
                                    // the text after the first space and before the first hyphen.
                                    // The whole text is tried first.
                                    string cellTestName = configuration.RemoveSpecialCharacters(cellText).ToLower();
                                    string cellTestName2 = FindKeyByTestName(cellText);
                                    cellTestName2 = configuration.RemoveSpecialCharacters(cellTestName2).ToLower();
                                    if (ResultList.ContainsKey(cellTestName))
                                    {
                                        UpdateTestResult(resultColumn, resPass, resBlock, doc, worksheet, cell, cellTestName);
                                    }
                                    else if (ResultList.ContainsKey(cellTestName2))
                                    {
                                        UpdateTestResult(resultColumn, resPass, resBlock, doc, worksheet, cell, cellTestName2);
                                    }
                                }
                            }
                        }
                    }

                    workbookPart.Workbook.Save();
                    doc.Close();
                    // ResultList is emptied after a successful save.
                    ClearData();
                    MessageManager.ShowMessage("Results have been exported to the excel template successfully", "Export Process Status");
                    success = true;
                }
            }
            catch (Exception e)
            {
                // Any error while opening, matching or saving is reported here, and false is
                // returned.
                MessageManager.ShowErrorMessage(e.Message, "Unable to read the Excel File");

            }

            return success;
        }

        /// <summary>
        /// Writes the result for key into the resultColumn cell of currentCell's row, but only when
        /// that cell already exists in the sheet.
        /// </summary>
        private void UpdateTestResult(string resultColumn,string resPass, string resBlock, SpreadsheetDocument doc, Worksheet worksheet, Cell currentCell,  string key)
        {

            // The row number comes from the digits of the reference, so "C7" gives 7.
            UInt32 rowIndex = UInt32.Parse(Regex.Match(currentCell.CellReference, @"[0-9]+").Value);
            Cell CellToUpdate = GetCell(worksheet, resultColumn, rowIndex);
            if (CellToUpdate != null)
            {
                string cellValue = GetCellText(CellToUpdate, doc);

                // An existing "Block" is kept unless the new result is "Pass"; any other existing
                // value is overwritten with the result text.
                if (cellValue != resBlock)
                {
                    CellToUpdate.CellValue = new CellValue(ResultList[key]);
                    // DataType String keeps the text in the cell itself rather than as a
                    // shared-string index.
                    CellToUpdate.DataType = CellValues.String;
                }
                else if (cellValue == resBlock && ResultList[key] == resPass)
                {
                    CellToUpdate.CellValue = new CellValue(resPass);
                    CellToUpdate.DataType = CellValues.String;
                }
            }

        }


        /// <summary>
        /// Drops the first space-separated token and anything from the first hyphen, so "3.1
        /// Foo-Bar" gives "Foo". Text with no space only loses its hyphen part, so "Foo-Bar" also
        /// gives "Foo".
        /// </summary>
        private static string FindKeyByTestName(string TestName)
        {
            // A split count of 2 keeps everything after the first space together as one piece.
            string[] testTextSplit = TestName.Split(new char[] { ' ' }, 2);
            string newTestName = "";
            if (testTextSplit.Length > 1)
            {
                newTestName = testTextSplit.ElementAt(1);
            }
            else
            {
                newTestName = testTextSplit.FirstOrDefault();

            }

            if (newTestName.Contains("-"))
            {
                int testNameIndex = newTestName.IndexOf('-');
                newTestName = newTestName.Remove(testNameIndex);
            }

            return newTestName;

        }

        /// <summary>
        /// Returns the shared string table text for shared-string cells and the raw value text
        /// otherwise, and null when the cell has no CellValue.
        /// </summary>
        private static string GetCellText(Cell thisCell, SpreadsheetDocument doc)
        {
            CellValue currentCellValue = thisCell.GetFirstChild<CellValue>();
            string cellText = null;

            if (currentCellValue != null)
            {
                if (thisCell.DataType != null && thisCell.DataType == CellValues.SharedString)
                {
                    cellText = doc.WorkbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault().SharedStringTable.ElementAt(int.Parse(currentCellValue.Text)).InnerText;
                }
                else
                {
                    cellText = currentCellValue.Text;
                }

                return cellText;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Matches the reference case-insensitively against columnName plus rowIndex, so "d" and 7
        /// find "D7". Returns null when the row or the cell is absent.
        /// </summary>
        private static Cell GetCell(Worksheet worksheet, string columnName, uint rowIndex)
        {
            Row row = GetRow(worksheet, rowIndex);
            if (row == null) { return null; }
            return row.Elements<Cell>().Where(c => string.Compare
                   (c.CellReference.Value, columnName +
                   rowIndex.ToString(), true) == 0).FirstOrDefault();
        }

        /// <summary>
        /// Returns the first row whose RowIndex equals rowIndex, or null when there is none.
        /// </summary>
        private static Row GetRow(Worksheet worksheet, uint rowIndex)
        {
            return worksheet.GetFirstChild<SheetData>().
              Elements<Row>().Where(r => r.RowIndex == rowIndex).FirstOrDefault();
        }
    }
}
