namespace Intel.Ipc.Interop
{
    /// <summary>
    /// Wrapper around the data provided by IPC run control events.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The underlying structure is defined by IPC_RunControlEventArgs, and is provided
    /// on the <see cref="IpcRunControlEventCallback"/> callback type.
    /// Please see the error and overall header files for more details on these data types.
    /// </para>
    /// </remarks>
    /// <seealso cref="IpcRunControlEventCallback"/>
    /// <seealso cref="IPC_RunControlEventArgs"/>
    public class RunControlEventArgs
    {
        /// <summary>
        /// The size of the structure being passed in, typically used for debugging. 
        /// Not used within OpenIPCLib. 
        /// </summary>
        public uint structureSize;

        /// <summary>
        /// The id of the device attached to this event.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Will be zero if deviceId is not supported by the breaking target. 
        /// Please see <see cref="IPC_GetDeviceId"/> for details on
        /// device id determination.
        /// </para>
        /// </remarks>
        public uint deviceId;

        /// <summary>
        /// The address on which the breakpoint occurred.
        /// </summary>
        public ulong breakAddress;

        /// <summary>
        /// The type of event that occurred. For more information please see <see cref="IPC_RunControlEvent_Types"/>.
        /// </summary>
        public IPC_RunControlEvent_Types eventType;

        /// <summary>
        /// The id to the breakpoint causing the current event.  If this
        /// event is not a result of breakpoint activity, will be zeroed.
        /// </summary>
        public uint breakpointId;

        /// <summary>
        /// The symbolic break name that was matched, if any.
        /// </summary>
        public string pBreakName;

        /// <summary>
        /// The symbolic breakpoint type that was matched, if any.
        /// </summary>
        public string pBreakType;

        /// <summary>
        /// The symbolic break subtype that was matched, if any.
        /// </summary>
        public string pBreakSubtype;

        /// <summary>
        /// Further details on the break event.
        /// </summary>
        public string pDetails;

        /// <summary>
        /// Access to the underlying data structure if required.
        /// </summary>
        /// <seealso cref="IPC_RunControlEventArgs"/>
        public IPC_RunControlEventArgs sourceStruct;
    }
}
