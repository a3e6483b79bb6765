/*
 * Enum of sensor API back ends; None is 0, and members 1 to 3 carry Description labels for
 * display.
 */
#region Usings

using System.ComponentModel;

#endregion
namespace SensorViewer.Common.Enums
{
    
    public enum ApiType
    {
        None=0,
        [Description("Desktop API")]
        Windows7=1,
        [Description("Windows RT API")]
        Windows8 =2,
        [Description("Windows RT for Win10 API")]
        Windows10 = 3,
        
    }
}
