/*
 * Console form of the logging settings data model; it only passes the main model to the base
 * constructor.
 */
using SensorViewer.Mediator;

namespace SensorViewer.CLI.DataModels
{
    public class LoggingsSettingsCliDataModel : LoggingSettingsDataModel
    {
        public LoggingsSettingsCliDataModel(MainDataModel mainDataModel) : base(mainDataModel)
        {
        }
    }
}
