/*
 * Shared helpers for the behaviors. The static flag coordinates StartEditCellOnOneClick and
 * SelectContentOnClick, and IsEditing reports the grid's edit state by reflection.
 */
using System.Reflection;
using System.Windows.Controls;

namespace WpfResources
{
    internal static class DataGridUtils
    {
        public static bool IsFirstNumericUpDownFocused { get; set; }

        public static bool IsEditing(DataGrid dataGrid)
        {
            var dataGridType = typeof(DataGrid);
            // Reads the grid's IsEditingCurrentCell property by name, with any visibility. A
            // missing property or a non-bool value counts as not editing.
            var propery = dataGridType.GetProperty("IsEditingCurrentCell", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (propery == null)
            {
                return false;
            }

            var returnValue = propery.GetValue(dataGrid) as bool?;
            return returnValue.HasValue && returnValue.Value;
        }
    }
}
