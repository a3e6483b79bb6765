namespace Intel.SSR.Data.Intec
{
    /// <summary>
    /// The USB controller type of an Intec device.
    /// </summary>
    public enum IntecUsbDeviceType
    {
        FX2
    }
}
