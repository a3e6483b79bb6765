/*
 * An enumeration with two orientation choices: horizontal and vertical.
 */
namespace WpfResources.Enums
{
    public enum DropOrientation
    {
        Horizontal,
        Vertical
    }
}
