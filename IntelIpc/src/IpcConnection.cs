using System;
using Intel.Ipc.Interop;
using System.Runtime.InteropServices;
using System.Security;

namespace Intel.Ipc
{
  /// <summary>
  /// Platform independent interface for the system wide IPC API.
  /// </summary>
	public static class IpcConnection
	{
		/// <summary>
		/// Each field caches one wrapper for the life of a connection. The getters fill them
		/// lazily, and IPC_Disconnect disposes and clears them.
		/// </summary>
		private static GeneralService _generalService = null;
		private static DeviceService _deviceService = null;
		private static MemoryService _memoryService = null;
		private static RunControlService _runControlService = null;
		private static OperationReceiptService _operationReceiptService = null;
		private static AuthorizationService _authorizationService=null;
		private static EventService _eventService = null;
		private static PlatformControlService _platformControlService = null;
		private static RegisterService _registerService = null;
		private static JtagConfigurationService _jtagConfigurationService = null;
		private static InterfacePortService _interfacePortService = null;
		private static IpcBitDataService _bitDataService = null;
		private static I2cAccessService _i2cAccessService = null;
		/// <summary>
		/// Every getter checks for null and then assigns, with no lock. Concurrent first access can
		/// build the same service twice.
		/// </summary>
		private static JtagAccessServicecs _jtagAccessService = null;

