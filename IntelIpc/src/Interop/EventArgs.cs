using System;
using Intel.Ipc.Interop;

namespace Intel.Ipc.Interop
{
    public class BreakStateChangeEventArgs
    {
        /// <summary>
        /// These classes are managed copies and are never marshalled, so field order does not
        /// affect layout here. structureSize is copied from the native struct.
        /// </summary>
        public UInt32 structureSize;           /* must be first. Points the sizeof(this)         */
        public IPC_BreakStateChangeEvent_Types eventType;     /* event type enumeration                         */

        public string pBreakName;
        public string pCurrentBreakState;

        /// <summary>
        /// Keeps the original native struct, but any pointers inside it may be invalid once the
        /// callback has returned.
        /// </summary>
        public IPC_BreakStateChangeEventArgs sourceStruct;
    }

    public class InterfacePortEventArgs
    {
        public UInt32 structureSize;           /* must be first. Points the sizeof(this)         */
        public IPC_InterfacePortEvent_Types eventType;     /* event type enumeration                         */

        public UInt32 portId;
        public string pMessage;

        public IPC_InterfacePortEventArgs sourceStruct;
    }

    public class MessageEventArgs
    {
        public UInt32 structureSize;           /* must be first. Points the sizeof(this)         */
        public IPC_MessageEvent_Types eventType;     /* event type enumeration                         */

        public string pMessage;

        public IPC_MessageEventArgs sourceStruct;
    }
}
