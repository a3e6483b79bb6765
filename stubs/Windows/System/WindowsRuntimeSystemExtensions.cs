// Stand-in for System.WindowsRuntimeSystemExtensions (System.Runtime.WindowsRuntime, not served
// here): awaiting a WinRT operation and turning it into a task.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Windows.Foundation;

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this IAsyncOperation<TResult> operation)
        {
            return operation.Task.GetAwaiter();
        }

        public static Task<TResult> AsTask<TResult>(this IAsyncOperation<TResult> operation)
        {
            return operation.Task;
        }
    }
}
