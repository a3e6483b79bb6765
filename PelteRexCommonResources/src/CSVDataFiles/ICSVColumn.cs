/*
 * Describes one named CSV column whose values are exposed as a read-only list.
 */
namespace PelteRex.CommonResources.CSVDataFiles
{
    using System.Collections.ObjectModel;

    public interface ICSVColumn
    {
        string Header { get; }

        ReadOnlyCollection<string> Data { get; }
    }
}
