/*
 * Declares one table type per native service, each a run of IntPtr fields that hold native
 * function addresses and nothing else. None of the structs carries a StructLayout attribute, so C#
 * gives them sequential layout by default: field n sits at byte offset n times the pointer size,
 * which is 8 in a 64-bit process. Fields are matched by position, not by name, so one inserted,
 * dropped or swapped field shifts every later slot and changes the struct's size. No type here
 * holds behaviour or shares state; each is plain data.
 */
namespace Intel.Ipc.Interop
{
    using System;


    /// <summary>
    /// Five slots, so 40 bytes in a 64-bit process; FreeSharedMemoryPointer, the last, starts at
    /// offset 32 (4 × 8).
    /// </summary>
    internal struct IPCAPI_Service_General
    {
        public IntPtr GetImplementationVersionPointer;
        public IntPtr GetImplementationIdentifierPointer;
        public IntPtr AllocateSharedMemoryPointer;
        public IntPtr GetSharedMemoryAddressPointer;
        public IntPtr FreeSharedMemoryPointer;
    };  //IPCAPI_Service_General


    /// <summary>
    /// Twenty slots, 160 bytes on 64-bit. Read, Write, ReadModifyWrite and Poll take offsets 0 to
    /// 24, then the Bulk group follows at offsets 32 to 48, then the description and address-field
    /// queries.
    /// </summary>
    internal struct IPCAPI_Service_StatePort
    {
        public IntPtr ReadPointer;
        public IntPtr WritePointer;
        public IntPtr ReadModifyWritePointer;
        public IntPtr PollPointer;
        public IntPtr BulkReadPointer;
        public IntPtr BulkWritePointer;
        public IntPtr BulkInitPointer;
        public IntPtr GetNumStatePortsPointer;
        public IntPtr GetStatePortsPointer;
        public IntPtr GetAccessSizePointer;
        public IntPtr GetSupportedOperationsPointer;
        public IntPtr GetStatePortDescriptionPointer;
        public IntPtr GetNumAddressFieldsPointer;
        public IntPtr GetAddressFieldsPointer;
        public IntPtr GetNumAddressFieldEnumsPointer;
        public IntPtr GetAddressFieldEnumsPointer;
        public IntPtr GetAddressFieldValidValuesPointer;
        public IntPtr GetAddressFieldDescriptionPointer;
        /// <summary>
        /// The implicit address-field setter and getter are the last two slots, at offsets 144 and
        /// 152.
        /// </summary>
        public IntPtr SetImplicitAddressFieldValuePointer;
        public IntPtr GetImplicitAddressFieldValuePointer;

    }; //IPCAPI_Service_StatePort


    /// <summary>
    /// Seven slots, 56 bytes on 64-bit; HasCredentialsPointer comes after AuthorizePointer as the
    /// last slot, at offset 48.
    /// </summary>
    internal struct IPCAPI_Service_Authorization
    {
        public IntPtr SetCredentialsPointer;
        public IntPtr ClearCredentialsPointer;
        public IntPtr GetNumAuthorizationLevelsPointer;
        public IntPtr GetAuthorizationLevelsPointer;
        public IntPtr QueryAuthorizationLevelPointer;
        public IntPtr AuthorizePointer;
        public IntPtr HasCredentialsPointer;

    };//IPCAPI_Service_Authorization

    /// <summary>
    /// Fifteen slots, 120 bytes on 64-bit. Creation, copy and destroy slots come first, and the
    /// ToUInt64 to ToUInt8 converters close the table at offsets 88 to 112.
    /// </summary>
    internal struct IPCAPI_Service_BitData
    {
        public IntPtr InitBitDataPointer;
        public IntPtr InitBitDataArrayPointer;
        public IntPtr CreatePointer;
        public IntPtr CreateFromRawBitsPointer;
        public IntPtr CreateFromStringPointer;
        public IntPtr CopyPointer;
        public IntPtr DestroyPointer;
        public IntPtr DestroyManyBitDataPointer;
        public IntPtr ExtractPointer;
        public IntPtr ExtractAsBitDataPointer;
        public IntPtr ExtractAsRawBitsPointer;
        public IntPtr ToUInt64Pointer;
        public IntPtr ToUInt32Pointer;
        public IntPtr ToUInt16Pointer;
        public IntPtr ToUInt8Pointer;

    };//IPCAPI_Service_BitData

