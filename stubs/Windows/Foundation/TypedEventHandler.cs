// Stand-in for Windows.Foundation.TypedEventHandler (WinRT, not served).
namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}
