/*
 * Widens a cancelled cell edit in a DataGrid into a cancelled row edit. When one cell's edit ends
 * with the Cancel action, the pending changes in the other cells of that row are discarded as
 * well.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace WpfResources.Behaviors
{
    public class CancelOnCellEditEnd : Behavior<DataGrid>
    {
        /// <summary>
        /// Set only while CancelEdit runs. If CellEditEnding is raised again from inside that call,
        /// the nested call returns at once instead of cancelling the row again.
        /// </summary>
        private bool _inProgress;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.CellEditEnding += AssociatedObjectOnCellEditEnding;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.CellEditEnding -= AssociatedObjectOnCellEditEnding;
        }

        private void AssociatedObjectOnCellEditEnding(object sender, DataGridCellEditEndingEventArgs dataGridCellEditEndingEventArgs)
        {
            if (dataGridCellEditEndingEventArgs.EditAction != DataGridEditAction.Cancel
                || _inProgress)
            {
                return;
            }

            _inProgress = true;
            AssociatedObject.CancelEdit(DataGridEditingUnit.Row);
            _inProgress = false;
        }
    }
}
