/*
 * Contract for a sensor data field exposing a display name and read-only flag.
 */
namespace SensorViewer.Common.Interfaces {
    public interface ISensorDataField {
        string DisplayName { get; }
        bool ReadOnly { get; }
    }
}
