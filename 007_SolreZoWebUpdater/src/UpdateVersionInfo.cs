/*
 * Holds the result of reading an update description: version text, readme mask, update file path,
 * version file path and an error flag that marks the other values as unusable.
 */
namespace SolreZo.WebUpdater {

    public struct UpdateVersionInfo {

        private string _versionFile;
        private string _version;
        private string _info;
        private string _updateFile;
        private bool _error;

        /// <summary>
        /// SvnUpdateAccess sets Error to true at the start and clears it only after a successful
        /// read, because a default struct would otherwise look valid.
        /// </summary>
        public bool Error { get { return _error; } internal set { _error = value; }}
        public string Version { get { return _version; } set { _version = value; } }
        public string InfoFile { get { return _info; } set { _info = value; } }
        public string UpdateFile { get { return _updateFile; } set { _updateFile = value; } }
        public string VersionFile { get { return _versionFile; } set { _versionFile = value; } }

        public UpdateVersionInfo(string version, string info, string updateFile, string versionFile) {
            _version = version;
            _info = info;
            _updateFile = updateFile;
            _error = false;
            _versionFile = versionFile;
        }
    }
}
