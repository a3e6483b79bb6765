// Stand-in for Windows.Foundation.IAsyncOperation (WinRT, not served): an operation that ends with a
// result, backed by a task.
using System;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public delegate void AsyncOperationCompletedHandler<TResult>(IAsyncOperation<TResult> asyncInfo, AsyncStatus asyncStatus);

    public interface IAsyncOperation<TResult>
    {
        AsyncStatus Status { get; }
        Exception ErrorCode { get; }
        AsyncOperationCompletedHandler<TResult> Completed { get; set; }
        TResult GetResults();
        void Cancel();
        Task<TResult> Task { get; }
    }

    internal sealed class TaskAsyncOperation<TResult> : IAsyncOperation<TResult>
    {
        private AsyncOperationCompletedHandler<TResult> _completed;

        public TaskAsyncOperation(Task<TResult> task)
        {
            Task = task;
        }

        public Task<TResult> Task { get; private set; }

        public AsyncStatus Status
        {
            get
            {
                if (Task.IsCanceled) return AsyncStatus.Canceled;
                if (Task.IsFaulted) return AsyncStatus.Error;
                return Task.IsCompleted ? AsyncStatus.Completed : AsyncStatus.Started;
            }
        }

        public Exception ErrorCode
        {
            get { return Task.Exception == null ? null : Task.Exception.InnerException; }
        }

        /// <summary>
        /// Set after the operation ended, the handler runs at once.
        /// </summary>
        public AsyncOperationCompletedHandler<TResult> Completed
        {
            get { return _completed; }
            set
            {
                _completed = value;
                Task.ContinueWith(t => value(this, Status));
            }
        }

        public TResult GetResults()
        {
            return Task.Result;
        }

        public void Cancel()
        {
        }
    }
}
