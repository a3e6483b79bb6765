using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace WpfResources.Behaviors
{
    /// <summary>
    ///     The data grid requires an "enter" key press to accept an in-
    ///     progress cell edit. This behavior extends the data grid to allow
    ///     the use of either "enter" key.
    /// </summary>
    public class AcceptEnterButton : Behavior<DataGrid>
    {
        /// <summary>
        /// The grid does not otherwise commit an in-progress cell edit on Enter; this hooks Enter
        /// in the preview phase so it can act first.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewKeyDown += AssociatedObjectOnPreviewKeyDown;
        }

        private void AssociatedObjectOnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key != Key.Return
                && keyEventArgs.Key != Key.Return)
            {
                return;
            }

            // Outside an edit the key is left alone, so the grid's normal Enter navigation still
            // applies.
            if (!DataGridUtils.IsEditing(AssociatedObject))
            {
                return;
            }

            // Commits the whole row, and marks the key handled so the grid does not also process
            // it.
            AssociatedObject.CommitEdit(DataGridEditingUnit.Row, true);
            keyEventArgs.Handled = true;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewKeyDown -= AssociatedObjectOnPreviewKeyDown;
        }
    }
}
