using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Intel.Ipc.Interop
{
    // This file contains the Service_Authorization class declaration.
    // Services support IPCAPI_Services interface, see IpcService.cs for details.
    // This file has been auto-generated.
    internal class Service_Authorization
    {
        /// <summary>
        /// Please see <see cref="IPC_SetCredentials"/> for details.
        /// </summary> 
        public SetCredentialsDelegate SetCredentials;
        /// <summary>
        /// Please see <see cref="IPC_ClearCredentials"/> for details.
        /// </summary> 
        public ClearCredentialsDelegate ClearCredentials;
        /// <summary>
        /// Please see <see cref="IPC_GetNumAuthorizationLevels"/> for details.
        /// </summary> 
        public GetNumAuthorizationLevelsDelegate GetNumAuthorizationLevels;
        /// <summary>
        /// Please see <see cref="IPC_GetAuthorizationLevels"/> for details.
        /// </summary> 
        public GetAuthorizationLevelsDelegate GetAuthorizationLevels;
        /// <summary>
        /// Please see <see cref="IPC_QueryAuthorizationLevel"/> for details.
        /// </summary> 
        public QueryAuthorizationLevelDelegate QueryAuthorizationLevel;
        /// <summary>
        /// Please see <see cref="IPC_Authorize"/> for details.
        /// </summary> 
        public AuthorizeDelegate Authorize;
        /// <summary>
        /// Please see <see cref="IPC_HasCredentials"/> for details.
        /// </summary> 
        public HasCredentialsDelegate HasCredentials;
        /// <summary>
        /// Please see <see cref="IPC_SetCredentials"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes SetCredentialsDelegate([In] StringBuilder username, [Out] [In] StringBuilder password);
        /// <summary>
        /// Please see <see cref="IPC_ClearCredentials"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes ClearCredentialsDelegate();
        /// <summary>
        /// Please see <see cref="IPC_GetNumAuthorizationLevels"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes GetNumAuthorizationLevelsDelegate([In] uint deviceId, out uint numLevelNames);
        /// <summary>
        /// Please see <see cref="IPC_GetAuthorizationLevels"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes GetAuthorizationLevelsDelegate([In] uint deviceId, [In] uint numLevelNames, [Out] StringBuilder[] names);
        /// <summary>
        /// Please see <see cref="IPC_QueryAuthorizationLevel"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes QueryAuthorizationLevelDelegate([In] uint deviceId, [Out] StringBuilder levelName);
        /// <summary>
        /// Please see <see cref="IPC_Authorize"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes AuthorizeDelegate([In] uint deviceId, [In] StringBuilder levelName);
        /// <summary>
        /// Please see <see cref="IPC_HasCredentials"/> for details.
        /// </summary>    
        public delegate IPC_Error_Codes HasCredentialsDelegate(out IPC_BOOL hasCredentials);
        /// <summary>
        /// Instantiates the <see cref="Service_Authorization"/> class.
        /// </summary>
        /// <param name="service">
        /// The instance of the service to access.
        /// </param>    
        public Service_Authorization(IntPtr service)
        {
            // The service pointer must address a native table laid out exactly as
            // IPCAPI_Service_Authorization; the structure is copied once here, so later changes to
            // the native table are not seen by this instance.
            IPCAPI_Service_Authorization serviceAuthorization
                = (IPCAPI_Service_Authorization)Marshal.PtrToStructure(service, typeof(IPCAPI_Service_Authorization));

            // Each delegate is bound once at construction. A null entry in the table makes
            // GetDelegateForFunctionPointer throw, so the constructor fails as a whole rather than
            // leaving some members unbound.
            SetCredentials = (SetCredentialsDelegate)Marshal.GetDelegateForFunctionPointer(serviceAuthorization.SetCredentialsPointer,
                typeof(SetCredentialsDelegate));               
            // The delegate signature must match the native calling convention and parameters
            // exactly; a mismatch is not detected here and only shows up as stack or data
            // corruption at call time.
            ClearCredentials = (ClearCredentialsDelegate)Marshal.GetDelegateForFunctionPointer(serviceAuthorization.ClearCredentialsPointer,
                typeof(ClearCredentialsDelegate));               
            GetNumAuthorizationLevels = (GetNumAuthorizationLevelsDelegate)Marshal.GetDelegateForFunctionPointer(serviceAuthorization.GetNumAuthorizationLevelsPointer,
                typeof(GetNumAuthorizationLevelsDelegate));               
            // The names array is marshaled out, so the caller must size it to numLevelNames and
            // give each StringBuilder enough capacity before calling.
            GetAuthorizationLevels = (GetAuthorizationLevelsDelegate)Marshal.GetDelegateForFunctionPointer(serviceAuthorization.GetAuthorizationLevelsPointer,
                typeof(GetAuthorizationLevelsDelegate));               
            QueryAuthorizationLevel = (QueryAuthorizationLevelDelegate)Marshal.GetDelegateForFunctionPointer(serviceAuthorization.QueryAuthorizationLevelPointer,
                typeof(QueryAuthorizationLevelDelegate));               
            Authorize = (AuthorizeDelegate)Marshal.GetDelegateForFunctionPointer(serviceAuthorization.AuthorizePointer,
                typeof(AuthorizeDelegate));               
            // HasCredentials returns IPC_BOOL rather than bool so the native value's width and
            // meaning are kept as the library defines them.
            HasCredentials = (HasCredentialsDelegate)Marshal.GetDelegateForFunctionPointer(serviceAuthorization.HasCredentialsPointer,
                typeof(HasCredentialsDelegate));               

        }
    }
}