		/// <summary>
		/// <code>IPC_JtagAccess Service Data Operations provides CRUD operations on Jtag scan-chain.</code>
		/// </summary>
		public static JtagAccessServicecs JtagAccessServicecs
		{
			get
			{
				if (_jtagAccessService == null)
				{
					// The native service is looked up only on first access. _GetService throws
					// through Util.CheckError if the lookup fails, and then the field stays null.
					_jtagAccessService = Intel.Ipc.JtagAccessServicecs.GetInstance(new Service_JtagAccess(_GetService(IPC_ServiceId.IPC_ServiceId_JtagAccess)));
				}
				return _jtagAccessService;
			}
		}
		/// <summary>
		/// <code>IPC_I2cAccess Service Data Operations provides CRUD operations on i2c variables.</code>
		/// </summary>
		public static I2cAccessService I2cAccessService
		{
			get
			{
				if (_i2cAccessService == null)
				{
					_i2cAccessService = Intel.Ipc.I2cAccessService.GetInstance(new Service_I2cAccess(_GetService(IPC_ServiceId.IPC_ServiceId_I2CAccess)));
				}
				return _i2cAccessService;
			}
		}
		/// <summary>
		/// <code>IPC_InterfacePort Service Data Operations provides CRUD operations on Interface(ex:jtag/i2c) port.</code>
		/// </summary>
		public static InterfacePortService InterfacePortService
		{
			get
			{
				if (_interfacePortService == null)
				{
					_interfacePortService = Intel.Ipc.InterfacePortService.GetInstance(new Service_InterfacePort(_GetService(IPC_ServiceId.IPC_ServiceId_InterfacePort)));
				}
				return _interfacePortService;
			}
		}
		/// <summary>
		/// <code>IPC_JtagConfiguration Service Data Operations provides CRUD operations on Jtagconfiguration.</code>
		/// </summary>
		public static JtagConfigurationService JtagConfigurationService
		{
			get
			{
				if (_jtagConfigurationService == null)
				{
					_jtagConfigurationService = Intel.Ipc.JtagConfigurationService.GetInstance(new Service_JtagConfiguration(_GetService(IPC_ServiceId.IPC_ServiceId_JtagConfiguration)));
				}
				return _jtagConfigurationService;
			}
		}
		/// <summary>
		/// <code>IPC_Register Service Data Operations provides CRUD operations on Platform register.</code>
		/// </summary>
		public static RegisterService RegisterService
		{
			get
			{
				if (_registerService == null)
				{
					_registerService = Intel.Ipc.RegisterService.GetInstance(new Service_Register(_GetService(IPC_ServiceId.IPC_ServiceId_Register)));
				}
				return _registerService;
			}
		}
		/// <summary>
		/// <code>IPC_PlatformControl Service Data Operations provides CRUD operations on Platform Controls.</code>
		/// </summary>
		public static PlatformControlService PlatformControlService
		{
			get
			{
				if (_platformControlService == null)
				{
					_platformControlService = Intel.Ipc.PlatformControlService.GetInstance(new Service_PlatformControl(_GetService(IPC_ServiceId.IPC_ServiceId_PlatformControl)));
				}
				return _platformControlService;
			}
		}
		/// <summary>
		///The IPC_BitData Service provides various operations for handling bit vectors (arrays of bits) that have been encapsulated in a buffer in memory. This service provides the following four categories of functions:
		///<ul><li>Functions to Create and Destroy IPC_BitData buffers and extract field values that you can use with all BitData function libraries. </li><li>Functions in the libipc_BitData.so/ipc_BitData.dll library to initialize, duplicate, and transform IPC_BitData buffers and extract or set the bit value of buffers. </li><li>Function in the library libipc_BitDataOperations.so/ipc_BitDataOperations.dll to apply arithmetic (addition, multiplication), comparison (less than, greater than), and logical methods to buffers (default little Endian). </li><li>Function in the library libipc_BitDataOperations_BE.so / ipc_BitDataOperations_BE.dll that uses the same methods but with big Endian assumptions. </li><li>p&gt;&amp;gt;&lt;B&gt;Minimum Software Version:&lt;/B&gt; 1.6 </li></ul> 
		/// </summary>
		public static IpcBitDataService BitDataService
		{
			get
			{
				if (_bitDataService == null)
				{
					// The bit data wrapper needs two native services. If either lookup fails,
					// nothing is cached.
					_bitDataService = IpcBitDataService.GetInstance(new Service_BitData(_GetService(IPC_ServiceId.IPC_ServiceId_BitData)),new Service_BitDataOperations(_GetService(IPC_ServiceId.IPC_ServiceId_BitDataOperations)));
				}
				return _bitDataService;
			}
		}
		/// <summary>
		/// <code>IPC_Event Service offers methods to query and manage events. Events are system occurrences that can call management responses.</code>
		/// </summary>
		public static EventService EventService
		{
			get
			{
				if ( _eventService == null )
				{
					_eventService = Intel.Ipc.EventService.GetInstance( new Service_Event(_GetService(IPC_ServiceId.IPC_ServiceId_Event)) );
				}
				return _eventService;
			}
		}
		/// <summary>
		/// <code>IPC_Authorization Service Data Operations provides CRUD operations on Authorization.</code>
		/// </summary>
		public static AuthorizationService AuthorizationService
		{
			get
			{
				if (_authorizationService == null)
				{
					_authorizationService = Intel.Ipc.AuthorizationService.GetInstance(new Service_Authorization(_GetService(IPC_ServiceId.IPC_ServiceId_Authorization)));
				}
				return _authorizationService;
			}
		}
		/// <summary>
		/// <code>IPC_OperationReceipt Service Data Operations provides CRUD operations on OperationReceipts.</code>
		/// </summary>
		public static OperationReceiptService OperationReceiptService
		{
			get
			{
				if (_operationReceiptService == null)
				{
					_operationReceiptService = Intel.Ipc.OperationReceiptService.GetInstance(new Service_OperationReceipt(_GetService(IPC_ServiceId.IPC_ServiceId_OperationReceipt)));
				}
				return _operationReceiptService;
			}
		}
		/// <summary>
		/// The IPC_RunControl Service includes a set of methods that provide run-control access and control to the platform or device.
		/// </summary>
		public static RunControlService RunControlService
		{
			get
			{
				if ( _runControlService == null )
				{
					_runControlService = Intel.Ipc.RunControlService.GetInstance( new Service_RunControl(_GetService(IPC_ServiceId.IPC_ServiceId_RunControl)) );
				}
				return _runControlService;
			}
		}
		/// <summary>
		/// The IPC_Memory Service includes a set of methods that provide memory access and control to the platform or device.
		/// </summary>
		public static MemoryService MemoryService
		{
			get
			{
				if ( _memoryService == null )
				{
					_memoryService = Intel.Ipc.MemoryService.GetInstance( new Service_Memory(_GetService(IPC_ServiceId.IPC_ServiceId_Memory)) );
				}
				return _memoryService;
			}
		}
		/// <summary>
		/// This <code>IpcGeneral</code> class is the entry point for all the <code>System</code> related properties and methods.
		/// </summary>
		public static GeneralService GeneralService
		{
			get
			{
				if ( _generalService == null )
				{
					// The general service is cached here but is not disposed on disconnect.
					// IPC_Disconnect only clears its reference.
					_generalService = Intel.Ipc.GeneralService.GetInstance( new Service_General(_GetService(IPC_ServiceId.IPC_ServiceId_General)) );
				}
				return _generalService;
			}
		}

