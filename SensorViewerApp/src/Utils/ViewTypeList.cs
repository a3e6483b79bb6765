/*
 * ViewType pairs a view name and one-character icon with the DataTemplate showing it; ViewTypeList
 * holds them.
 */
using System.Collections.Generic;
using System.Windows;

namespace SensorViewer.App.Utils
{
    public class ViewType
    {
        public string ViewName { get; set; }
        public char Icon { get; set; }
        public DataTemplate ViewTemplate { get; set; }
    }
    internal class ViewTypeList : List<ViewType>
    {
    }
}