    /// <summary>
    /// The largest table here at 49 slots, 392 bytes on 64-bit. Many operations have a plain slot
    /// followed directly by a BitRange slot, so adding a range slot for one operation moves every
    /// later operation by 8 bytes.
    /// </summary>
    internal struct IPCAPI_Service_BitDataOperations
    {
        public IntPtr ToStringFunctionPointer;
        public IntPtr ToStringDecimalFunctionPointer;
        public IntPtr ToStringHexadecimalFunctionPointer;
        public IntPtr ToStringBinaryFunctionPointer;
        public IntPtr SetBitOnFunctionPointer;
        public IntPtr SetBitOffFunctionPointer;
        public IntPtr InvertBitFunctionPointer;
        public IntPtr IsBitOnFunctionPointer;
        public IntPtr IsBitOffFunctionPointer;
        public IntPtr FindFirstFunctionPointer;
        public IntPtr FindFirstBitRangeFunctionPointer;
        public IntPtr FindLastFunctionPointer;
        public IntPtr FindLastBitRangeFunctionPointer;
        public IntPtr IsValueFunctionPointer;
        public IntPtr CompareFunctionPointer;
        public IntPtr CompareBitRangeFunctionPointer;
        public IntPtr AddFunctionPointer;
        public IntPtr AddBitRangeFunctionPointer;
        public IntPtr SubtractFunctionPointer;
        public IntPtr SubtractBitRangeFunctionPointer;
        public IntPtr MultiplyFunctionPointer;
        public IntPtr MultiplyBitRangeFunctionPointer;
        public IntPtr DivideFunctionPointer;
        public IntPtr DivideBitRangeFunctionPointer;
        public IntPtr ModuloFunctionPointer;
        public IntPtr AndFunctionPointer;
        public IntPtr OrFunctionPointer;
        public IntPtr XorFunctionPointer;
        public IntPtr InvertFunctionPointer;
        public IntPtr ReverseFunctionPointer;
        public IntPtr ReverseBitRangeFunctionPointer;
        public IntPtr BitwiseOpFunctionPointer;
        public IntPtr ShiftLeftFunctionPointer;
        public IntPtr ShiftLeftBitRangeFunctionPointer;
        public IntPtr ShiftRightFunctionPointer;
        public IntPtr ShiftRightBitRangeFunctionPointer;
        public IntPtr RotateLeftFunctionPointer;
        public IntPtr RotateLeftBitRangeFunctionPointer;
        public IntPtr RotateRightFunctionPointer;
        public IntPtr RotateRightBitRangeFunctionPointer;
        /// <summary>
        /// SetRandomSeed, Randomize and RandomizeBits sit at indices 40 to 42, which are offsets
        /// 320 to 336.
        /// </summary>
        public IntPtr SetRandomSeedFunctionPointer;
        public IntPtr RandomizeFunctionPointer;
        public IntPtr RandomizeBitsFunctionPointer;
        public IntPtr ParityFunctionPointer;
        public IntPtr ParityBitRangeFunctionPointer;
        public IntPtr PopCountFunctionPointer;
        public IntPtr PopCountBitRangeFunctionPointer;
        public IntPtr GrowSizeFunctionPointer;
        /// <summary>
        /// SetBitRangeToPatternFunctionPointer is the last slot, at index 48 and offset 384.
        /// </summary>
        public IntPtr SetBitRangeToPatternFunctionPointer;

    }; //IPCAPI_Service_BitDataOperations

