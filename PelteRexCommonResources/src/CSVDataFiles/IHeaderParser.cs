/*
 * Internal contract that turns one raw header entry string into a SensorFileHeader.
 */
namespace PelteRex.CommonResources.CSVDataFiles
{
    internal interface IHeaderParser
    {
        SensorFileHeader ParseHeader(string rawHeaderEntry);
    }
}
