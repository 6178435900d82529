namespace SolreZo.WebUpdater {
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Read-only ini file: "[section]" headers, "key=value" lines and ";" comments; names are
    /// compared ignoring case, keys before the first header belong to section "", and a missing
    /// section or key reads as "".
    /// </summary>
    public class IniFile {

        private static Exception _lastError;

        private readonly Dictionary<string, Section> _sections = new Dictionary<string, Section>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Why the last Read failed, or null after a Read that succeeded.
        /// </summary>
        public static Exception LastError { get { return _lastError; } }

        public Section this[string section] {
            get {
                Section retV;
                return _sections.TryGetValue(section, out retV) ? retV : new Section();
            }
        }

        /// <summary>
        /// Returns null and sets LastError when the file cannot be read or a line is neither a
        /// header, a key=value pair, a comment nor blank.
        /// </summary>
        public static IniFile Read(string path) {
            _lastError = null;
            IniFile retV = new IniFile();
            Section current = new Section();
            retV._sections.Add("", current);
            try {
                string[] lines = File.ReadAllLines(path);
                for (int i = 0; i < lines.Length; i++) {
                    string line = lines[i].Trim();
                    if ((line.Length == 0) || line.StartsWith(";", StringComparison.Ordinal)) continue;
                    if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal)) {
                        string name = line.Substring(1, line.Length - 2).Trim();
                        if (retV._sections.TryGetValue(name, out current) == false) {
                            current = new Section();
                            retV._sections.Add(name, current);
                        }
                        continue;
                    }
                    int p = line.IndexOf('=');
                    if (p < 1) {
                        throw new FormatException(String.Format("{0}({1}): {2}", path, i + 1, line));
                    }
                    current.Values[line.Substring(0, p).Trim()] = line.Substring(p + 1).Trim();
                }
            }
            catch (IOException e) {
                _lastError = e;
            }
            catch (UnauthorizedAccessException e) {
                _lastError = e;
            }
            catch (ArgumentException e) {
                _lastError = e;
            }
            catch (FormatException e) {
                _lastError = e;
            }
            return (_lastError == null) ? retV : null;
        }

        public class Section {

            internal readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public string this[string key] {
                get {
                    string retV;
                    return Values.TryGetValue(key, out retV) ? retV : "";
                }
            }
        }
    }
}