    /// <summary>
    /// Twenty-three slots, 184 bytes on 64-bit. Device-id and hierarchy queries come first, then
    /// property queries, and five lock-related slots close the table.
    /// </summary>
    internal struct IPCAPI_Service_Device
    {
        public IntPtr GetNumTargetDomainDeviceIdsPointer;
        public IntPtr GetTargetDomainDeviceIdsPointer;
        public IntPtr GetNumDeviceIdsOfTypesPointer;
        public IntPtr GetDeviceIdsOfTypesPointer;
        public IntPtr GetParentIdForDevicePointer;
        public IntPtr GetNumChildrenIdsPointer;
        public IntPtr GetChildrenIdsPointer;
        public IntPtr GetAncestorIdForTypePointer;
        public IntPtr GetNumDescendantIdsForTypePointer;
        public IntPtr GetDescendantIdsForTypePointer;
        public IntPtr GetDevicePointer;
        public IntPtr GetDeviceTypePointer;
        public IntPtr GetIdentifierForDeviceIdPointer;
        public IntPtr GetDeviceIdForIdentifierPointer;
        public IntPtr GetDebugportIdForDevicePointer;
        public IntPtr GetNumDevicePropertyNamesPointer;
        public IntPtr GetDevicePropertyNamesPointer;
        public IntPtr GetDevicePropertyPointer;
        public IntPtr LockPointer;
        public IntPtr LockManyPointer;
        public IntPtr UnlockPointer;
        public IntPtr BreakLockPointer;
        public IntPtr GetLockingClientPointer;

    }; //IPCAPI_Service_Device

    /// <summary>
    /// Sixteen slots, 128 bytes on 64-bit, in eight pairs. Each Subscribe slot is directly followed
    /// by its Unsubscribe slot, so every Subscribe slot sits at an even index and every Unsubscribe
    /// slot at an odd one.
    /// </summary>
    internal struct IPCAPI_Service_Event
    {
        public IntPtr SubscribeTargetEventsPointer;
        public IntPtr UnsubscribeTargetEventsPointer;
        public IntPtr SubscribeMessageEventsPointer;
        public IntPtr UnsubscribeMessageEventsPointer;
        public IntPtr SubscribeRunControlEventsPointer;
        public IntPtr UnsubscribeRunControlEventsPointer;
        public IntPtr SubscribeBreakStateChangeEventsPointer;
        public IntPtr UnsubscribeBreakStateChangeEventsPointer;
        public IntPtr SubscribeReconfigurationEventsPointer;
        public IntPtr UnsubscribeReconfigurationEventsPointer;
        public IntPtr SubscribeInterfacePortErrorEventsPointer;
        public IntPtr UnsubscribeInterfacePortErrorEventsPointer;
        public IntPtr SubscribeInterfacePortStateChangeEventsPointer;
        public IntPtr UnsubscribeInterfacePortStateChangeEventsPointer;
        public IntPtr SubscribeInterfacePortServiceReconfigEventsPointer;
        public IntPtr UnsubscribeInterfacePortServiceReconfigEventsPointer;

    }; // IPCAPI_Service_Event

    /// <summary>
    /// Four slots, 32 bytes on 64-bit. LockPointer and UnlockPointer belong to this table alone and
    /// are separate fields from the like-named slots in the device and JTAG tables.
    /// </summary>
    internal struct IPCAPI_Service_I2cAccess
    {
        public IntPtr I2cRawReadPointer;
        public IntPtr I2cRawWritePointer;
        public IntPtr LockPointer;
        public IntPtr UnlockPointer;

    }; //IPCAPI_Service_I2cAccess

    /// <summary>
    /// Nine slots, 72 bytes on 64-bit.
    /// </summary>
    internal struct IPCAPI_Service_InterfacePort
    {
        public IntPtr GetInterfacePortConfigurationPointer;
        public IntPtr GetInterfacePortStatePointer;
        public IntPtr ReadPointer;
        public IntPtr OpenWindowPointer;
        public IntPtr CloseWindowPointer;
        public IntPtr IsDataAvailablePointer;
        /// <summary>
        /// Write, ReadToSharedMemory and WriteFromSharedMemory lack the Pointer suffix, but they
        /// are IntPtr slots like the rest, at offsets 48, 56 and 64.
        /// </summary>
        public IntPtr Write;
        public IntPtr ReadToSharedMemory;
        public IntPtr WriteFromSharedMemory;


    }; //IPCAPI_Service_Interface

