using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// A small dialog that runs a piece of work on a background worker while it shows a moving
    /// progress bar, and closes itself when the work ends. The work gets the worker (which
    /// supports cancellation), its DoWork arguments and the caller's arguments. An exception
    /// thrown by the work is kept in ExceptionCaught. The Cancel button (when shown) asks the
    /// work to stop; the window then closes with DialogResult.Cancel once the work returns.
    /// When the window is not cancellable, the user cannot close it before the work ends.
    /// </summary>
    public class ProgressWindow : BaseForm
    {
        private readonly Action<BackgroundWorker, DoWorkEventArgs, object[]> _work;
        private readonly object[] _args;
        private readonly bool _isCancellable;
        private readonly BackgroundWorker _worker = new BackgroundWorker { WorkerSupportsCancellation = true, WorkerReportsProgress = true };
        private bool _done;

        public ProgressWindow(Action<BackgroundWorker, DoWorkEventArgs, object[]> work, object[] args, string title, string text,
            bool cancelButton, bool isCancellable)
        {
            _work = work ?? throw new ArgumentNullException(nameof(work));
            _args = args;
            _isCancellable = isCancellable;

            Text = title ?? string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, cancelButton ? 110 : 76);
            Controls.Add(new Label { Text = text ?? string.Empty, Location = new Point(12, 12), Size = new Size(336, 28) });
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 44), Size = new Size(336, 18) });
            if (cancelButton)
            {
                var cancel = new AMT_OuterButton { Text = "Cancel", Location = new Point(273, 76), Size = new Size(75, 24) };
                cancel.Click += (s, e) => { cancel.Enabled = false; _worker.CancelAsync(); };
                Controls.Add(cancel);
            }

            _worker.DoWork += (s, e) =>
            {
                _work(_worker, e, _args);
                if (_worker.CancellationPending)
                {
                    e.Cancel = true;
                }
            };
            _worker.RunWorkerCompleted += (s, e) =>
            {
                _done = true;
                ExceptionCaught = e.Error;
                DialogResult = e.Error == null && !e.Cancelled && !_worker.CancellationPending ? DialogResult.OK : DialogResult.Cancel;
                Close();
            };
            Shown += (s, e) => _worker.RunWorkerAsync();
        }

        /// <summary>Runs work given as any delegate taking (BackgroundWorker, DoWorkEventArgs, object[]).</summary>
        public ProgressWindow(Delegate work, object[] args, string title, string text, bool cancelButton, bool isCancellable)
            : this(Wrap(work), args, title, text, cancelButton, isCancellable)
        {
        }

        /// <summary>The exception the work threw, or null.</summary>
        public Exception ExceptionCaught { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_done)
            {
                if (_isCancellable)
                {
                    _worker.CancelAsync();
                }
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _worker.Dispose();
            }
            base.Dispose(disposing);
        }

        private static Action<BackgroundWorker, DoWorkEventArgs, object[]> Wrap(Delegate work)
        {
            if (work == null)
            {
                throw new ArgumentNullException(nameof(work));
            }
            return (worker, e, args) =>
            {
                try
                {
                    work.DynamicInvoke(worker, e, args);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }
            };
        }
    }
}
