namespace ConnectionUtils.DataStructures
{
    using System;

    /// <summary>
    /// The event data of <see cref="ConnectionUtils.Interfaces.IConnectionManager.DataReceived"/>
    /// </summary>
    public class ConnectionManagerDataReceivedEventArgs : EventArgs
    {
    }
}
