/*
 * Wraps the native JTAG configuration service as a set of callable C# delegates. The constructor
 * copies the service's function-pointer table out of unmanaged memory once and turns each entry
 * into a typed delegate field. Callers then invoke those fields directly. Every call returns an
 * IPC_Error_Codes status, and results come back through out parameters or caller-supplied buffers.
 * Most queries come in pairs: a count call reports how many items exist, and a fill call takes
 * that count and a buffer sized for it.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Intel.Ipc.Interop
{
    /// <summary>
    /// Holds no state beyond the delegate fields, which this class sets only in its constructor.
    /// The native functions they point at must stay loaded for as long as any of these delegates is
    /// called.
    /// </summary>
    internal class Service_JtagConfiguration
    {
        #region C API Definitions for Service_JtagConfiguration

        /// <summary>
        /// Each delegate type in this class is marked Cdecl so the calling convention matches the
        /// native exports. Because no CharSet is given, StringBuilder arguments marshal as ANSI
        /// strings. This call reports through numJtagChains how many chains the target domain has,
        /// which is the count to use when sizing the buffer for GetJtagChains.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetJtagChainCountDelegate([In] uint targetDomainId, out uint numJtagChains);
        public GetJtagChainCountDelegate GetJtagChainCount;

        /// <summary>
        /// jtagChains is a raw pointer passed by value. The caller allocates the unmanaged block,
        /// makes it big enough for numJtagChains entries, reads the entries out after the call, and
        /// frees the block itself.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetJtagChainsDelegate([In] uint targetDomainId, [In] uint numJtagChains, [Out] IntPtr jtagChains);
        public GetJtagChainsDelegate GetJtagChains;

        /// <summary>
        /// Count step for the configuration names of one chain; its result is the value to pass as
        /// maxNumConfigs to GetConfigNames.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetConfigNameCountDelegate([In] uint jtagChainId, out uint numConfigs);
        public GetConfigNameCountDelegate GetConfigNameCount;
        
        /// <summary>
        /// configNames and configUnits are two arrays filled in the same call, and each should hold
        /// at least maxNumConfigs elements. Every StringBuilder in them needs its Capacity set
        /// beforehand, because native code can only write into space that is already reserved.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetConfigNamesDelegate([In] uint jtagChainId, [In] uint maxNumConfigs, StringBuilder[] configNames, StringBuilder[] configUnits);
        public GetConfigNamesDelegate GetConfigNames;

        /// <summary>
        /// Both strings are inputs: configName selects the setting on the chain and configValue is
        /// the text to store. Both are marshalled as ANSI character pointers.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes SetConfigDelegate([In] uint jtagChainId, [In] StringBuilder configName, [In] StringBuilder configValue);
        public SetConfigDelegate SetConfig;

        /// <summary>
        /// configValue is an output buffer, and the native side writes into the memory reserved by
        /// its Capacity. Set Capacity before the call to cover the longest expected value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetConfigDelegate([In] uint jtagChainId, [In] StringBuilder configName, [Out] StringBuilder configValue);
        public GetConfigDelegate GetConfig;

        /// <summary>
        /// Registers one IR length for one device id. GetDeviceIrLength reads a single value back,
        /// and the plural delegates handle several devices at once.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes AddDeviceIrLengthDelegate([In] uint deviceId, [In] uint irLength);
        public AddDeviceIrLengthDelegate AddDeviceIrLength;
            
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetDeviceIrLengthDelegate([In] uint deviceId, out uint irLength);
        public GetDeviceIrLengthDelegate GetDeviceIrLength;

        /// <summary>
        /// deviceIds and irLengths are parallel arrays of at least numDeviceIds entries. As
        /// blittable uint arrays, they are pinned and passed as pointers to their first element.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes SetDeviceIrLengthsDelegate([In] uint numDeviceIds, [In] uint[] deviceIds, [In] uint[] irLengths);
        public SetDeviceIrLengthsDelegate SetDeviceIrLengths;

        /// <summary>
        /// Count step for the device IR lengths; the number returned is the size to allocate for
        /// both arrays handed to GetDeviceIrLengths as maxNumDevices.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetDeviceIrLengthCountDelegate(out uint numDevices);
        public GetDeviceIrLengthCountDelegate GetDeviceIrLengthCount;

        /// <summary>
        /// The caller allocates both output arrays with at least maxNumDevices elements, and the
        /// native code writes straight into the pinned arrays.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetDeviceIrLengthsDelegate([In] uint maxNumDevices, [Out] uint[] deviceIds, [Out] uint[] irLengths);
        public GetDeviceIrLengthsDelegate GetDeviceIrLengths;

        /// <summary>
        /// tapPosition places the device within the chain. RemoveJtagChainDeviceByOffset removes a
        /// device by that same position, while RemoveJtagChainDevice removes one by device id.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes AddJtagChainDeviceDelegate([In] uint jtagChainId, [In] uint tapPosition, [In] uint deviceId);
        public AddJtagChainDeviceDelegate AddJtagChainDevice;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes RemoveJtagChainDeviceByOffsetDelegate([In] uint jtagChainId, [In] uint tapPosition);
        public RemoveJtagChainDeviceByOffsetDelegate RemoveJtagChainDeviceByOffset;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes RemoveJtagChainDeviceDelegate([In] uint jtagChainId, [In] uint deviceId);
        public RemoveJtagChainDeviceDelegate RemoveJtagChainDevice;

        /// <summary>
        /// Sets the chain's devices from the first numDeviceIds entries of deviceIds in a single
        /// call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes SetJtagChainDevicesDelegate([In] uint jtagChainId, [In] uint numDeviceIds, [In] uint[] deviceIds);
        public SetJtagChainDevicesDelegate SetJtagChainDevices;

        /// <summary>
        /// Count and fill pair for the devices on one chain, following the same pattern as the
        /// chain and IR-length queries.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetJtagChainDeviceCountDelegate([In] uint jtagChainId, out uint numDevices);
        public GetJtagChainDeviceCountDelegate GetJtagChainDeviceCount;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetJtagChainDevicesDelegate([In] uint jtagChainId, [In] uint maxNumDeviceIds, [Out] uint[] deviceIds);
        public GetJtagChainDevicesDelegate GetJtagChainDevices;

        /// <summary>
        /// Scan configuration names are listed without a chain id, while SetScanConfig and
        /// GetScanConfig take a jtagChainId. The count from here sizes the array passed to
        /// GetScanConfigNames.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetScanConfigNameCountDelegate(out uint numConfigs);
        public GetScanConfigNameCountDelegate GetScanConfigNameCount;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetScanConfigNamesDelegate([In] uint maxNumConfigs, [Out] StringBuilder[] configNames);
        public GetScanConfigNamesDelegate GetScanConfigNames;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes SetScanConfigDelegate([In] uint jtagChainId, [In] StringBuilder configName, [In] StringBuilder configValue);
        public SetScanConfigDelegate SetScanConfig;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IPC_Error_Codes GetScanConfigDelegate([In] uint jtagChainId, [In] StringBuilder configName, [Out] StringBuilder configValue);
        public GetScanConfigDelegate GetScanConfig;



        #endregion C API Definitions for Service_JtagConfiguration

        /// <summary>
        /// Constructor, takes as an argument the pointer returned
        /// from the IPCAPI_GetService(IPC_SERVICE_JtagConfiguration)
        /// function.  Retrieves exported delegate function pointers 
        /// from the Service interface and stores them as C# delegates.
        /// Such delegates can later be invoked from C#.
        /// </summary>
        /// <param name="service"> must not be null.</param>
        ///        service = IPCAPI_GetService(IPC_SERVICE_JtagConfiguration)
        public Service_JtagConfiguration(IntPtr service)
        {
            // PtrToStructure copies the native function table into a managed struct once, so the
            // delegates below reflect the table as it was at construction time.
            IPCAPI_Service_JtagConfiguration myInterface = (IPCAPI_Service_JtagConfiguration)Marshal.PtrToStructure(
                service, typeof(IPCAPI_Service_JtagConfiguration));

            // Each GetDelegateForFunctionPointer call wraps one native entry point in the matching
            // delegate type. The delegate signature must match the native one exactly, because the
            // runtime cannot check it and a mismatch only shows up when the call is made.
            GetJtagChainCount = (GetJtagChainCountDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetJtagChainCountPointer, typeof(GetJtagChainCountDelegate));
            GetJtagChains = (GetJtagChainsDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetJtagChainsPointer, typeof(GetJtagChainsDelegate));
            GetConfigNameCount = (GetConfigNameCountDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetConfigNameCountPointer, typeof(GetConfigNameCountDelegate));
            GetConfigNames = (GetConfigNamesDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetConfigNamesPointer, typeof(GetConfigNamesDelegate));
            SetConfig = (SetConfigDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.SetConfigPointer, typeof(SetConfigDelegate));
            GetConfig = (GetConfigDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetConfigPointer, typeof(GetConfigDelegate));
            AddDeviceIrLength = (AddDeviceIrLengthDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.AddDeviceIrLengthPointer, typeof(AddDeviceIrLengthDelegate));
            GetDeviceIrLength = (GetDeviceIrLengthDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetDeviceIrLengthPointer, typeof(GetDeviceIrLengthDelegate));
            SetDeviceIrLengths = (SetDeviceIrLengthsDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.SetDeviceIrLengthsPointer, typeof(SetDeviceIrLengthsDelegate));
            GetDeviceIrLengthCount = (GetDeviceIrLengthCountDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetDeviceIrLengthCountPointer, typeof(GetDeviceIrLengthCountDelegate));
            GetDeviceIrLengths = (GetDeviceIrLengthsDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetDeviceIrLengthsPointer, typeof(GetDeviceIrLengthsDelegate));
            AddJtagChainDevice = (AddJtagChainDeviceDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.AddJtagChainDevicePointer, typeof(AddJtagChainDeviceDelegate));
            RemoveJtagChainDeviceByOffset = (RemoveJtagChainDeviceByOffsetDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.RemoveJtagChainDeviceByOffsetPointer, typeof(RemoveJtagChainDeviceByOffsetDelegate));
            RemoveJtagChainDevice = (RemoveJtagChainDeviceDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.RemoveJtagChainDevicePointer, typeof(RemoveJtagChainDeviceDelegate));
            SetJtagChainDevices = (SetJtagChainDevicesDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.SetJtagChainDevicesPointer, typeof(SetJtagChainDevicesDelegate));
            GetJtagChainDeviceCount = (GetJtagChainDeviceCountDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetJtagChainDeviceCountPointer, typeof(GetJtagChainDeviceCountDelegate));
            GetJtagChainDevices = (GetJtagChainDevicesDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetJtagChainDevicesPointer, typeof(GetJtagChainDevicesDelegate));
            GetScanConfigNameCount = (GetScanConfigNameCountDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetScanConfigNameCountPointer, typeof(GetScanConfigNameCountDelegate));
            GetScanConfigNames = (GetScanConfigNamesDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetScanConfigNamesPointer, typeof(GetScanConfigNamesDelegate));
            SetScanConfig = (SetScanConfigDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.SetScanConfigPointer, typeof(SetScanConfigDelegate));
            GetScanConfig = (GetScanConfigDelegate)Marshal.GetDelegateForFunctionPointer(
                myInterface.GetScanConfigPointer, typeof(GetScanConfigDelegate));
        }
    }
}
