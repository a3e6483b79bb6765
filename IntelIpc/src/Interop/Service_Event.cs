/*
 * Exposes a native event service as managed delegates for subscribing to and unsubscribing from
 * eight kinds of notification: target, message, run control, break state, reconfiguration, and
 * interface-port error, state change and service reconfiguration. The constructor copies a native
 * function table into an IPCAPI_Service_Event value and turns each pointer into a delegate stored
 * in a public field. A caller hands a managed callback and a ulong userData to a Subscribe field,
 * native code then calls back through that delegate, and the matching Unsubscribe field takes the
 * same callback type to end the subscription. None of these calls returns a status, so a failed
 * subscription cannot be detected here.
 */
namespace Intel.Ipc.Interop
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Unlike the device wrapper, this class is public, so code outside the assembly can call its
    /// subscribe fields directly and must follow the callback lifetime rule described on them.
    /// </summary>
    public class Service_Event
    {
        /// Return Type: void
        ///arguments: BreakStateChangeEventArgs*
        ///userData: IPC_UserContext
        public delegate void BreakStateEvent_Callback(BreakStateChangeEventArgs arguments, ulong userData);

        /// Return Type: void
        ///arguments: InterfacePortEventArgs*
        ///userData: IPC_UserContext
        public delegate void InterfacePortErrorEvent_Callback(InterfacePortEventArgs arguments, ulong userData);

        /// Return Type: void
        ///arguments: MessageEventArgs*
        ///userData: IPC_UserContext
        public delegate void MessageEvent_Callback(MessageEventArgs arguments, ulong userData);

        /// Return Type: void
        ///arguments: RunControlEventArgs*
        ///userData: IPC_UserContext
        public delegate void RunControlEvent_Callback(RunControlEventArgs arguments, ulong userData);

        /// Return Type: void
        ///cb: SubscribeBreakState_Callback
        ///userData: IPC_UserContext
        public delegate void SubscribeBreakStateChangeEventsDelegate(SubscribeBreakState_Callback cb, ulong userData);

        /// Return Type: void
        ///arguments: IPC_BreakStateChangeEventArgs*
        ///userData: IPC_UserContext
        public delegate void SubscribeBreakState_Callback(IPC_BreakStateChangeEventArgs arguments, ulong userData);

        /// Return Type: void
        ///cb: SubscribeInterfacePortError_Callback
        ///userData: IPC_UserContext
        public delegate void SubscribeInterfacePortErrorEventsDelegate(SubscribeInterfacePortError_Callback cb, ulong userData);

        /// Return Type: void
        ///arguments: IPC_InterfacePortEventArgs*
        ///userData: IPC_UserContext
        public delegate void SubscribeInterfacePortError_Callback(IPC_InterfacePortEventArgs arguments, ulong userData);

        /// Return Type: void
        ///cb: SubscribeInterfacePortServiceReconfig_Callback
        ///userData: IPC_UserContext
        public delegate void SubscribeInterfacePortServiceReconfigEventsDelegate(SubscribeInterfacePortServiceReconfig_Callback cb, ulong userData);

        /// Return Type: void
        ///arguments: IPC_InterfacePortServiceReconfigEventArgs*
        ///userData: IPC_UserContext
        public delegate void SubscribeInterfacePortServiceReconfig_Callback(IPC_InterfacePortServiceReconfigEventArgs arguments, ulong userData);

        /// Return Type: void
        ///cb: SubscribeInterfacePortStateChange_Callback
        ///userData: IPC_UserContext
        public delegate void SubscribeInterfacePortStateChangeEventsDelegate(SubscribeInterfacePortStateChange_Callback cb, ulong userData);

        /// Return Type: void
        ///arguments: IPC_InterfacePortStateChangeEventArgs*
        ///userData: IPC_UserContext
        public delegate void SubscribeInterfacePortStateChange_Callback(IPC_InterfacePortStateChangeEventArgs arguments, ulong userData);

        /// Return Type: void
        ///cb: SubscribeMessage_Callback
        ///userData: IPC_UserContext
        public delegate void SubscribeMessageEventsDelegate(SubscribeMessage_Callback cb, ulong userData);

        /// Return Type: void
        ///arguments: IPC_MessageEventArgs*
        ///userData: IPC_UserContext
        public delegate void SubscribeMessage_Callback(IPC_MessageEventArgs arguments, ulong userData);

        /// Return Type: void
        ///cb: SubscribeReconfiguration_Callback
        ///userData: IPC_UserContext
        public delegate void SubscribeReconfigurationEventsDelegate(SubscribeReconfiguration_Callback cb, ulong userData);

        /// Return Type: void
        ///arguments: IPC_ReconfigurationEventArgs*
        ///userData: IPC_UserContext
        public delegate void SubscribeReconfiguration_Callback(IPC_ReconfigurationEventArgs arguments, ulong userData);

        /// Return Type: void
        ///cb: SubscribeRunControl_Callback
        ///userData: IPC_UserContext
        public delegate void SubscribeRunControlEventsDelegate(SubscribeRunControl_Callback cb, ulong userData);

        /// Return Type: void
        ///arguments: IPC_RunControlEventArgs*
        ///userData: IPC_UserContext
        public delegate void SubscribeRunControl_Callback(IPC_RunControlEventArgs arguments, ulong userData);

        /// Return Type: void
        ///cb: SubscribeTarget_Callback
        ///userData: IPC_UserContext
        public delegate void SubscribeTargetEventsDelegate(SubscribeTarget_Callback cb, ulong userData);

        /// Return Type: void
        ///arguments: IPC_TargetEventArgs*
        ///userData: IPC_UserContext
        public delegate void SubscribeTarget_Callback(IPC_TargetEventArgs arguments, ulong userData);

        /// Return Type: void
        ///arguments: TargetEventArgs*
        ///userData: IPC_UserContext
        public delegate void TargetEvent_Callback(TargetEventArgs arguments, ulong userData);

        /// Return Type: void
        ///cb: SubscribeBreakState_Callback
        public delegate void UnsubscribeBreakStateChangeEventsDelegate(SubscribeBreakState_Callback cb);

        /// Return Type: void
        ///cb: SubscribeInterfacePortError_Callback
        public delegate void UnsubscribeInterfacePortErrorEventsDelegate(SubscribeInterfacePortError_Callback cb);

        /// Return Type: void
        ///cb: SubscribeInterfacePortServiceReconfig_Callback
        public delegate void UnsubscribeInterfacePortServiceReconfigEventsDelegate(SubscribeInterfacePortServiceReconfig_Callback cb);

        /// Return Type: void
        ///cb: SubscribeInterfacePortStateChange_Callback
        public delegate void UnsubscribeInterfacePortStateChangeEventsDelegate(SubscribeInterfacePortStateChange_Callback cb);

        /// Return Type: void
        ///cb: SubscribeMessage_Callback
        public delegate void UnsubscribeMessageEventsDelegate(SubscribeMessage_Callback cb);

        /// Return Type: void
        ///cb: SubscribeReconfiguration_Callback
        public delegate void UnsubscribeReconfigurationEventsDelegate(SubscribeReconfiguration_Callback cb);

        /// Return Type: void
        ///cb: SubscribeRunControl_Callback
        public delegate void UnsubscribeRunControlEventsDelegate(SubscribeRunControl_Callback cb);

        /// Return Type: void
        ///cb: SubscribeTarget_Callback
        public delegate void UnsubscribeTargetEventsDelegate(SubscribeTarget_Callback cb);

        /// <summary>
        /// The callback passed here is marshaled to a native function pointer, so the caller must
        /// keep that delegate instance referenced until after UnsubscribeTargetEvents; once the
        /// garbage collector reclaims it, the native side would call into freed code.
        /// </summary>
        public SubscribeTargetEventsDelegate SubscribeTargetEvents;

        /// <summary>
        /// Pass back the same delegate instance that was subscribed; a fresh delegate that wraps
        /// the same method need not marshal to the same native pointer.
        /// </summary>
        public UnsubscribeTargetEventsDelegate UnsubscribeTargetEvents;

        /// <summary>
        /// userData is copied by value as a ulong, and every callback type here also takes a ulong
        /// userData; a managed object reference cannot travel this way, so handler state must be
        /// found from the number or captured by the delegate.
        /// </summary>
        public SubscribeMessageEventsDelegate SubscribeMessageEvents;

        /// <summary>
        /// Needs the exact subscribed delegate instance, as with UnsubscribeTargetEvents.
        /// </summary>
        public UnsubscribeMessageEventsDelegate UnsubscribeMessageEvents;

        /// <summary>
        /// An exception that escapes a callback would unwind into the native caller, which the
        /// runtime does not handle reliably, so handlers should catch their own exceptions.
        /// </summary>
        public SubscribeRunControlEventsDelegate SubscribeRunControlEvents;

        /// <summary>
        /// Takes only the callback, not the userData given when subscribing.
        /// </summary>
        public UnsubscribeRunControlEventsDelegate UnsubscribeRunControlEvents;

        /// <summary>
        /// The callback type takes IPC_BreakStateChangeEventArgs, the native argument type, not the
        /// BreakStateChangeEventArgs used by BreakStateEvent_Callback.
        /// </summary>
        public SubscribeBreakStateChangeEventsDelegate SubscribeBreakStateChangeEvents;

        /// <summary>
        /// Needs the same delegate instance passed to SubscribeBreakStateChangeEvents, which must
        /// stay referenced until this call returns.
        /// </summary>
        public UnsubscribeBreakStateChangeEventsDelegate UnsubscribeBreakStateChangeEvents;

        /// <summary>
        /// Reconfiguration callbacks follow the same lifetime rule: keep the delegate alive while
        /// subscribed.
        /// </summary>
        public SubscribeReconfigurationEventsDelegate SubscribeReconfigurationEvents;

        /// <summary>
        /// Needs the delegate instance that was subscribed.
        /// </summary>
        public UnsubscribeReconfigurationEventsDelegate UnsubscribeReconfigurationEvents;

        /// <summary>
        /// The interface-port error, state-change and service-reconfiguration subscriptions each
        /// take their own callback type, so one handler method needs a separate delegate instance
        /// for each.
        /// </summary>
        public SubscribeInterfacePortErrorEventsDelegate SubscribeInterfacePortErrorEvents;

        /// <summary>
        /// Needs the delegate instance that was subscribed.
        /// </summary>
        public UnsubscribeInterfacePortErrorEventsDelegate UnsubscribeInterfacePortErrorEvents;

        /// <summary>
        /// Keep this delegate referenced while subscribed, like the others.
        /// </summary>
        public SubscribeInterfacePortStateChangeEventsDelegate SubscribeInterfacePortStateChangeEvents;

        /// <summary>
        /// Needs the delegate instance that was subscribed.
        /// </summary>
        public UnsubscribeInterfacePortStateChangeEventsDelegate UnsubscribeInterfacePortStateChangeEvents;

        /// <summary>
        /// The callback receives IPC_InterfacePortServiceReconfigEventArgs plus the ulong userData.
        /// </summary>
        public SubscribeInterfacePortServiceReconfigEventsDelegate SubscribeInterfacePortServiceReconfigEvents;

        /// <summary>
        /// Ends the subscription made through SubscribeInterfacePortServiceReconfigEvents.
        /// </summary>
        public UnsubscribeInterfacePortServiceReconfigEventsDelegate UnsubscribeInterfacePortServiceReconfigEvents;

        /// <summary>
        /// Expects a non-zero pointer to a native table laid out as IPCAPI_Service_Event; a zero
        /// function pointer in any entry makes GetDelegateForFunctionPointer throw
        /// ArgumentNullException.
        /// </summary>
        public Service_Event(IntPtr service)
        {
            // The table is copied once here, so later changes to the native table do not reach the
            // delegates held by this object.
            IPCAPI_Service_Event api = ((IPCAPI_Service_Event)(Marshal.PtrToStructure(service, typeof(IPCAPI_Service_Event))));
            // Each Subscribe and Unsubscribe pair is wrapped one after the other, and every
            // delegate type must match its native signature exactly, since a mismatch shows up
            // only when the function is called.
            this.SubscribeTargetEvents = ((SubscribeTargetEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.SubscribeTargetEventsPointer, typeof(SubscribeTargetEventsDelegate))));
            this.UnsubscribeTargetEvents = ((UnsubscribeTargetEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.UnsubscribeTargetEventsPointer, typeof(UnsubscribeTargetEventsDelegate))));
            this.SubscribeMessageEvents = ((SubscribeMessageEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.SubscribeMessageEventsPointer, typeof(SubscribeMessageEventsDelegate))));
            this.UnsubscribeMessageEvents = ((UnsubscribeMessageEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.UnsubscribeMessageEventsPointer, typeof(UnsubscribeMessageEventsDelegate))));
            this.SubscribeRunControlEvents = ((SubscribeRunControlEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.SubscribeRunControlEventsPointer, typeof(SubscribeRunControlEventsDelegate))));
            this.UnsubscribeRunControlEvents = ((UnsubscribeRunControlEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.UnsubscribeRunControlEventsPointer, typeof(UnsubscribeRunControlEventsDelegate))));
            this.SubscribeBreakStateChangeEvents = ((SubscribeBreakStateChangeEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.SubscribeBreakStateChangeEventsPointer, typeof(SubscribeBreakStateChangeEventsDelegate))));
            this.UnsubscribeBreakStateChangeEvents = ((UnsubscribeBreakStateChangeEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.UnsubscribeBreakStateChangeEventsPointer, typeof(UnsubscribeBreakStateChangeEventsDelegate))));
            this.SubscribeReconfigurationEvents = ((SubscribeReconfigurationEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.SubscribeReconfigurationEventsPointer, typeof(SubscribeReconfigurationEventsDelegate))));
            this.UnsubscribeReconfigurationEvents = ((UnsubscribeReconfigurationEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.UnsubscribeReconfigurationEventsPointer, typeof(UnsubscribeReconfigurationEventsDelegate))));
            this.SubscribeInterfacePortErrorEvents = ((SubscribeInterfacePortErrorEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.SubscribeInterfacePortErrorEventsPointer, typeof(SubscribeInterfacePortErrorEventsDelegate))));
            this.UnsubscribeInterfacePortErrorEvents = ((UnsubscribeInterfacePortErrorEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.UnsubscribeInterfacePortErrorEventsPointer, typeof(UnsubscribeInterfacePortErrorEventsDelegate))));
            this.SubscribeInterfacePortStateChangeEvents = ((SubscribeInterfacePortStateChangeEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.SubscribeInterfacePortStateChangeEventsPointer, typeof(SubscribeInterfacePortStateChangeEventsDelegate))));
            this.UnsubscribeInterfacePortStateChangeEvents = ((UnsubscribeInterfacePortStateChangeEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.UnsubscribeInterfacePortStateChangeEventsPointer, typeof(UnsubscribeInterfacePortStateChangeEventsDelegate))));
            this.SubscribeInterfacePortServiceReconfigEvents = ((SubscribeInterfacePortServiceReconfigEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.SubscribeInterfacePortServiceReconfigEventsPointer, typeof(SubscribeInterfacePortServiceReconfigEventsDelegate))));
            // After the last assignment every field is set, and nothing has yet been subscribed.
            this.UnsubscribeInterfacePortServiceReconfigEvents = ((UnsubscribeInterfacePortServiceReconfigEventsDelegate)(Marshal.GetDelegateForFunctionPointer(api.UnsubscribeInterfacePortServiceReconfigEventsPointer, typeof(UnsubscribeInterfacePortServiceReconfigEventsDelegate))));
        }
    }
}
