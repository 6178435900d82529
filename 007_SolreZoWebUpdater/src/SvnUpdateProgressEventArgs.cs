namespace SolreZo.WebUpdater {
    using System;

    /// <summary>
    /// Raised by SvnUpdateAccess with the bytes transferred so far out of the expected total.
    /// </summary>
    public class SvnUpdateProgressEventArgs : EventArgs {

        private readonly string _message;
        private readonly long _progress;
        private readonly long _totalProgress;

        public string Message { get { return _message; } }
        public long Progress { get { return _progress; } }
        public long TotalProgress { get { return _totalProgress; } }

        public SvnUpdateProgressEventArgs(string message, long progress, long totalProgress) {
            _message = message;
            _progress = progress;
            _totalProgress = totalProgress;
        }
    }
}
