/*
 * Puts a DataGrid into edit mode without the usual extra click. A left press clears the current
 * selection, so the grid's own selection of the clicked cell raises SelectedCellsChanged, and that
 * starts editing. Enter starts editing the selected cell in display column 1 when the grid is not
 * already editing. Each BeginningEdit clears the shared DataGridUtils flag, so
 * SelectContentOnClick selects the text of the first NumericUpDown loaded for the new edit.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace WpfResources.Behaviors
{
    /// <summary>
    ///     Adds a behavior that lets a user of the data grid edit the cell
    ///     contents on a single click.
    /// 
    ///     Pressing enter starts editing the second column in the grid.
    /// </summary>
    public class StartEditCellOnOneClick : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectedCellsChanged += SelectedCellsChanged;
            AssociatedObject.PreviewMouseLeftButtonDown += AssociatedObjectOnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewKeyDown += AssociatedObjectOnPreviewKeyDown;
            AssociatedObject.BeginningEdit += AssociatedObjectOnBeginningEdit;
        }

        private void AssociatedObjectOnBeginningEdit(object sender, DataGridBeginningEditEventArgs dataGridBeginningEditEventArgs)
        {
            DataGridUtils.IsFirstNumericUpDownFocused = false;
        }

        private void AssociatedObjectOnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key != Key.Return
                && keyEventArgs.Key != Key.Return)
            {
                return;
            }

            if (AssociatedObject.SelectedCells.Count == 0)
            {
                return;
            }

            // Enter is only acted on when a selected cell sits at display position 1, the second
            // visible column.
            if (AssociatedObject.SelectedCells.All(cell => cell.Column.DisplayIndex != 1))
            {
                return;
            }

            // While a cell is already being edited, Enter is left to the grid.
            if (DataGridUtils.IsEditing(AssociatedObject))
            {
                return;
            }

            // CurrentCell must be set first, because BeginEdit works on the current cell.
            AssociatedObject.CurrentCell = AssociatedObject.SelectedCells.FirstOrDefault(cell => cell.Column.DisplayIndex == 1);

            AssociatedObject.BeginEdit();
            keyEventArgs.Handled = true;
        }

        private void AssociatedObjectOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Clearing before the grid handles the press means that clicking a cell that is
            // already selected still causes a selection change. The cell list is cleared only when
            // the selection unit is not FullRow. Items are cleared through SelectedItems, or
            // through SelectedItem in Single mode.
            if (AssociatedObject.SelectionUnit != DataGridSelectionUnit.FullRow)
            {
                AssociatedObject.SelectedCells.Clear();
            }

            if (AssociatedObject.SelectionMode != DataGridSelectionMode.Single)
            {
                AssociatedObject.SelectedItems.Clear();
            }
            else
            {
                AssociatedObject.SelectedItem = null;
            }
        }

        private void SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // With no selection or no current row, as right after the clearing above, there is
            // nothing to edit yet.
            if (AssociatedObject.SelectedCells.Count == 0
                || AssociatedObject.CurrentItem == null)
            {
                return;
            }

            AssociatedObject.BeginEdit();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.SelectedCellsChanged -= SelectedCellsChanged;
            AssociatedObject.PreviewMouseLeftButtonDown -= AssociatedObjectOnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewKeyDown -= AssociatedObjectOnPreviewKeyDown;
            AssociatedObject.BeginningEdit -= AssociatedObjectOnBeginningEdit;
        }
    }
}
