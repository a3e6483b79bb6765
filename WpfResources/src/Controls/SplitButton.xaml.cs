/*
 * A button control whose drop-down part opens the context menu of dropDownButton and whose main
 * part runs the command of that menu's first item. Items is the content property, so a ContextMenu
 * written inside the control's markup sets it. Both commands give the menu the control's
 * DataContext before use, so that item bindings resolve against the same data.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace WpfResources.Controls
{
    /// <summary>
    ///     Interaction logic for SplitButton.xaml
    /// </summary>
    [ContentProperty("Items")]
    public partial class SplitButton : UserControl
    {
        public static readonly DependencyProperty ButtonIconProperty = DependencyProperty.Register(
            "ButtonIcon", typeof(string), typeof(SplitButton), new PropertyMetadata(" "));

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items", typeof(ContextMenu), typeof(SplitButton), new PropertyMetadata());

        private ICommand _showMenu;

        private ICommand _defaultCommand;

        public SplitButton()
        {
            InitializeComponent();
        }

        public string ButtonIcon
        {
            get { return (string)GetValue(ButtonIconProperty); }
            set { SetValue(ButtonIconProperty, value); }
        }

        public ContextMenu Items
        {
            get { return (ContextMenu)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Opens the menu and copies DataContext to it. Does nothing when dropDownButton has no
        /// context menu.
        /// </summary>
        public ICommand ShowMenu => _showMenu ?? (_showMenu = new RelayCommand(o =>
        {
            if (dropDownButton.ContextMenu != null)
            {
                dropDownButton.ContextMenu.IsOpen = true;
                dropDownButton.ContextMenu.DataContext = DataContext;
            }
        }));

        public ICommand DefaultCommand => _defaultCommand ?? (_defaultCommand = new RelayCommand(o =>
        {
            if (dropDownButton.ContextMenu != null)
            {
                dropDownButton.ContextMenu.DataContext = DataContext;
                // The first menu entry must be a MenuItem with a command. Otherwise the cast or
                // the Execute call throws, as it does on an empty menu.
                var cmd = (MenuItem)dropDownButton.ContextMenu.Items[0];
                cmd.Command.Execute(cmd.CommandParameter);
            }
        }));
    }
}
