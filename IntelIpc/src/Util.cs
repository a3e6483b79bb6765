using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    static class Util
    {
        /// <summary>
        /// Any code other than IPC_Error_No_Error throws, with the message looked up for that code.
        /// </summary>
        internal static void CheckError(IPC_Error_Codes errorCode)
        {
            if (errorCode != IPC_Error_Codes.IPC_Error_No_Error)
            {
                throw new IpcException(string.Format("IPC returned error: {0}", IpcConnection.GetLastErrorMessage(errorCode)));
            }
        }
    }
}
