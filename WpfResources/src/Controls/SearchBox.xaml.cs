/*
 * A search box control with a two-way Filters string and an IsFilterOn switch. Turning the switch
 * off, whether by binding or through ClearCommand, empties Filters in the property-changed
 * callback. Switching it on leaves the text alone.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WpfResources.Controls
{
    /// <summary>
    ///     Interaction logic for SearchBox.xaml
    /// </summary>
    public partial class SearchBox : UserControl
    {
        /// <summary>
        /// Binds two-way by default, so typed filter text flows back to the bound source without
        /// setting Mode in markup.
        /// </summary>
        public static readonly DependencyProperty FiltersProperty = DependencyProperty.Register(
            "Filters", typeof(string), typeof(SearchBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsFilterOnProperty = DependencyProperty.Register(
            "IsFilterOn", typeof(bool), typeof(SearchBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                FilterOnOffChanged));

        private ICommand _clearCommand;

        public SearchBox()
        {
            InitializeComponent();
        }

        public string Filters
        {
            get { return (string)GetValue(FiltersProperty); }
            set { SetValue(FiltersProperty, value); }
        }

        public bool IsFilterOn
        {
            get { return (bool)GetValue(IsFilterOnProperty); }
            set { SetValue(IsFilterOnProperty, value); }
        }

        private static void FilterOnOffChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Only a change to false clears Filters. A null new value, or an owner that is not a
            // SearchBox, is ignored.
            var eventValue = dependencyPropertyChangedEventArgs.NewValue as bool?;
            if (eventValue == null)
            {
                return;
            }
            var sender = dependencyObject as SearchBox;
            if (sender == null)
            {
                return;
            }
            if (!eventValue.Value)
            {
                sender.Filters = string.Empty;
            }
        }

        /// <summary>
        /// Gives keyboard focus to the element that raised the event. A sender that is not a
        /// UIElement is skipped by the null-conditional call.
        /// </summary>
        private void GetFocusOnVisibilityChange(object sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as UIElement)?.Focus();
        }

        /// <summary>
        /// Built on first access and cached. Executing it sets IsFilterOn to false, which clears
        /// Filters through FilterOnOffChanged.
        /// </summary>
        public ICommand ClearCommand
            => _clearCommand ?? (_clearCommand = new RelayCommand(o => { IsFilterOn = false; }));
    }
}
