/*
 * Builds the settings model from the console config and logging models, each tied to the same main
 * model that is also passed to the base constructor.
 */
using SensorViewer.Mediator;

namespace SensorViewer.CLI.DataModels
{
    public class SettingsCliDataModel : SettingsDataModel
    {
        public SettingsCliDataModel(MainDataModel mainDataModel) :
            base(
                mainDataModel,
                new ConfigCliDataModel(mainDataModel),
                new LoggingsSettingsCliDataModel(mainDataModel)
            )
        {

        }
    }
}
