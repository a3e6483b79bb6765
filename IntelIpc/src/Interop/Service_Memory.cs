/*
 * Exposes the native memory service as C# delegates for reading and writing memory, I/O ports and
 * VMCS fields, converting addresses, and invalidating caches. The constructor copies the service's
 * function table once and wraps each pointer in a typed delegate. Reads do not return data
 * directly: they hand back a 64-bit operation token through a ref parameter. The value is then
 * fetched with that token through Service_OperationReceipt, which also cancels, flushes and
 * destroys tokens.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Intel.Ipc.Interop
{
    /// <summary>
    /// Keeps only delegate fields set in its constructor. Every delegate here is Cdecl, with ANSI
    /// marshalling for StringBuilder.
    /// </summary>
    internal class Service_Memory
    {
        #region C API Definitions for Memory

        /// <summary>
        /// address is passed by reference in both directions, so the native side can write back
        /// into the caller's IPC_Address. numBytes is signed. The bytes read are not returned here
        /// but retrieved later with the token written into operationToken.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes ReadMemoryDelegate(
            [In]UInt32 threadDeviceId,
            [In, Out]ref IPC_Address address,
            [In]Int32 numBytes,
            [In, Out]ref UInt64 operationToken);
        public ReadMemoryDelegate ReadMemory;

        /// <summary>
        /// Same shape as ReadMemory plus the IPC_BitData holding the bytes to write. The write
        /// still yields a token, whose status is read through Service_OperationReceipt.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes WriteMemoryDelegate(
            [In]UInt32 threadDeviceId,
            [In, Out]ref IPC_Address address,
            [In]Int32 numBytes,
            [In, Out]ref IPC_BitData data,
            [In, Out]ref UInt64 operationToken);
        public WriteMemoryDelegate WriteMemory;

        /// <summary>
        /// ioPort is the port number, and dataSize, an IPC_PortDataSizes value, selects the access
        /// size. The value read comes back through the token rather than a return value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes ReadIODelegate(
            [In]UInt32 threadDeviceId,
            [In]Int32 ioPort,
            [In]IPC_PortDataSizes dataSize,
            [In, Out]ref UInt64 operationToken);
        public ReadIODelegate ReadIO;

        /// <summary>
        /// value is always passed as a UInt32, whatever dataSize says.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes WriteIODelegate(
            [In]UInt32 threadDeviceId,
            [In]Int32 ioPort,
            [In]IPC_PortDataSizes dataSize,
            [In]UInt32 value,
            [In, Out]ref UInt64 operationToken);
        public WriteIODelegate WriteIO;

        /// <summary>
        /// VMCSRead32 and VMCSRead64 take the same arguments, so the width is chosen only by which
        /// delegate is called. The field contents are fetched afterwards through the token.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes VMCSRead32Delegate(
            [In]UInt32 threadDeviceId,
            [In]UInt32 fieldOffset,
            [In, Out]ref UInt64 operationToken);
        public VMCSRead32Delegate VMCSRead32;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes VMCSRead64Delegate(
            [In]UInt32 threadDeviceId,
            [In]UInt32 fieldOffset,
            [In, Out]ref UInt64 operationToken);
        public VMCSRead64Delegate VMCSRead64;

        /// <summary>
        /// The writes mirror the reads: VMCSWrite32 carries a UInt32 value and VMCSWrite64 a
        /// UInt64, so pick the delegate that matches the field's width.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes VMCSWrite32Delegate(
            [In]UInt32 threadDeviceId,
            [In]UInt32 fieldOffset,
            [In]UInt32 value,
            [In, Out]ref UInt64 operationToken);
        public VMCSWrite32Delegate VMCSWrite32;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes VMCSWrite64Delegate(
            [In]UInt32 threadDeviceId,
            [In]UInt32 fieldOffset,
            [In]UInt64 value,
            [In, Out]ref UInt64 operationToken);
        public VMCSWrite64Delegate VMCSWrite64;

        /// <summary>
        /// sourceAddress is input only, and destAddressType names the address form wanted. The
        /// converted address lands in destAddress by reference rather than behind a token, so it is
        /// there when the call returns.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes ConvertAddressDelegate(
            [In]UInt32 threadDeviceId,
            [In]ref IPC_Address sourceAddress,
            [In]IPC_AddressTypes destAddressType,
            [In, Out]ref IPC_Address destAddress);
        public ConvertAddressDelegate ConvertAddress;

        /// <summary>
        /// No buffer length is passed, so buffer must already have enough Capacity for the
        /// formatted address. The text comes back as ANSI.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes AddressToStringDelegate(
            [In]ref IPC_Address address,
            [In, Out]StringBuilder buffer);
        public AddressToStringDelegate AddressToString;

        /// <summary>
        /// Parses the ANSI text in buffer into the caller's IPC_Address; here the StringBuilder
        /// serves only as an input string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes AddressFromStringDelegate(
            [In]StringBuilder buffer,
            [In, Out]ref IPC_Address address);
        public AddressFromStringDelegate AddressFromString;

        /// <summary>
        /// device is a device id, and the IPC_BOOL flag chooses whether modified cache contents are
        /// written to main memory. As with the reads, the outcome is tracked through the token.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes InvalidateCacheDelegate(
            [In]UInt32 device,
            [In]IPC_BOOL writeModifiedCacheToMainMemory,
            [In, Out]ref UInt64 operationToken);
        public InvalidateCacheDelegate InvalidateCache;

        /// <summary>
        /// These are ReadMemory and WriteMemory with an extra IPC_MemoryAccessWidths argument that
        /// fixes the width of each access. The shared parameters keep their order, with accessWidth
        /// placed after numBytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes ReadMemoryWithAccessWidthDelegate(
            [In] UInt32 threadDeviceId,
            [In, Out]ref IPC_Address address,
            [In] Int32 numBytes,
            [In] IPC_MemoryAccessWidths accessWidth,
            [In, Out]ref UInt64 operationToken);
        public ReadMemoryWithAccessWidthDelegate ReadMemoryWithAccessWidth;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes WriteMemoryWithAccessWidthDelegate(
            [In] UInt32 threadDeviceId,
            [In, Out]ref IPC_Address address,
            [In] Int32 numBytes,
            [In] IPC_MemoryAccessWidths accessWidth,
            [In, Out]ref IPC_BitData data,
            [In, Out]ref UInt64 operationToken);
        public WriteMemoryWithAccessWidthDelegate WriteMemoryWithAccessWidth;

        #endregion C API Definitions for Memory

        /// <summary>
        /// Constructor, takes as an argument the pointer returned
        /// from the IPCAPI_GetService(IPC_SERVICE_MEMORY) function.
        /// Retrieves exported delegate function pointers from the 
        /// Service interface and stores them as C# delegates.
        /// Such delegates can later be invoked from C#.
        /// </summary>
        /// <param name="service"> must not be null.
        ///        service=IPCAPI_GetService(IPC_SERVICE_MEMORY).</param>
        public Service_Memory(IntPtr service)
        {
            // PtrToStructure copies the native table once. Each GetDelegateForFunctionPointer call
            // after it relies on the delegate signature matching the native export exactly, since
            // nothing checks it at runtime.
            IPCAPI_Service_Memory myInterface = (IPCAPI_Service_Memory)Marshal.PtrToStructure(
            service, typeof(IPCAPI_Service_Memory));

            ReadMemory = (ReadMemoryDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.ReadMemoryFunctionPointer, typeof(ReadMemoryDelegate));

            WriteMemory = (WriteMemoryDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.WriteMemoryFunctionPointer, typeof(WriteMemoryDelegate));

            ReadIO = (ReadIODelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.ReadIOFunctionPointer, typeof(ReadIODelegate));

            WriteIO = (WriteIODelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.WriteIOFunctionPointer, typeof(WriteIODelegate));

            VMCSRead32 = (VMCSRead32Delegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.VMCSRead32FunctionPointer, typeof(VMCSRead32Delegate));

            VMCSRead64 = (VMCSRead64Delegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.VMCSRead64FunctionPointer, typeof(VMCSRead64Delegate));

            VMCSWrite32 = (VMCSWrite32Delegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.VMCSWrite32FunctionPointer, typeof(VMCSWrite32Delegate));

            VMCSWrite64 = (VMCSWrite64Delegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.VMCSWrite64FunctionPointer, typeof(VMCSWrite64Delegate));

            ConvertAddress = (ConvertAddressDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.ConvertAddressFunctionPointer, typeof(ConvertAddressDelegate));

            AddressToString = (AddressToStringDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.AddressToStringFunctionPointer, typeof(AddressToStringDelegate));

            AddressFromString = (AddressFromStringDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.AddressFromStringFunctionPointer, typeof(AddressFromStringDelegate));

            InvalidateCache = (InvalidateCacheDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.InvalidateCacheFunctionPointer, typeof(InvalidateCacheDelegate));

            ReadMemoryWithAccessWidth = (ReadMemoryWithAccessWidthDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.ReadMemoryWithAccessWidthPointer, typeof(ReadMemoryWithAccessWidthDelegate));

            WriteMemoryWithAccessWidth = (WriteMemoryWithAccessWidthDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.WriteMemoryWithAccessWidthPointer, typeof(WriteMemoryWithAccessWidthDelegate));
        }
    }
}
