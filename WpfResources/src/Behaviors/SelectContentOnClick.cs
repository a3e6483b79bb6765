/*
 * Makes a NumericUpDown select all its text when it is clicked or focused. Once the control has
 * loaded, its inner TextBox is read by reflection from a field named _textBox and hooked for
 * left-button presses and focus. A static flag in DataGridUtils is cleared by
 * StartEditCellOnOneClick whenever a grid cell starts editing. That flag lets only the first
 * NumericUpDown loaded afterwards take focus and select its text.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using TAlex.WPF.Controls;

namespace WpfResources.Behaviors
{
    /// <summary>
    ///     When a user clicks on the contents of the numeric up/down box
    ///     it does a select-all.
    /// </summary>
    public class SelectContentOnClick : Behavior<NumericUpDown>
    {
        /// <summary>
        /// The control's inner editor. It is assigned only in the Loaded handler, from the field
        /// read by reflection.
        /// </summary>
        private TextBox _textBox;

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += AssociatedObjectOnLoaded;
        }

        private void AssociatedObjectOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var numericUpDownType = typeof(NumericUpDown);
            // The field is looked up by name on the declared type, with any visibility. If the
            // control has no such field, nothing is hooked.
            var fild = numericUpDownType.GetField("_textBox", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (fild == null)
            {
                return;
            }

            var textBox = fild.GetValue(AssociatedObject) as TextBox;
            if (textBox != null)
            {
                _textBox = textBox;
            }

            _textBox.PreviewMouseLeftButtonDown+= TextBoxOnPreviewMouseDown;
            _textBox.GotFocus += TextBoxOnGotFocus;

            if (!DataGridUtils.IsFirstNumericUpDownFocused)
            {
                // initializes the first numeric up/down selected
                SelectAll();
            }

            DataGridUtils.IsFirstNumericUpDownFocused = true;
        }

        private void TextBoxOnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            SelectAll();
        }

        private void TextBoxOnPreviewMouseDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            SelectAll();
            // Handling the press keeps the TextBox's own click processing from moving the caret
            // and undoing the selection made here.
            mouseButtonEventArgs.Handled = true;
        }

        private void SelectAll()
        {
            if (_textBox == null)
            {
                return;
            }

            // Focus comes first so the selection shows. If focus actually moves, GotFocus
            // re-enters this method, which just repeats the same two steps.
            _textBox.Focus();
            _textBox.SelectAll();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= AssociatedObjectOnLoaded;

            if (_textBox == null)
            {
                return;
            }

            _textBox.PreviewMouseLeftButtonDown -= TextBoxOnPreviewMouseDown;
            _textBox.GotFocus -= TextBoxOnGotFocus;
        }
    }
}
