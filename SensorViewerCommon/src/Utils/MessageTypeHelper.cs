/*
 * Maps each message type to the WPF color used to display it, with Info and any unlisted value
 * sharing the gray default.
 */
using System.Windows.Media;

namespace SensorViewer.Common.Utils
{
    using SensorViewer.Common.Enums;

    public static class MessageTypeHelper
    {
        public static readonly Color ErrorColor = Color.FromRgb(200, 0, 0);
        public static readonly Color WarningColor = Color.FromRgb(150, 0, 200);
        public static readonly Color DefaultColor = Color.FromRgb(85, 85, 85);
        public static readonly Color SuccessColor = Color.FromRgb(0, 150, 0);

        public static Color GetMessageColor(MessageType messageType)
        {
            switch (messageType)
            {
                case MessageType.Info:
                    return DefaultColor;
                case MessageType.Warning:
                    return WarningColor;
                case MessageType.Error:
                    return ErrorColor;
                case MessageType.Success:
                    return SuccessColor;
                // A value outside the four cases, such as a cast integer, lands here and is drawn
                // like Info.
                default:
                    return DefaultColor;
            }
        }
    }
}