    /// <summary>
    /// Twenty-one slots, 168 bytes on 64-bit. The six IrDrScan slots are consecutive at offsets 104
    /// to 144, and the Lock and Unlock pair follows them at 152 and 160.
    /// </summary>
    internal struct IPCAPI_Service_JtagAccess
    {
        public IntPtr GoToStatePointer;
        public IntPtr ShiftPointer;
        public IntPtr GoToStateOnMultipleChainsPointer;
        public IntPtr ShiftOnMultipleDevicesPointer;
        public IntPtr TapResetPointer;
        public IntPtr ShiftReplacePointer;
        public IntPtr ShiftSavePointer;
        public IntPtr ShiftRestorePointer;
        public IntPtr ShiftComparePointer;
        public IntPtr MarkPointer;
        public IntPtr RepeatPointer;
        public IntPtr ShiftAutoPointer;
        public IntPtr ShiftVerifyPointer;
        public IntPtr IrDrScanPointer;
        public IntPtr IrDrScanOptimizedPointer;
        public IntPtr IrDrScanVerifyPointer;
        public IntPtr IrDrScanReplacePointer;
        public IntPtr IrDrScanReadModifyWritePointer;
        public IntPtr IrDrScanAutoPointer;
        public IntPtr LockPointer;
        public IntPtr UnlockPointer;

    }; //IPCAPI_Service_JTAGAccess

    /// <summary>
    /// Twenty-four slots, 192 bytes on 64-bit; chain, config, IR-length and chain-device queries
    /// come before the scan-config slots.
    /// </summary>
    internal struct IPCAPI_Service_JtagConfiguration
    {
        public IntPtr GetJtagChainCountPointer;
        public IntPtr GetJtagChainsPointer;
        public IntPtr GetConfigNameCountPointer;
        public IntPtr GetConfigNamesPointer;
        public IntPtr SetConfigPointer;
        public IntPtr GetConfigPointer;
        public IntPtr AddDeviceIrLengthPointer;
        public IntPtr GetDeviceIrLengthPointer;
        public IntPtr SetDeviceIrLengthsPointer;
        public IntPtr GetDeviceIrLengthCountPointer;
        public IntPtr GetDeviceIrLengthsPointer;
        public IntPtr AddJtagChainDevicePointer;
        public IntPtr RemoveJtagChainDeviceByOffsetPointer;
        public IntPtr RemoveJtagChainDevicePointer;
        public IntPtr SetJtagChainDevicesPointer;
        public IntPtr GetJtagChainDeviceCountPointer;
        public IntPtr GetJtagChainDevicesPointer;
        public IntPtr GetScanConfigNameCountPointer;
        public IntPtr GetScanConfigNamesPointer;
        public IntPtr SetScanConfigPointer;
        public IntPtr GetScanConfigPointer;
        /// <summary>
        /// These three slots carry a different service id in their comments, but they are still
        /// fields of this struct at offsets 168, 176 and 184 and count toward its size.
        /// </summary>
        public IntPtr RegisterEnableTapManager;           // IPC_ServiceId_JtagDiagnostic
        public IntPtr RegisterReleaseTapManager;          // IPC_ServiceId_JtagDiagnostic
        public IntPtr RegisterTapResetEventManager;       // IPC_ServiceId_JtagDiagnostic

    }; //IPCAPI_Service_JTAGConfiguration

