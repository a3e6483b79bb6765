using Windows.Devices.Geolocation;
using Windows.Media.Capture;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Shapes;

namespace ISHRead
{
    /// <summary>
    /// Holds no members; nothing in the shown code refers to it.
    /// </summary>
    class ISHDefinitions
    {
    }
}
