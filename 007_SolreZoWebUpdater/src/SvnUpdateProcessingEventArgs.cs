namespace SolreZo.WebUpdater {
    using System;

    /// <summary>
    /// Raised by SvnUpdateAccess while it works; setting Cancel stops the running action.
    /// </summary>
    public class SvnUpdateProcessingEventArgs : EventArgs {

        private readonly string _message;

        public string Message { get { return _message; } }
        public bool Cancel { get; set; }

        public SvnUpdateProcessingEventArgs(string message) {
            _message = message;
        }
    }
}
