namespace SolreZo.WebUpdater {
    using System;

    /// <summary>
    /// The running program's version and the folder that updates are downloaded to.
    /// </summary>
    public class UpdateConfig {

        private static readonly UpdateConfig _config = new UpdateConfig();

        private string _applicationVersion;

        public static UpdateConfig Config { get { return _config; } }

        /// <summary>
        /// Dotted version ("1.2.3.4") that the updater compares with the repository's; null until set.
        /// </summary>
        public string ApplicationVersion { get { return _applicationVersion; } }

        public string UpdatePath { get; set; }

        public void SetCurrentApplicationVersion(Version version) {
            _applicationVersion = version.ToString();
        }
    }
}
