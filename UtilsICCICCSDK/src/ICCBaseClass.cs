using System;
using System.Runtime.InteropServices;

namespace UtilsICC.ICCSDK
{
    /// <summary>
    /// One ICC SDK command: RunICCSDKCommand calls the SDK and leaves the outcome in Status, with the
    /// SDK's message for its status code in ErrorString.
    /// </summary>
    public abstract class ICCBaseClass
    {
        public ICC_Status Status { get; protected set; }

        public string ErrorString { get; protected set; }

        public IntPtr ErrorStringPointer { get; protected set; }

        public abstract void RunICCSDKCommand();

        /// <summary>
        /// Takes the SDK's message for the status code; as for the MPHY settings, the command
        /// succeeded when that message contains "Success".
        /// </summary>
        protected void SetResult(uint status)
        {
            ErrorStringPointer = ICCWrapper.GetErrorStringByCode(status);
            ErrorString = Marshal.PtrToStringAnsi(ErrorStringPointer);
            Status = ErrorString != null && ErrorString.Contains("Success") ? ICC_Status.SUCCESS : ICC_Status.Failed;
        }
    }
}
