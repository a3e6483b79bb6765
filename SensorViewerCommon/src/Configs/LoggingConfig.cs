/*
 * Configuration node holding a single switch that turns logging on or off.
 */
namespace SensorViewer.Common.Configs
{
    public class LoggingConfig : Config
    {
        public bool IsLoggingEnabled { get; set; }
    }
}
