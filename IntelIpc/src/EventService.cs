/*
 * Turns callbacks from the Service_Event interop service into public .NET events for eight event
 * kinds: target, message, run control, break state, reconfiguration, and three interface port
 * kinds. Each kind has a private callback field, a Subscribe/Unsubscribe pair and a private
 * handler. Subscribing stores the handler delegate once and registers it with the service, along
 * with a caller-chosen userData value. When the service calls a handler, it either converts the
 * native argument struct into a managed args object or passes it through unchanged, then raises
 * the public event with the same userData. Events that arrive while the public event has no
 * handlers are dropped.
 */
using System;
using System.Runtime.InteropServices;
using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    /* Static instance accessor class */
    public class EventService : IDisposable
    {
        /// <summary>
        /// The interop service that every registration goes through. It is set once by the private
        /// constructor and never replaced for the life of this instance.
        /// </summary>
        Service_Event _service;
        /// <summary>
        /// The shared instance returned by GetInstance and cleared by Dispose; volatile, so each
        /// read sees the latest write.
        /// </summary>
        private static volatile EventService serviceInstance = null;

        /// <summary>
        /// Each *_CallbackInstance field holds the delegate handed to the service. The same object
        /// is then registered and unregistered, and it stays reachable for as long as this wrapper
        /// lives.
        /// </summary>
        private Service_Event.SubscribeTarget_Callback Target_CallbackInstance;
        /// <summary>
        /// Attach handlers to the public E* events before events arrive. Each handler checks its
        /// event for null and ignores callbacks when nothing is attached.
        /// </summary>
        public event Service_Event.TargetEvent_Callback ESubscribeTargetEvents;

        private Service_Event.SubscribeMessage_Callback Message_CallbackInstance;
        public event Service_Event.MessageEvent_Callback ESubscribeMessageEvents;


        private Service_Event.SubscribeRunControl_Callback RunControl_CallbackInstance;
        public event Service_Event.RunControlEvent_Callback ESubscribeRunControlEvents;

        private Service_Event.SubscribeBreakState_Callback BreakState_CallbackInstance;
        public event Service_Event.BreakStateEvent_Callback ESubscribeBreakStateEvents;

        private Service_Event.SubscribeReconfiguration_Callback Reconfiguration_CallbackInstance;
        /// <summary>
        /// The reconfiguration, interface port state change and service reconfig events reuse the
        /// service's own callback delegate type. Their handlers therefore forward the native
        /// argument struct without building a managed copy.
        /// </summary>
        public event Service_Event.SubscribeReconfiguration_Callback ESubscribeReconfigurationEvents;

        private Service_Event.SubscribeInterfacePortError_Callback InterfacePortError_CallbackInstance;
        public event Service_Event.InterfacePortErrorEvent_Callback ESubscribeInterfacePortErrorEvents;

        private Service_Event.SubscribeInterfacePortStateChange_Callback InterfacePortStateChange_CallbackInstance;
        public event Service_Event.SubscribeInterfacePortStateChange_Callback ESubscribeInterfacePortStateChangeEvents;

        private Service_Event.SubscribeInterfacePortServiceReconfig_Callback InterfacePortServiceReconfig_CallbackInstance;
        public event Service_Event.SubscribeInterfacePortServiceReconfig_Callback ESubscribeInterfacePortServiceReconfigEvents;

        /// <summary>
        /// Private, so instances come only from GetInstance.
        /// </summary>
        private EventService(Service_Event service)
        {
            _service = service;
        }

        /// <summary>
        /// Only the service passed on the first call is kept. Later calls return the existing
        /// instance and ignore their argument until Dispose resets the static field.
        /// </summary>
        public static EventService GetInstance(Service_Event service)
        {
            if (serviceInstance == null)
            {
                serviceInstance = new EventService(service);
            }
            return serviceInstance;
        }


        #region Reconfiguration events

        /// <summary>
        /// Subscribe for event to be fired when debug device configuration changes
        /// </summary>
        /// <param name="userData"></param>
        public void SubscribeReconfigurationEvents(ulong userData)
        {
            // The delegate is created on first subscribe and never cleared, even by unsubscribe.
            // Every later subscribe and unsubscribe therefore passes the service the same delegate
            // object.
            if (Reconfiguration_CallbackInstance == null)
                Reconfiguration_CallbackInstance = HandlerReconfiguration;
            _service.SubscribeReconfigurationEvents(Reconfiguration_CallbackInstance, userData);
        }


        /// <summary>
        /// Unsubscribe the event.
        /// </summary>
        public void UnsubscribeReconfigurationEvents()
        {
            // If subscribe was never called, the service is not contacted. The field keeps its
            // delegate, so a later subscribe registers the same one again.
            if (Reconfiguration_CallbackInstance != null)
            {
                _service.UnsubscribeReconfigurationEvents(Reconfiguration_CallbackInstance);
            }
        }
        #endregion

        #region BreakStateChange Events
        /// <summary>
        /// Subscribe for event to be fired when break state is changed.
        /// </summary>
        /// <param name="userData"></param>
        public void SubscribeBreakStateEvents(ulong userData)
        {
            // Same lazy-create-then-register pattern as reconfiguration, with HandlerBreakState as
            // the target.
            if (BreakState_CallbackInstance == null)
                BreakState_CallbackInstance = HandlerBreakState;
            _service.SubscribeBreakStateChangeEvents(BreakState_CallbackInstance, userData);
        }

        /// <summary>
        /// Unsubscribe the event.
        /// </summary>
        public void UnsubscribeBreakStateEvents()
        {
            if (BreakState_CallbackInstance != null)
            {
                _service.UnsubscribeBreakStateChangeEvents(BreakState_CallbackInstance);
            }
        }
        #endregion


        #region RunControl Events
        /// <summary>
        /// Subscribe for events to be fired when run control state is changed.
        /// </summary>
        /// <param name="userData"></param>
        public void SubscribeRunControlEvents(ulong userData)
        {
            // Creates the HandlerRunControl delegate once, then registers it with the given
            // userData on every call.
            if (RunControl_CallbackInstance == null)
                RunControl_CallbackInstance = HandlerRunControl;
            _service.SubscribeRunControlEvents(RunControl_CallbackInstance, userData);
        }


        /// <summary>
        /// Unsubscribe the event.
        /// </summary>
        public void UnsubscribeRunControlEvents()
        {
            if (RunControl_CallbackInstance != null)
            {
                _service.UnsubscribeRunControlEvents(RunControl_CallbackInstance);
            }
        }
        #endregion


        #region Message Events
        /// <summary>
        /// Subscribe for events to be fired when a message event is translated from the server.
        /// </summary>
        /// <param name="userData"></param>
        public void SubscribeMessageEvents(ulong userData)
        {
            // Creates the HandlerMessage delegate once, then registers it with the given userData
            // on every call.
            if (Message_CallbackInstance == null)
                Message_CallbackInstance = HandlerMessage;
            _service.SubscribeMessageEvents(Message_CallbackInstance, userData);
        }

        /// <summary>
        /// Unsubscribe the event
        /// </summary>
        public void UnsubscribeMessageEvents()
        {
            if (Message_CallbackInstance != null)
            {
                _service.UnsubscribeMessageEvents(Message_CallbackInstance);
            }
        }
        #endregion


        #region Target Events
        /// <summary>
        /// Subscribe you as an event receiver. 
        /// </summary>
        /// <param name="userData"></param>
        public void SubscribeTargetEvents(ulong userData)
        {
            // Calling subscribe again reuses the stored delegate. The earlier
            // native registration is not unsubscribed here.
            if (Target_CallbackInstance == null)
                Target_CallbackInstance = Handler;
            _service.SubscribeTargetEvents(Target_CallbackInstance, userData);
        }

        /// <summary>
        /// Remove the subscription - will no longer be called when events are generated.
        /// </summary>
        public void UnsubscribeTargetEvents()
        {
            if (Target_CallbackInstance != null)
            {
                // Passes the stored delegate so the service can match it to the earlier subscribe
                // call.
                _service.UnsubscribeTargetEvents(Target_CallbackInstance);
            }
        }
        #endregion

        #region InterfacePort Error Events

        public void SubscribeInterfacePortErrorEvents(ulong userData)
        {
            // Creates the HandlerInterfacePortError delegate once and registers it on every call.
            if (InterfacePortError_CallbackInstance == null)
                InterfacePortError_CallbackInstance = HandlerInterfacePortError;
            _service.SubscribeInterfacePortErrorEvents(InterfacePortError_CallbackInstance, userData);
        }

        public void UnsubscribeInterfacePortErroEvents()
        {
            if (InterfacePortError_CallbackInstance != null)
            {
                _service.UnsubscribeInterfacePortErrorEvents(InterfacePortError_CallbackInstance);
            }
        }
        #endregion


        #region InterfacePort State Change Events

        public void SubscribeInterfacePortStateChangeEvents(ulong userData)
        {
            // Creates the HandlerInterfacePortStateChange delegate once and registers it on every
            // call.
            if (InterfacePortStateChange_CallbackInstance == null)
                InterfacePortStateChange_CallbackInstance = HandlerInterfacePortStateChange;
            _service.SubscribeInterfacePortStateChangeEvents(InterfacePortStateChange_CallbackInstance, userData);
        }

        public void UnsubscribeInterfacePortStateChangeEvents()
        {
            if (InterfacePortStateChange_CallbackInstance != null)
            {
                _service.UnsubscribeInterfacePortStateChangeEvents(InterfacePortStateChange_CallbackInstance);
            }
        }
        #endregion

        #region InterfacePort ServiceReconfig Events

        public void SubscribeInterfacePortServiceReconfigEvents(ulong userData)
        {
            // Creates the HandlerInterfacePortServiceReconfig delegate once and registers it on
            // every call.
            if (InterfacePortServiceReconfig_CallbackInstance == null)
                InterfacePortServiceReconfig_CallbackInstance = HandlerInterfacePortServiceReconfig;
            _service.SubscribeInterfacePortServiceReconfigEvents(InterfacePortServiceReconfig_CallbackInstance, userData);
        }

        public void UnsubscribeInterfacePortServiceReconfigEvents()
        {
            if (InterfacePortServiceReconfig_CallbackInstance != null)
            {
                _service.UnsubscribeInterfacePortServiceReconfigEvents(InterfacePortServiceReconfig_CallbackInstance);
            }
        }
        #endregion
        
        /// <summary>
        /// Builds a TargetEventArgs from the native struct: numeric fields are copied, strings are
        /// converted, and the logical device ID array is read from native memory. For example, with
        /// numLogicalDeviceIds = 3 it reads 12 bytes from pLogicalDeviceIds into a uint[3], then
        /// raises ESubscribeTargetEvents.
        /// </summary>
        private void Handler(IPC_TargetEventArgs arguments, ulong userData)
        {
            if (ESubscribeTargetEvents != null)
            {
                TargetEventArgs args = new TargetEventArgs();
                args.debugportId = arguments.debugportId;
                args.eventType = arguments.eventType;
                args.numLogicalDeviceIds = arguments.numLogicalDeviceIds;
                // PtrToStringAnsi reads a null-terminated ANSI string from the pointer and returns
                // null when the pointer is IntPtr.Zero.
                args.pCurrentState = Marshal.PtrToStringAnsi(arguments.pCurrentState);
                args.structureSize = arguments.structureSize;

                // Keeps the raw struct so subscribers can still reach fields that are not copied
                // into the managed object.
                args.sourceStruct = arguments;

                // With a zero count, pLogicalDeviceIds is left null rather than an empty array,
                // and the native pointer is not read.
                if (args.numLogicalDeviceIds <= 0)
                    args.pLogicalDeviceIds = null;
                else
                {
                    args.pLogicalDeviceIds = new uint[args.numLogicalDeviceIds];

                    // The byte count is the ID count times 4; for example, 5 IDs need a 20-byte
                    // staging buffer.
                    byte[] buffer = new byte[args.numLogicalDeviceIds * sizeof(uint)];

                    // Copies from the native pointer, which must point to at least buffer.Length
                    // readable bytes.
                    Marshal.Copy(arguments.pLogicalDeviceIds, buffer, 0, buffer.Length);

                    // Reinterprets the staged bytes as uint values in the machine's byte order,
                    // filling the managed ID array.
                    Buffer.BlockCopy(buffer, 0, args.pLogicalDeviceIds, 0, buffer.Length);
                }

                // The userData given at subscribe time comes back here unchanged, letting
                // subscribers tell registrations apart.
                ESubscribeTargetEvents(args, userData);
            }
        }

        /// <summary>
        /// Converts the native message pointer to a managed string and raises
        /// ESubscribeMessageEvents.
        /// </summary>
        private void HandlerMessage(IPC_MessageEventArgs arguments, ulong userData)
        {
            if (ESubscribeMessageEvents != null)
            {
                MessageEventArgs args = new MessageEventArgs();
                args.eventType = arguments.eventType;
                args.structureSize = arguments.structureSize;
                args.sourceStruct = arguments;

                args.pMessage = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(arguments.pMessage);

                ESubscribeMessageEvents(args, userData);
            }
        }

        /// <summary>
        /// Copies the break address, breakpoint and device IDs, and converts the four string
        /// pointers before raising the run control event.
        /// </summary>
        private void HandlerRunControl(IPC_RunControlEventArgs arguments, ulong userData)
        {
            if (ESubscribeRunControlEvents != null)
            {
                RunControlEventArgs args = new RunControlEventArgs();
                args.breakAddress = arguments.breakAddress;
                args.breakpointId = arguments.breakpointId;
                args.deviceId = arguments.deviceId;
                args.eventType = arguments.eventType;
                args.structureSize = arguments.structureSize;
                args.sourceStruct = arguments;
                args.pBreakName = Marshal.PtrToStringAnsi(arguments.pBreakName);
                args.pBreakSubtype = Marshal.PtrToStringAnsi(arguments.pBreakSubtype);
                args.pBreakType = Marshal.PtrToStringAnsi(arguments.pBreakType);
                // pDetails is filled from the native pDetails field.
                args.pDetails = Marshal.PtrToStringAnsi(arguments.pDetails);

                ESubscribeRunControlEvents(args, userData);
            }
        }

        /// <summary>
        /// Converts the break name and current break state pointers to strings, then raises
        /// ESubscribeBreakStateEvents.
        /// </summary>
        private void HandlerBreakState(IPC_BreakStateChangeEventArgs arguments, ulong userData)
        {
            if (ESubscribeBreakStateEvents != null)
            {
                BreakStateChangeEventArgs args = new BreakStateChangeEventArgs();
                args.eventType = arguments.eventType;
                args.structureSize = arguments.structureSize;
                args.sourceStruct = arguments;
                args.pBreakName = Marshal.PtrToStringAnsi(arguments.pBreakName);
                args.pCurrentBreakState = Marshal.PtrToStringAnsi(arguments.pCurrentBreakState);

                ESubscribeBreakStateEvents(args, userData);
            }
        }

        /// <summary>
        /// No conversion: the native reconfiguration struct reaches subscribers as-is.
        /// </summary>
        private void HandlerReconfiguration(IPC_ReconfigurationEventArgs arguments, ulong userData)
        {
            if (ESubscribeReconfigurationEvents != null)
            {
                ESubscribeReconfigurationEvents(arguments, userData);
            }
        }

        /// <summary>
        /// Copies the port ID and converts the message pointer into an InterfacePortEventArgs
        /// before raising the error event.
        /// </summary>
        private void HandlerInterfacePortError(IPC_InterfacePortEventArgs arguments, ulong userData)
        {
            if (ESubscribeInterfacePortErrorEvents != null)
            {
                InterfacePortEventArgs args = new InterfacePortEventArgs();
                args.eventType = arguments.eventType;
                args.structureSize = arguments.structureSize;
                args.sourceStruct = arguments;
                args.portId = arguments.portId;

                args.pMessage = Marshal.PtrToStringAnsi(arguments.pMessage);

                ESubscribeInterfacePortErrorEvents(args, userData);
            }
        }
        /// <summary>
        /// Forwards the native state change struct directly.
        /// </summary>
        private void HandlerInterfacePortStateChange(IPC_InterfacePortStateChangeEventArgs arguments, ulong userData)
        {
            if (ESubscribeInterfacePortStateChangeEvents != null)
            {
                ESubscribeInterfacePortStateChangeEvents(arguments, userData);
            }
        }

        /// <summary>
        /// Forwards the native service reconfig struct directly.
        /// </summary>
        private void HandlerInterfacePortServiceReconfig(IPC_InterfacePortServiceReconfigEventArgs arguments, ulong userData)
        {
            if (this.ESubscribeInterfacePortServiceReconfigEvents != null)
            {
                this.ESubscribeInterfacePortServiceReconfigEvents(arguments, userData);
            }
        }

        /// <summary>
        /// Only the static reference is cleared, so the next GetInstance call builds a new wrapper
        /// around the service it is given.
        /// </summary>
        public void Dispose()
        {
            serviceInstance = null;
        }
    }

}
