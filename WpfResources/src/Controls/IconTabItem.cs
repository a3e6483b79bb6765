/*
 * A TabItem that carries a one-character Icon, which defaults to a space. It looks up its default
 * style by its own type, so a theme style keyed to IconTabItem decides how the icon is drawn.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfResources.Controls
{
    public class IconTabItem : TabItem
    {
        static IconTabItem()
        {
            IconProperty = DependencyProperty.Register("Icon", typeof(char), typeof(IconTabItem), new PropertyMetadata(' '));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconTabItem), new FrameworkPropertyMetadata(typeof(IconTabItem)));
        }

        public static readonly DependencyProperty IconProperty;

        public char Icon
        {
            get { return (char) GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
    }
}
