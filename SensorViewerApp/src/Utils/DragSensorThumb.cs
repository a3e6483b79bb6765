using SensorViewer.Common.Interfaces;
using WpfResources.Controls;

namespace SensorViewer.App.Utils
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class DragSensorThumb : DragThumb<ISensorViewModel>
    {
    }
}
