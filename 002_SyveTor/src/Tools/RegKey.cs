namespace SyveTor.Tools
{
    using System.ComponentModel;

    using Microsoft.Win32;

    /// <summary>
    /// A wrapper class around the built-in Microsoft.Win32.RegistryKey
    /// class to enable ease of use for enumerating &amp; retrieving registry entries
    /// from C#.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RegKey
    {
        /// <summary>
        /// The embedded registrykey object this instance is wrapping.
        /// </summary>
        private readonly RegistryKey regKey;

        /// <summary>
        /// Fixed at construction and handed on to every subkey opened through this instance.
        /// </summary>
        private readonly bool writable;

        /// <summary>
        /// Initializes a new instance of the RegKey class.
        /// </summary>
        /// <param name="_regKey">The RegistryKey to use for initialization.</param>
        /// <param name="_writable">A value indicating whether write operations should be allowed on the underlying key.</param>
        internal RegKey(RegistryKey _regKey, bool _writable)
        {
            this.regKey = _regKey;
            this.writable = _writable;
        }

        /// <summary>
        /// Opens the subkey as specified in the parameters, either as read-only or writable.
        /// </summary>
        /// <param name="name">The name of the subkey to open.</param>
        /// <returns>The newly opened subkey.</returns>
        public RegKey OpenSubKey(string name)
        {
            RegKey result = null;

            RegistryKey rk;
            if (this.writable)
            {
                rk = this.regKey.CreateSubKey(name);
            }
            else
            {
                rk = this.regKey.OpenSubKey(name, false);
            }

            if (rk != null)
            {
                result = new RegKey(rk, this.writable);
            }

            return result;
        }

        /// <summary>
        /// Deletes the child subkey of the current key as specified in the keyname.
        /// </summary>
        /// <param name="name">The name of the child node to delete.</param>
        /// <returns><c>true</c> if no failure occured, otherwise <c>false</c>.</returns>
        public bool DeleteSubKey(string name)
        {
            // The result is always true; any failure surfaces as an exception from the underlying
            // key.
            bool result = true;
            // False means a missing subkey is not treated as an error.
            this.regKey.DeleteSubKey(name, false);
            return result;
        }

        /// <summary>
        /// Sets the specified value in the currently opened key.
        /// </summary>
        /// <param name="name">The name of the value to set.</param>
        /// <param name="value">The data to set in the key.</param>
        /// <returns><c>true</c> if no failure occured, otherwise <c>false</c>.</returns>
        public bool SetValue(string name, object value)
        {
            return this.SetValue(name, value, RegistryValueKind.String);
        }

        /// <summary>
        /// Sets the specified value in the currently opened key.
        /// </summary>
        /// <param name="name">The name of the value to set.</param>
        /// <param name="value">The data to set in the key.</param>
        /// <param name="type">The type of data to set.</param>
        /// <returns><c>true</c> if no failure occured, otherwise <c>false</c>.</returns>
        internal bool SetValue(string name, object value, RegistryValueKind type)
        {
            // The result is always true; any failure surfaces as an exception from the underlying
            // key.
            bool result = true;
            this.regKey.SetValue(name, value, type);
            return result;
        }

        /// <summary>
        /// Gets the specified value from the currently opened key.
        /// </summary>
        /// <param name="name">The name of the value to get.</param>
        /// <returns>The object retrieved from the specified value or null.</returns>
        public object GetValue(string name)
        {
            // Returns null when the value name does not exist.
            object result = null;
            result = this.regKey.GetValue(name);
            return result;
        }

        /// <summary>
        /// Closes the currently opened registry key.
        /// </summary>
        public void Close()
        {
            this.regKey.Close();
        }

        /// <summary>
        /// Returns the name of the underlying RegistryKey
        /// object this object is wrapping.
        /// </summary>
        /// <returns>The Name property of the embedded registrykey object.</returns>
        public override string ToString()
        {
            return this.regKey.ToString();
        }

        /// <summary>
        /// Gets an array of strings specifying all of the value names associated with the currently opened key.
        /// </summary>
        /// <returns>An array of strings containing all value names associated with the registry value.</returns>
        public string[] GetAllValueNames()
        {
            string[] result = this.regKey.GetValueNames();
            return result;
        }
    }
}
