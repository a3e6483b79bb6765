/*
 * Carries one CSV row's fields keyed by column header.
 */
using System;
using System.Collections.Generic;

namespace PelteRex.CommonResources.CSVDataFiles
{
    public class CsvDataEventArgs : EventArgs
    {
        public Dictionary<string, string> Data { get; set; }
    }
}
