namespace APSCommonUtils.Interfaces
{
    /// <summary>
    /// A device the program opens before use and closes when done.
    /// </summary>
    public interface IDeviceComponent
    {
        bool InitializeComponent();
        void CloseComponent();
    }
}
