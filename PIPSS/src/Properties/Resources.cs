using System.Drawing;
using System.Resources;

namespace PIPSS.Properties
{
    /// <summary>
    /// The images of Resources.resx that the PSS forms draw.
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
