/*
 * Gives DraggableItemsControl over ISensorViewModel a non-generic name for use in XAML.
 */
using SensorViewer.Common.Interfaces;
using WpfResources.Controls;

namespace SensorViewer.App.Utils
{
    internal class DraggableSensorViewModelItemsControl : DraggableItemsControl<ISensorViewModel>
    {
    }
}
