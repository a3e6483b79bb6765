using System.Drawing;
using System.Resources;

namespace ComplianceTool.Properties
{
    /// <summary>
    /// The main window's images, from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("ComplianceTool.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap Empty2 => (Bitmap)ResourceManager.GetObject("Empty2");

        internal static Bitmap arrow_close => (Bitmap)ResourceManager.GetObject("arrow_close");

        internal static Bitmap arrow_open => (Bitmap)ResourceManager.GetObject("arrow_open");

        internal static Bitmap box_squares_corners => (Bitmap)ResourceManager.GetObject("box_squares_corners");

        internal static Bitmap corner_image1 => (Bitmap)ResourceManager.GetObject("corner_image1");

        internal static Bitmap icon_abort => (Bitmap)ResourceManager.GetObject("icon_abort");

        internal static Bitmap icon_computer => (Bitmap)ResourceManager.GetObject("icon_computer");

        internal static Bitmap icon_edit => (Bitmap)ResourceManager.GetObject("icon_edit");

        internal static Bitmap icon_failed => (Bitmap)ResourceManager.GetObject("icon_failed");

        internal static Bitmap icon_fullyManual => (Bitmap)ResourceManager.GetObject("icon_fullyManual");

        internal static Bitmap icon_manual => (Bitmap)ResourceManager.GetObject("icon_manual");

        internal static Bitmap icon_package => (Bitmap)ResourceManager.GetObject("icon_package");

        internal static Bitmap icon_run => (Bitmap)ResourceManager.GetObject("icon_run");

        internal static Bitmap icon_setup => (Bitmap)ResourceManager.GetObject("icon_setup");

        internal static Bitmap icon_status_stop3 => (Bitmap)ResourceManager.GetObject("icon_status_stop3");

        internal static Bitmap icon_succeed => (Bitmap)ResourceManager.GetObject("icon_succeed");

        internal static Bitmap icon_test => (Bitmap)ResourceManager.GetObject("icon_test");

        internal static Bitmap information => (Bitmap)ResourceManager.GetObject("information");

        internal static Bitmap tab_on_left => (Bitmap)ResourceManager.GetObject("tab_on_left");

        internal static Bitmap tab_on_mid => (Bitmap)ResourceManager.GetObject("tab_on_mid");

        internal static Bitmap tab_on_right => (Bitmap)ResourceManager.GetObject("tab_on_right");

        internal static Bitmap table_blue_line => (Bitmap)ResourceManager.GetObject("table_blue_line");

        internal static Bitmap table_header_center => (Bitmap)ResourceManager.GetObject("table_header_center");

        internal static Bitmap table_header_left => (Bitmap)ResourceManager.GetObject("table_header_left");

        internal static Bitmap table_header_right => (Bitmap)ResourceManager.GetObject("table_header_right");

        internal static Bitmap table_header_seperator => (Bitmap)ResourceManager.GetObject("table_header_seperator");

        internal static Bitmap table_subheader_center => (Bitmap)ResourceManager.GetObject("table_subheader_center");

        internal static Bitmap top_center_resize => (Bitmap)ResourceManager.GetObject("top_center_resize");

        internal static Bitmap top_menubar_ip => (Bitmap)ResourceManager.GetObject("top_menubar_ip");

        internal static Icon tray_icon16x16 => (Icon)ResourceManager.GetObject("tray_icon16x16");

        internal static Bitmap w_Icon => (Bitmap)ResourceManager.GetObject("w_Icon");
    }
}
