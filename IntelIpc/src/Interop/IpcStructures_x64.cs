namespace Intel.Ipc.Interop
{ 
	using System;
	using System.Runtime.InteropServices;


	#region Structures

	/// <summary>
	/// Represents the IPC_Version that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_Version
	{
		/// <summary>
		/// The size of this structure in bytes.
		/// </summary>
		public Int32 structureSize;

		/// <summary>
		/// A major API version number indicating substantial API differences.
		/// </summary>
		public Int32 major;

		/// <summary>
		/// A minor API version number indicating minor changes.
		/// </summary>
		public Int32 minor;

		/// <summary>
		/// A build number indicating an implementation build of the current, major.minor API version number. 
		/// </summary>
		public Int32 build;

		/// <summary>
		/// A general category of the level of API support. 
		/// </summary>
		public Int32 classification;

	}; // IPC_Version

	/// <summary>
	/// Represents the IPC_BitData that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_BitData
	{
		/// <summary>
		/// The size of this structure in bytes.
		/// </summary>
		public UInt32 structureSize;

		/// <summary>
		/// A size of BitData. If the Size is equal to 0, a data is not valid.
		/// </summary>
		public UInt32 bitSize;

		/// <summary>
		/// A unique ID of specific BitData.
		/// </summary>
		public UInt64 dataHandle;

	}; // IPC_BitData


	/// <summary>
	/// Represents the IPC_BreakStateChangeEventArgs that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_BreakStateChangeEventArgs
	{
		/// <summary>
		/// The size of this structure in bytes.
		/// </summary>
		public UInt32 structureSize;

		/// <summary> The type of break state change event. </summary>
		public IPC_BreakStateChangeEvent_Types eventType;

		/// <summary> Id of the break. </summary>
		public IntPtr pBreakName;

		/// <summary> Current state of the break (enable/disable). </summary>
		public IntPtr pCurrentBreakState;
	}; // IPC_BreakStateChangeEventArgs

	/// <summary>
	/// Represents the IPC_Device that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_Device
	{
		/// <summary>
		/// The structureSize.
		/// </summary>
		public uint structureSize;

		///<summary> Internal unique identifier for the device</summary>
		public uint deviceId;

		///<summary> The type of device for this structure</summary>
		public IPC_DeviceTypes deviceType;

		///<summary> An ID to allow customers to identify a device </summary>
		public IPC_Identifier identifier;

	}; // IPC_Device

	/// <summary>
	/// Represents the IPC_Identifier that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_Identifier
	{

		///<summary> Name </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = Consts.IPC_MAX_IDENTIFIER_NAME_LENGTH)]
		public string value;

	}; // IPC_Identifier

	/// <summary>
	/// Represents the IPC_PropertyName that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_PropertyName
	{

		///<summary> Name </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = Consts.IPC_MAX_PROPERTY_NAME_LENGTH)]
		public string value;

	}; // IPC_PropertyName

	/// <summary>
	/// Represents the IPC_PropertyValue that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_PropertyValue
	{

		///<summary> Value </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = Consts.IPC_MAX_PROPERTY_VALUE_LENGTH)]
		public string value;

	}; // IPC_PropertyValue

	/// <summary>
	/// Represents the IPC_InterfacePortEvent that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_InterfacePortEventArgs
	{
		/// <summary>
		/// The size of this structure in bytes.
		/// </summary>
		public uint structureSize;

		/// <summary>
		/// The type of event.
		/// </summary>
		public IPC_InterfacePortEvent_Types eventType;

		///<summary> The ID of the port associated with this event </summary>
		public UInt32 portId;

		/// <summary>
		/// Status Message.  This value may be NULL. If not NULL, please delete using 'IPC_DeleteString(...)'.
		/// </summary>
		public IntPtr pMessage;

	}; /* IPC_InterfacePortEvent */

	/// <summary>
	/// Represents the IPC_InterfacePortServiceEvent that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_InterfacePortServiceReconfigEventArgs
	{
		/// <summary>
		/// The size of this structure in bytes.
		/// </summary>
		public uint structureSize;

		/// <summary>
		/// The type of event.
		/// </summary>
		public IPC_InterfacePortEvent_Types eventType;

		///<summary> The ID of the root target domain affected by this event. If the SPS doesn't know what the new root target domain is, its value is IPC_INVALID_DEVICE_ID </summary>
		public UInt32 targetDomainId;

	}; /* IPC_InterfacePortServiceEvent */

	/// <summary>
	/// Represents the IPC_InterfacePortStateChangeEvent that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_InterfacePortStateChangeEventArgs
	{
		/// <summary>
		/// The size of this structure in bytes.
		/// </summary>
		public uint structureSize;

		/// <summary>
		/// The type of event.
		/// </summary>
		public IPC_InterfacePortEvent_Types eventType;

		///<summary> The ID of the port associated with this event </summary>
		public UInt32 portId;

		///<summary> The port's previous state </summary>
		public IPC_InterfacePortStates oldState;

		///<summary> The port's current state </summary>
		public IPC_InterfacePortStates currentState;

	}; /* IPC_InterfacePortStateChangeEvent */

	/// <summary>
	/// Represents the IPC_MessageEvent that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_MessageEventArgs
	{
		/// <summary>
		/// The size of this structure in bytes.
		/// </summary>
		public uint structureSize;

		///<summary> The type of message </summary>
		public IPC_MessageEvent_Types eventType;

		/// <summary>
		/// Status Message.  This value may be NULL. If not NULL, please delete using 'IPC_DeleteString(...)'.
		/// </summary>
		public IntPtr pMessage;

	}; // IPC_MessageEvent



	/// <summary>
	/// Represents the IPC_ReconfigurationEvent that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_ReconfigurationEventArgs
	{
		/// <summary>
		/// The size of this structure in bytes.
		/// </summary>
		public uint structureSize;

		/// <summary> The type of reconfiguration event. </summary>
		public IPC_ReconfigurationEvent_Types eventType;

		/// <summary> Indicator whether the devices have changed since the last reconfiguration. </summary>
		public IPC_BOOL devicesHaveChanged;

	}; // IPC_ReconfigurationEvent

	/// <summary>
	/// Represents the IPC_RunControlEvent that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_RunControlEventArgs
	{
		/// <summary>
		/// The size of this structure in bytes.
		/// </summary>
		public UInt32 structureSize;

		/// <summary>
		/// Device identifier
		/// </summary>
		public UInt32 deviceId;

		/// <summary> Break address. </summary>
		public UInt64 breakAddress;

		/// <summary> The type of run control event. </summary>
		public IPC_RunControlEvent_Types eventType;

		/// <summary> Identifier for this breakpoint. </summary>
		public UInt32 breakpointId;

		/// <summary> Id of the break. </summary>
		public IntPtr pBreakName;

		/// <summary> Type of break. </summary>
		public IntPtr pBreakType;

		/// <summary> Sub-type of break. </summary>
		public IntPtr pBreakSubtype;

		/// <summary> Contents of the break </summary>
		public IntPtr pDetails;

	}; /* IPC_RunControlEvent */

	/// <summary>
	/// Represents the IPC_TargetEvent that can be passed between managed and unmanaged code.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct IPC_TargetEventArgs
	{
		/// <summary>
		/// The size of this structure in bytes.
		/// </summary>
		public UInt32 structureSize;

		/// <summary> The type of target event. </summary>
		public IPC_TargetEvent_Types eventType;

		/// <summary> Pointer to the current state when target event type enum equals IPC_TargetEvent_Type_Power. </summary>
		public IntPtr pCurrentState;

		/// <summary> Debugport identifier. </summary>
		public UInt32 debugportId;

		/// <summary> Pointer to UInt32 numLogicalDeviceIds LogicalDeviceIds. </summary>
		public IntPtr pLogicalDeviceIds;

		/// <summary> Number of Logical Device ID elements. </summary>
		public UInt32 numLogicalDeviceIds;
	}; /* IPC_TargetEvent */

	#endregion
}