    /// <summary>
    /// Fourteen slots, 112 bytes on 64-bit. The two AccessWidth variants of memory read and write
    /// come last, at offsets 96 and 104, rather than beside ReadMemory and WriteMemory at the
    /// start.
    /// </summary>
    internal struct IPCAPI_Service_Memory
    {
        public IntPtr ReadMemoryFunctionPointer;
        public IntPtr WriteMemoryFunctionPointer;
        public IntPtr ReadIOFunctionPointer;
        public IntPtr WriteIOFunctionPointer;
        public IntPtr VMCSRead32FunctionPointer;
        public IntPtr VMCSRead64FunctionPointer;
        public IntPtr VMCSWrite32FunctionPointer;
        public IntPtr VMCSWrite64FunctionPointer;
        public IntPtr ConvertAddressFunctionPointer;
        public IntPtr AddressToStringFunctionPointer;
        public IntPtr AddressFromStringFunctionPointer;
        public IntPtr InvalidateCacheFunctionPointer;
        public IntPtr ReadMemoryWithAccessWidthPointer;
        public IntPtr WriteMemoryWithAccessWidthPointer;

    }; //IPCAPI_Service_Memory

    /// <summary>
    /// Thirteen slots, 104 bytes on 64-bit. GetValue at offset 56 is followed by five typed
    /// getters, UInt64 down to raw bytes, at offsets 64 to 96.
    /// </summary>
    internal struct IPCAPI_Service_OperationReceipt
    {
        public IntPtr CancelFunctionPointer;
        public IntPtr DestroyFunctionPointer;
        public IntPtr DestroyManyFunctionPointer;
        public IntPtr FlushFunctionPointer;
        public IntPtr GetOperationErrorMessageFunctionPointer;
        public IntPtr GetOperationErrorResultFunctionPointer;
        public IntPtr GetOperationStatusFunctionPointer;
        public IntPtr GetValueFunctionPointer;
        public IntPtr GetValueAsUInt64FunctionPointer;
        public IntPtr GetValueAsUInt32FunctionPointer;
        public IntPtr GetValueAsUInt16FunctionPointer;
        public IntPtr GetValueAsUInt8FunctionPointer;
        public IntPtr GetValueAsRawBytesFunctionPointer;

    }; //IPCAPI_Service_OperationReceipt

    /// <summary>
    /// Three slots, 24 bytes on 64-bit.
    /// </summary>
    internal struct IPCAPI_Service_PlatformControl
    {
        public IntPtr PowerCycleTargetPointer;
        public IntPtr GetTargetPowerStatusPointer;
        public IntPtr ResetTargetPointer;

    }; //IPCAPI_Service_PlatformControl

    /// <summary>
    /// Nine slots, 72 bytes on 64-bit. For Msr and then for Register, the single read and write
    /// slots come before their plural forms, and ReadCPUIDValuePointer is last at offset 64.
    /// </summary>
    internal struct IPCAPI_Service_Register
    {
        public IntPtr ReadMsrPointer;
        public IntPtr WriteMsrPointer;
        public IntPtr ReadMsrsPointer;
        public IntPtr WriteMsrsPointer;
        public IntPtr ReadRegisterPointer;
        public IntPtr WriteRegisterPointer;
        public IntPtr ReadRegistersPointer;
        public IntPtr WriteRegistersPointer;
        public IntPtr ReadCPUIDValuePointer;

    }; //IPCAPI_Service_Register

    /// <summary>
    /// Ten slots, 80 bytes on 64-bit. The InDomain halt and go slots sit at the end, at offsets 64
    /// and 72 after Step, not beside HaltAll and GoAll.
    /// </summary>
    internal struct IPCAPI_Service_RunControl
    {
        public IntPtr HaltFunctionPointer;
        public IntPtr GoFunctionPointer;
        public IntPtr HaltAllFunctionPointer;
        public IntPtr GoAllFunctionPointer;
        public IntPtr GetRunStatusFunctionPointer;
        public IntPtr GetRunStatusManyThreadsFunctionPointer;
        public IntPtr GetAllRunStatusFunctionPointer;
        public IntPtr StepFunctionPointer;
        public IntPtr HaltAllInDomainFunctionPointer;
        public IntPtr GoAllInDomainFunctionPointer;

    }; //IPCAPI_Service_RunControl
}
