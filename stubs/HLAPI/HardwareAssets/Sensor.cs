// Stand-in for the AMT High Level API (HLAPI): a sensor asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class Sensor
    {
        public string Name { get; set; }
        public uint ID { get; set; }
        public string SensorType { get; set; }
        public string[] PossibleStates { get; set; }
        public string CurrentState { get; set; }
    }
}
