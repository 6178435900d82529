using System;

namespace SyveTor.Tools
{
    /// <summary>
    /// Use to raise exception on licensing errors.
    /// </summary>
    public class LicensingException : Exception
    {
        #region Variables

        /// <summary>
        /// Name of the failing method. It is only stored and is not part of Message.
        /// </summary>
        private readonly string _function;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LicensingException"/> class.
        /// </summary>
        /// <param name="func">The function in which error happens.</param>
        /// <param name="mess">Details to error.</param>
        /// <param name="inner">Inner exception</param>
        public LicensingException(string func, string mess, Exception inner)
            : base(mess, inner)
        {
            _function = func;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicensingException"/> class.
        /// </summary>
        /// <param name="func">The function in which error happens.</param>
        /// <param name="mess">Details to error.</param>
        public LicensingException(string func, string mess)
            : base(mess)
        {
            _function = func;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Private, so callers cannot read it. Only a debugger or reflection can see it.
        /// </summary>
        private string Function { get { return _function; } }

        #endregion
    }
}
