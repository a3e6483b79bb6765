/*
 * Refresh scope; SensorViewModel.Refresh defaults to DataAndReadWriteProperties when given no
 * value.
 */
#region Usings

#endregion
namespace SensorViewer.Common.Enums
{
    public enum SensorRefreshType
    {
        DataAndReadWriteProperties,
        OnlyData
    }
}
