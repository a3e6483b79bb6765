using System.Drawing;
using System.Resources;

namespace GUIPowerProvider.GuiPowerProvider
{
    /// <summary>
    /// The images of Resources.resx that the power provider dialogs draw.
    /// </summary>
    internal class Resources
    {
        private static readonly ResourceManager _resourceManager = new ResourceManager(typeof(Resources));

        internal static Bitmap background
        {
            get { return (Bitmap)_resourceManager.GetObject("background"); }
        }
    }
}
