/*
 * Console form of the configuration data model; it adds nothing beyond passing the main model to
 * the base.
 */
using SensorViewer.Mediator;

namespace SensorViewer.CLI.DataModels
{
    public class ConfigCliDataModel : ConfigDataModel
    {
        public ConfigCliDataModel(MainDataModel mainDataModel) : base(mainDataModel)
        {
        }
    }
}