		/// <summary>
		///  The IPC_Device Service includes a set of discovery methods to accommodate Intel&lt;sup&gt;&amp;reg;&lt;/sup&gt; processors and coprocessors. These include MIC processors and coprocessors.
		/// </summary>
		public static DeviceService DeviceService
		{
			get
			{
				if ( _deviceService == null )
				{
					_deviceService = Intel.Ipc.DeviceService.GetInstance( new Service_Device(_GetService(IPC_ServiceId.IPC_ServiceId_Device)) );
				}
				return _deviceService;
			}
		}
	  /// <summary>
	  /// Picks the 64-bit or 32-bit native entry point from the process pointer size. The same
	  /// split is repeated in every native call below.
	  /// </summary>
	  static private IntPtr _GetService(IPC_ServiceId id)
    {
			IntPtr serviceData = IntPtr.Zero;
			IPC_Error_Codes ret = IPC_Error_Codes.IPC_Error_No_Error;
		  if ( IntPtr.Size == 8 ) 
		  {
				ret = (IPC_Error_Codes)IpcApiAccess_x64.IPC_GetService(id,out serviceData);
		  } 
		  else 
		  {
				ret = (IPC_Error_Codes)IpcApiAccess_x86.IPC_GetService(id,out serviceData);
		  }
			// Util.CheckError handles the returned code before the pointer is used.
			Util.CheckError(ret);
			return serviceData;
    }
		/// <summary>
		///<code>IPC_GetConnectionStatus</code> returns the connection status of the local agent to the remote agent.
		/// </summary>
		public static IPC_ConnectStatus IPC_GetConnectionStatus(out UInt32 errorCode)
		{
			// errorCode is set before the call because an out parameter must be assigned on every
			// path.
			errorCode= 0;
			IPC_ConnectStatus status;
			if ( IntPtr.Size == 8 ) 
		  {
		    errorCode = IpcApiAccess_x64.IPC_GetConnectionStatus(out status);
		  } 
		  else 
		  {
		    errorCode = IpcApiAccess_x86.IPC_GetConnectionStatus(out status);
		  }
			Util.CheckError((IPC_Error_Codes)errorCode);
			return status;
		}

