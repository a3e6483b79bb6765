// Stand-in for System.ServiceProcess (see ServiceController.cs): WaitForStatus ran out of time.
namespace System.ServiceProcess
{
    public class TimeoutException : SystemException
    {
        public TimeoutException(string message)
            : base(message)
        {
        }
    }
}
