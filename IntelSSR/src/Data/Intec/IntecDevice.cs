using System;

namespace Intel.SSR.Data.Intec
{
    /// <summary>
    /// An Intec device that a card is reached through, as a card binding stores it.
    /// </summary>
    [Serializable]
    public class IntecDevice
    {
        public IntecUsbDeviceType DeviceType { get; set; }
    }
}
