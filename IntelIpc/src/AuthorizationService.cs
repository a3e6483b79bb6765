using System;
using System.Text;
using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    /// <summary>
    /// Connect to an IPC device with credentials
    /// Definition of a class C# of the serice Authorization
    /// </summary>
    public class AuthorizationService : IDisposable
    {
        /// <summary>
        /// Underlying Authorization service
        /// </summary>
        private Service_Authorization _service;

        /// <summary>
        /// Constructor
        /// </summary>
        private AuthorizationService(Service_Authorization service)
        {
            // Every public method forwards to this service, and each one passes the returned error
            // code to Util.CheckError before it returns.
            _service = service;
        }      

        //A reference to an unique instance of the serivce
        private static volatile AuthorizationService serviceInstance;

        /// <summary>
        /// Get a new instance of the service
        /// </summary>
        /// <param name="service">An instance of Service_Authorization interface</param>
        /// <returns>A new instance of the service</returns> 
        internal static AuthorizationService GetInstance(Service_Authorization service)
        {
            // Only the first call creates the wrapper. Later calls return that same instance and
            // ignore their argument until Dispose clears the cached reference.
            if (serviceInstance == null)
            {
                serviceInstance = new AuthorizationService(service);
            }
            return serviceInstance;
        }

        /// <summary>
        /// Set the userName/password of the authorized user to authorize for secure access 
        /// </summary>
        /// <param name="username">User name</param>
        /// <param name="password">User password</param>
        public void SetCredentials(string username, string password)
        {
            // Both strings are wrapped in StringBuilder objects, which is the form the native call
            // takes.
            IPC_Error_Codes retVal = _service.SetCredentials(new StringBuilder(username),
                                                 new StringBuilder(password));

            // A failed call does not return a value. Callers learn about it only through
            // Util.CheckError.
            Util.CheckError(retVal);
        }

        /// <summary>
        /// Clear the userName/password of the authorized user
        /// </summary>
        public void ClearCredentials()
        {
            IPC_Error_Codes retVal = _service.ClearCredentials();

            Util.CheckError(retVal);
        }

        /// <summary>
        /// Get the number of authorization levels for access to device
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <returns>Number of authorization levels</returns>
        public int GetNumAuthorizationLevels(UInt32 deviceId)
        {
            UInt32 retNumLevelNames = 0;

            // The native call fills the count through an out parameter. The value starts at zero
            // so the local is assigned before the call.
            IPC_Error_Codes retVal = _service.GetNumAuthorizationLevels(deviceId, out retNumLevelNames);
            Util.CheckError(retVal);
            return (int)retNumLevelNames;
        }

        /// <summary>
        /// Get the list of authorization levels for access to device
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <param name="numLevelNamess">Number of authorization level names</param>
        /// <returns>Return list of authorization levels</returns>
        public string[] GetAuthorizationLevels(UInt32 deviceId, UInt32 numLevelNamess)
        {
            // The caller chooses the array length, usually from GetNumAuthorizationLevels. A
            // length of zero still makes the native call and returns an empty array.
            StringBuilder [] levelNames = new StringBuilder [numLevelNamess];

            for (int i = 0;  i < levelNames.Length; i++)
            {
                // Each buffer starts with a capacity of 64 characters for the native side to write
                // a level name into.
                levelNames[i] = new StringBuilder(Consts.IPC_AUTH_MAX_LEVEL_LENGTH);
            }
               
            IPC_Error_Codes retVal = _service.GetAuthorizationLevels(deviceId, numLevelNamess, levelNames);
            Util.CheckError(retVal);

            string[] names = new string[levelNames.Length];
            // The names are copied into plain strings, so callers never hold the buffers that were
            // passed to native code.
            for (int i = 0; i < levelNames.Length; i++)
            {
                names[i] = levelNames[i].ToString();
             }

            return names;
        }

        /// <summary>
        /// Query the level that is currently authorized for access to device
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <returns>Name of the currently authorized level</returns>
        public String QueryAuthorizationLevel(UInt32 deviceId)
        {
            // This buffer also starts with a capacity of 64 characters to receive the level name.
            StringBuilder levelName = new StringBuilder(Consts.IPC_AUTH_MAX_LEVEL_LENGTH);

            IPC_Error_Codes retVal = _service.QueryAuthorizationLevel(deviceId, levelName);
            Util.CheckError(retVal);
            return levelName.ToString();
        }

        /// <summary>
        /// Authorize an access level to device based on credentials
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <param name="levelName">Level name</param>
        /// <returns>Name of the authorized level</returns>
        public String Authorize(UInt32 deviceId, String levelName)
        {
            // The builder starts with the requested level name. The native call may write into it,
            // and the method returns whatever the builder holds after the call, which can differ
            // from levelName.
            StringBuilder levelToAuthorized = new StringBuilder(levelName, Consts.IPC_AUTH_MAX_LEVEL_LENGTH);

            IPC_Error_Codes retVal = _service.Authorize(deviceId, levelToAuthorized);
            Util.CheckError(retVal);

            return levelToAuthorized.ToString();
        }

        /// <summary>
        /// Determine whether credentials are currently available for use in authorization
        /// </summary>
        /// <returns>TRUE if credentials are available</returns>
        public Boolean HasCredentials()
        {
            IPC_BOOL hasCredentials;
            IPC_Error_Codes retVal = _service.HasCredentials(out hasCredentials);
            Util.CheckError(retVal);
            // Any nonzero IPC_BOOL value counts as true.
            if(hasCredentials == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Free the service resources  
        /// </summary>
        public void Dispose()
        {
            // This only clears the cached instance. The next GetInstance call builds a new wrapper
            // around whatever service it is given.
            serviceInstance = null;
        }
    }
}
