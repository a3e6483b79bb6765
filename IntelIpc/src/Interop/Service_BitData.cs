using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Intel.Ipc.Interop
{
    // This file contains the Service_BitData class declaration.
    // Services support IPCAPI_Services interface, see IpcService.cs for details.
    // This file has been auto-generated.
    internal class Service_BitData
    {
        /// <summary>
        /// Please see <see cref="IPC_CreateBitData"/> for details.
        /// </summary> 
        public CreateDelegate Create;
        /// <summary>
        /// Please see <see cref="IPC_CreateBitDataFromRawBits"/> for details.
        /// </summary> 
        public CreateFromRawBitsDelegate CreateFromRawBits;
        /// <summary>
        /// Please see <see cref="IPC_CreateBitDataFromString"/> for details.
        /// </summary> 
        public CreateFromStringDelegate CreateFromString;
        /// <summary>
        /// Please see <see cref="IPC_CopyBitData"/> for details.
        /// </summary> 
        public CopyDelegate Copy;
        /// <summary>
        /// Please see <see cref="IPC_DestroyBitData"/> for details.
        /// </summary> 
        public DestroyDelegate Destroy;
        /// <summary>
        /// Please see <see cref="IPC_DestroyManyBitData"/> for details.
        /// </summary> 
        public DestroyManyBitDataDelegate DestroyManyBitData;
        /// <summary>
        /// Please see <see cref="IPC_Extract"/> for details.
        /// </summary> 
        public ExtractDelegate Extract;
        /// <summary>
        /// Please see <see cref="IPC_ExtractAsBitData"/> for details.
        /// </summary> 
        public ExtractAsBitDataDelegate ExtractAsBitData;
        /// <summary>
        /// Please see <see cref="IPC_ExtractAsRawBits"/> for details.
        /// </summary> 
        public ExtractAsRawBitsDelegate ExtractAsRawBits;
        /// <summary>
        /// Please see <see cref="IPC_ToUInt64"/> for details.
        /// </summary> 
        public ToUInt64Delegate ToUInt64;
        /// <summary>
        /// Please see <see cref="IPC_ToUInt32"/> for details.
        /// </summary> 
        public ToUInt32Delegate ToUInt32;
        /// <summary>
        /// Please see <see cref="IPC_ToUInt16"/> for details.
        /// </summary> 
        public ToUInt16Delegate ToUInt16;
        /// <summary>
        /// Please see <see cref="IPC_ToUInt8"/> for details.
        /// </summary> 
        public ToUInt8Delegate ToUInt8;
        /// <summary>
        /// Please see <see cref="IPC_StartBitData"/> for details.
        /// </summary> 
        public InitBitDataDelegate InitBitData;
        /// <summary>
        /// Please see <see cref="IPC_StartBitDataArray"/> for details.
        /// </summary> 
        public InitBitDataArrayDelegate InitBitDataArray;
        /// <summary>
        /// Please see <see cref="IPC_CreateBitData"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes CreateDelegate(out IPC_BitData bitData, [In] uint bitSize, [In] ulong value);
        /// <summary>
        /// Please see <see cref="IPC_CreateBitDataFromRawBits"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes CreateFromRawBitsDelegate([Out] [In] ref IPC_BitData bitData, [In] uint bitSize, [In] IntPtr rawData, [In] uint numBytes);
        /// <summary>
        /// Please see <see cref="IPC_CreateBitDataFromString"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes CreateFromStringDelegate([Out] [In] ref IPC_BitData bitData, [In] StringBuilder str);
        /// <summary>
        /// Please see <see cref="IPC_CopyBitData"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes CopyDelegate([Out] [In] ref IPC_BitData bitData, [Out] [In] ref IPC_BitData copiedBitData);
        /// <summary>
        /// Please see <see cref="IPC_DestroyBitData"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes DestroyDelegate([Out] [In] ref IPC_BitData bitData);
        /// <summary>
        /// Please see <see cref="IPC_DestroyManyBitData"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes DestroyManyBitDataDelegate([In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] IPC_BitData[] items, [In] uint numItems);
        /// <summary>
        /// Please see <see cref="IPC_Extract"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes ExtractDelegate([Out] [In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, [Out] [In] ref ulong value);
        /// <summary>
        /// Please see <see cref="IPC_ExtractAsBitData"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes ExtractAsBitDataDelegate([Out] [In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, out IPC_BitData value);
        /// <summary>
        /// Please see <see cref="IPC_ExtractAsRawBits"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes ExtractAsRawBitsDelegate([Out] [In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, IntPtr ptr, [In] int numBytes);
        /// <summary>
        /// Please see <see cref="IPC_ToUInt64"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes ToUInt64Delegate([Out] [In] ref IPC_BitData bitData, [In] uint bitOffset, out ulong value);
        /// <summary>
        /// Please see <see cref="IPC_ToUInt32"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes ToUInt32Delegate([Out] [In] ref IPC_BitData bitData, [In] uint bitOffset, out uint value);
        /// <summary>
        /// Please see <see cref="IPC_ToUInt16"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes ToUInt16Delegate([Out] [In] ref IPC_BitData bitData, [In] uint bitOffset, out ushort value);
        /// <summary>
        /// Please see <see cref="IPC_ToUInt8"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes ToUInt8Delegate([Out] [In] ref IPC_BitData bitData, [In] uint bitOffset, out byte value);
        /// <summary>
        /// Please see <see cref="IPC_StartBitData"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes InitBitDataDelegate([Out] [In] ref IPC_BitData bitData, [In] uint size);
        /// <summary>
        /// Please see <see cref="IPC_StartBitDataArray"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes InitBitDataArrayDelegate([Out] [In] IntPtr bitData, [In] uint numBitData, [In] uint size);
        /// <summary>
        /// Instantiates the <see cref="Service_BitData"/> class.
        /// </summary>
        /// <param name="service">
        /// The instance of the service to access.
        /// </param>    
        public Service_BitData(IntPtr service)
        {
            // The service pointer must address a native table laid out exactly as
            // IPCAPI_Service_BitData. The copy is taken once, so every delegate below comes from
            // the same snapshot of the table.
            IPCAPI_Service_BitData serviceBitData
                = (IPCAPI_Service_BitData)Marshal.PtrToStructure(service, typeof(IPCAPI_Service_BitData));

            // Create hands back a new native IPC_BitData through an out parameter. The caller owns
            // it and releases it with Destroy or DestroyManyBitData.
            Create = (CreateDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.CreatePointer,
                typeof(CreateDelegate));               
            // rawData and numBytes describe unmanaged memory that the caller must keep valid for
            // the length of the call. For example, bitSize 12 needs at least 2 bytes.
            CreateFromRawBits = (CreateFromRawBitsDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.CreateFromRawBitsPointer,
                typeof(CreateFromRawBitsDelegate));               
            CreateFromString = (CreateFromStringDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.CreateFromStringPointer,
                typeof(CreateFromStringDelegate));               
            // Both arguments pass by ref. The first is the source and the second receives the
            // copy, which then needs its own Destroy.
            Copy = (CopyDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.CopyPointer,
                typeof(CopyDelegate));               
            Destroy = (DestroyDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.DestroyPointer,
                typeof(DestroyDelegate));               
            // DestroyManyBitData marshals the array with SizeParamIndex = 1, so numItems sets how
            // many elements are passed. It must not exceed items.Length.
            DestroyManyBitData = (DestroyManyBitDataDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.DestroyManyBitDataPointer,
                typeof(DestroyManyBitDataDelegate));               
            // Extract reads bitSize bits starting at bitOffset into a ulong. For example, offset 4
            // and size 8 take bits 4 through 11.
            Extract = (ExtractDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.ExtractPointer,
                typeof(ExtractDelegate));               
            ExtractAsBitData = (ExtractAsBitDataDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.ExtractAsBitDataPointer,
                typeof(ExtractAsBitDataDelegate));               
            // ptr must point to a caller-allocated buffer of numBytes bytes. numBytes is an int
            // here, unlike the uint counts used elsewhere.
            ExtractAsRawBits = (ExtractAsRawBitsDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.ExtractAsRawBitsPointer,
                typeof(ExtractAsRawBitsDelegate));               
            ToUInt64 = (ToUInt64Delegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.ToUInt64Pointer,
                typeof(ToUInt64Delegate));               
            // ToUInt16 is bound before ToUInt32, while the fields are declared the other way
            // round. Each pointer field is read by name, so this order has no effect.
            ToUInt16 = (ToUInt16Delegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.ToUInt16Pointer,
                typeof(ToUInt16Delegate));               
            ToUInt32 = (ToUInt32Delegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.ToUInt32Pointer,
                typeof(ToUInt32Delegate));               
            ToUInt8 = (ToUInt8Delegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.ToUInt8Pointer,
                typeof(ToUInt8Delegate));               
            // InitBitData prepares an existing IPC_BitData of the given size, passed by ref so the
            // native side can write into the managed copy.
            InitBitData = (InitBitDataDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.InitBitDataPointer,
                typeof(InitBitDataDelegate));               
            // InitBitDataArray takes a raw IntPtr. The caller must supply contiguous memory for
            // numBitData IPC_BitData structures, each initialised to size.
            InitBitDataArray = (InitBitDataArrayDelegate)Marshal.GetDelegateForFunctionPointer(serviceBitData.InitBitDataArrayPointer,
                typeof(InitBitDataArrayDelegate));               

        }
    }
}
