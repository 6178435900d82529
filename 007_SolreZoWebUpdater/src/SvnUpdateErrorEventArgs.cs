namespace SolreZo.WebUpdater {
    using System;

    /// <summary>
    /// Raised by SvnUpdateAccess when a step fails; setting Cancel stops the running action.
    /// </summary>
    public class SvnUpdateErrorEventArgs : EventArgs {

        private readonly string _message;
        private readonly Exception _exception;

        public string Message { get { return _message; } }
        public Exception Exception { get { return _exception; } }
        public bool Cancel { get; set; }

        public SvnUpdateErrorEventArgs(string message, Exception exception) {
            _message = message;
            _exception = exception;
        }
    }
}
