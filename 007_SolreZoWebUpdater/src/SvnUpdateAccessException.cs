namespace SolreZo.WebUpdater {
    using System;

    /// <summary>
    /// An update step failed; the message names the step, the inner exception tells why.
    /// </summary>
    public class SvnUpdateAccessException : Exception {

        public SvnUpdateAccessException(string message, Exception innerException)
            : base(message, innerException) {
        }
    }
}