	  public static void IPC_GetAPIVersion(ref IPC_Version fileVersion, out UInt32 headerVersion, out UInt32 errorCode)
    {
			// The native side reads structureSize from the structure, so it must be set before the
			// call. Marshal.SizeOf gives the unmanaged size of the boxed struct.
			fileVersion.structureSize = Marshal.SizeOf((object)fileVersion);
			errorCode = 0;
	    if ( IntPtr.Size == 8 ) 
	    {
	      errorCode = IpcApiAccess_x64.IPC_GetAPIVersion(ref fileVersion, out headerVersion);
	    } 
	    else 
	    {
	      errorCode = IpcApiAccess_x86.IPC_GetAPIVersion(ref fileVersion, out headerVersion);
	    }
			Util.CheckError((IPC_Error_Codes)errorCode);
    }
		/// <summary>
		///<code>connect</code> connects a subsystem, such as a host Intel Platform Debugger (IPD), to the Network Connector(NC) or another instance of the IPC interface in order to provide IPD to IPD communication. This function must always be performed first, before any other calls can be made to the 
		///API.
		/// </summary>
		public static void Connect(string remoteUri)
    {
			IPC_Error_Codes ret = IPC_Error_Codes.IPC_Error_No_Error;
	    if ( IntPtr.Size == 8 ) 
	    {
		    ret = (IPC_Error_Codes)IpcApiAccess_x64.IPC_Connect(remoteUri);
	    } 
	    else 
	    {
		    ret = (IPC_Error_Codes)IpcApiAccess_x86.IPC_Connect(remoteUri);
	    }

			// The error check runs after the native call on either pointer size.
			Util.CheckError(ret);
		}
		/// <summary>
		///<code>IPC_Disconnect</code> destroys all connection structures to a server. This API must always be called last, to deallocate any remaining associated resources prior to performing a call to the shutdown API.
		/// </summary>
		public static UInt32 IPC_Disconnect()
		{
			UInt32 status = 0;
	    if ( IntPtr.Size == 8 ) 
	    {
		    // The native disconnect status is returned as is and is not checked, so cleanup below
		    // always runs.
		    status = IpcApiAccess_x64.IPC_Disconnect();
	    } 
	    else 
	    {
		    status = IpcApiAccess_x86.IPC_Disconnect();
	    }

			// The general service has no Dispose call here. Only its cached reference is dropped.
			_generalService = null;
			// Each service is disposed and set to null, so the getters fetch fresh native services
			// after the next Connect.
			if ( _deviceService != null )
			{
				_deviceService.Dispose();
				_deviceService = null;
			}
			if ( _memoryService != null )
			{
				_memoryService.Dispose();
				_memoryService = null;
			}
			if ( _runControlService != null )
			{
				_runControlService.Dispose();
				_runControlService = null;
			}
			if ( _operationReceiptService != null )
			{
				_operationReceiptService.Dispose();
				_operationReceiptService = null;
			}
			if ( _authorizationService != null)
			{
				_authorizationService.Dispose();
				_authorizationService = null;
			}
			if ( _eventService != null)
			{
				_eventService.Dispose();
				_eventService = null;
			}
			if (_platformControlService!=null)
			{
				_platformControlService.Dispose();
				_platformControlService = null;
			}
			if(_registerService!=null)
			{
				_registerService.Dispose();
				_registerService = null;
			}
			if(_jtagConfigurationService!=null)
			{
				_jtagConfigurationService.Dispose();
				_jtagConfigurationService = null;
			}
			if(_interfacePortService!=null)
			{
				_interfacePortService.Dispose();
				_interfacePortService = null;
			}
			// Disposing the bit data wrapper also clears its own singleton, so both caches are
			// reset together.
			if(_bitDataService!=null)
			{
				_bitDataService.Dispose();
				_bitDataService = null;
			}
		  if(_i2cAccessService!=null)
		  {
				_i2cAccessService.Dispose();
				_i2cAccessService = null;
		  }
		  if(_jtagAccessService!=null)
		  {
				_jtagAccessService.Dispose();
				_jtagAccessService = null;
		  }
		  return status;
		}

		/// <summary>
		///This function informs whether the remote agent is operating in the same process as the local agent.
		/// </summary>
		public static bool ConnectInSameProcess()
    {
			Int32 same= 0;
			IPC_Error_Codes ret = IPC_Error_Codes.IPC_Error_No_Error;
	    if ( IntPtr.Size == 8 ) 
	    {
				ret = (IPC_Error_Codes)IpcApiAccess_x64.IPC_ConnectInSameProcess(out same);
	    } 
	    else 
	    {
				ret = (IPC_Error_Codes)IpcApiAccess_x86.IPC_ConnectInSameProcess(out same);
	    }

			Util.CheckError(ret);
			// Only a value of exactly 1 counts as the same process.
			return same== 1;
    }
		/// <summary>
		///The <code>IPC_GetLastErrorMessage</code> function gets a string version of the most recent error that the API encountered.
		/// </summary>
		public static string GetLastErrorMessage(IPC_Error_Codes errorCode)
		{
			IntPtr ptr = IntPtr.Zero;
	    if ( IntPtr.Size == 8 ) 
	    {
		    ptr = IpcApiAccess_x64.IPC_GetLastErrorMessage((uint)errorCode);
			  // The native string is copied into a managed ANSI string. The pointer itself is not
			  // freed here.
			  return Marshal.PtrToStringAnsi(ptr);
	    } 

		  ptr = IpcApiAccess_x86.IPC_GetLastErrorMessage((uint)errorCode);
		  return Marshal.PtrToStringAnsi(ptr);
		}
	}
}
