using System.ComponentModel;
using System.Windows.Controls;

namespace SyveTor.Controls
{
    /// <summary>
    /// Button that runs its work on a BackgroundWorker: the Click handlers attach DoWork and
    /// RunWorkerCompleted and set BgWorkerArgument, then the worker starts. While it runs the
    /// button is disabled and shows the reported progress after its caption.
    /// </summary>
    public class ProgressButton : Button
    {
        private readonly BackgroundWorker _worker;

        /// <summary>
        /// The caption while the worker runs; null when idle.
        /// </summary>
        private object _caption;

        public ProgressButton()
        {
            // The callers' work reports progress and checks CancellationPending, so both must be
            // supported or ReportProgress throws.
            _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            _worker.ProgressChanged += OnWorkerProgressChanged;
            // Attached before any caller's handler, so the callers' completed handlers see the
            // button restored and may disable it again.
            _worker.RunWorkerCompleted += OnWorkerCompleted;
        }

        /// <summary>
        /// Handlers get the BackgroundWorker as sender and BgWorkerArgument as e.Argument.
        /// </summary>
        public event DoWorkEventHandler DoWork
        {
            add { _worker.DoWork += value; }
            remove { _worker.DoWork -= value; }
        }

        public event RunWorkerCompletedEventHandler RunWorkerCompleted
        {
            add { _worker.RunWorkerCompleted += value; }
            remove { _worker.RunWorkerCompleted -= value; }
        }

        public object BgWorkerArgument { get; set; }

        public bool IsBusy
        {
            get { return _worker.IsBusy; }
        }

        public void CancelAsync()
        {
            _worker.CancelAsync();
        }

        /// <summary>
        /// Click runs first, so the handlers can attach the work; a click while the worker still
        /// runs starts nothing.
        /// </summary>
        protected override void OnClick()
        {
            if (_worker.IsBusy)
            {
                return;
            }
            base.OnClick();
            _caption = Content;
            IsEnabled = false;
            _worker.RunWorkerAsync(BgWorkerArgument);
        }

        private void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Content = string.Format("{0} ({1} %)", _caption, e.ProgressPercentage);
        }

        private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Content = _caption;
            _caption = null;
            IsEnabled = true;
        }
    }
}
