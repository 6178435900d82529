/*
 * Keeps INI-style settings in memory as named groups of key/value strings, and reads them from and
 * writes them to a text file. Load parses a file one character at a time. It sorts each line into
 * a comment, a [group] header or a key=value option, and replaces all groups held before. Reads
 * and writes through the indexer act on the group last chosen with Group, so Group must be called
 * before the indexer is used. Save writes every group back out and reproduces the comment lines
 * stored by Load as they were read. Failures are recorded in CurrentError, which LastError
 * exposes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SyveTor.Tools
{
    public class IniFile
    {
        #region Error enum

        /// <summary>
        /// Reasons stored in CurrentError. Load returns false for FileNotFound and FileOpenFailed,
        /// and Save returns false for WritingFailed. NotWellformed is set during Load without
        /// making it return false.
        /// </summary>
        public enum Error
        {
            FileOpenFailed,
            FileNotFound,
            WritingFailed,
            NotWellformed
        };

        #endregion

        /// <summary>
        /// Maps each group name to that group's options. The empty name holds options that appear
        /// before any header, plus every comment line Load reads, under keys ";0", ";1" and so on.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> _groups;
        public Error CurrentError;

        /// <summary>
        /// Selects the group the indexer uses. It starts as null, and Dictionary lookups reject a
        /// null key, so Group must set it first; Load tracks its own local group and leaves this
        /// field unchanged.
        /// </summary>
        public string SCurrentGroup;

        public IniFile()
        {
            _groups = new Dictionary<string, Dictionary<string, string>> {{"", new Dictionary<string, string>()}};
        }

        /// <summary>
        /// Returns CurrentError, which no method here resets; before any failure it holds the enum
        /// default, FileOpenFailed.
        /// </summary>
        public Error LastError
        {
            get { return CurrentError; }
        }

        /// <summary>
        /// Keys are trimmed before lookup, so " port " and "port" address the same option in the
        /// current group.
        /// </summary>
        public string this[string sKey]
        {
            get
            {
                sKey = sKey.Trim();
                // This group doesn't exist, return null-string.
                if (_groups.ContainsKey(SCurrentGroup) == false)
                {
                    return string.Empty;
                }
                // The group doesn't contain this key, return null-string.
                if (_groups[SCurrentGroup].ContainsKey(sKey) == false)
                {
                    return string.Empty;
                }
                // Return if its not a comment.
                if (_groups[SCurrentGroup][sKey].StartsWith(";") == false)
                {
                    return _groups[SCurrentGroup][sKey];
                }
                // An option whose stored value begins with ';' reads as empty; for example, a file
                // line "a=;b" stores ";b", and reading "a" gives "".
                return string.Empty;
            }
            set
            {
                sKey = sKey.Trim();
                // This group doesn't exist, do nothing.
                if (_groups.ContainsKey(SCurrentGroup) == false)
                {
                    // Only reached if SCurrentGroup names a group that was never created; the
                    // write is dropped.
                    return;
                }
                // The group doesn't contain an option with this name yet.
                if (_groups[SCurrentGroup].ContainsKey(sKey) == false)
                {
                    _groups[SCurrentGroup].Add(sKey, value);
                    return;
                }
                // Set if its not a comment.
                if (_groups[SCurrentGroup][sKey].StartsWith(";") == false)
                {
                    // Values starting with ';' are never overwritten, matching the getter that
                    // hides them.
                    _groups[SCurrentGroup][sKey] = value;
                }
            }
        }

        /// <summary>
        /// Creates the group if it is missing and makes it current; an existing name keeps that
        /// group's options.
        /// </summary>
        public void Group(string sTitle)
        {
            if (_groups.ContainsKey(sTitle) == false)
            {
                _groups.Add(sTitle, new Dictionary<string, string>());
            }
            SCurrentGroup = sTitle;
        }

        /// <summary>
        /// Returns false only when the file is missing or opening it throws an IOException; in both
        /// cases the existing groups are kept, because they are cleared only after the file is
        /// open.
        /// </summary>
        public bool Load(string sFilename)
        {
            StreamReader streamReader;
            string sCurrentGroup = string.Empty;
            int intCComment = 0; // Comment counter.

            if (File.Exists(sFilename) == false)
            {
                CurrentError = Error.FileNotFound;
                return false;
            }

            try
            {
                streamReader = new StreamReader(sFilename);
            }
            catch (IOException)
            {
                CurrentError = Error.FileOpenFailed;
                return false;
            }

            // Clear all groups and add the main group
            _groups.Clear();
            _groups.Add("", new Dictionary<string, string>());

            while (streamReader.EndOfStream == false)
            {
                string sLine = streamReader.ReadLine();
                // The appended newline marks the line's end, so each inner scan stops at '\n'
                // instead of indexing past the string.
                sLine += "\n";

                for (int i = 0; i < sLine.Length; i++)
                {
                    switch (sLine[i])
                    {
                        case '\t':
                        case '\r':
                        case ' ':
                            // Ignore these chars.
                            break;

                        case ';':
                            i = sLine.Length - 1; // Ignore the rest of the line by jumping to the end.
                            // The whole line, including its newline, goes into the empty group
                            // whatever header came before, which is why Save writes comments with
                            // Write rather than WriteLine. The counter restarts at zero on each
                            // Load, and the groups were just cleared, so these keys stay unique.
                            _groups[""].Add(";" + intCComment.ToString(CultureInfo.InvariantCulture), sLine);
                            intCComment++;
                            break;

                        case '[':
                            // Jump the [ bracket
                            i++;
                            string sName = "";
                            // For "[net]" this collects "net" and leaves i on ']'; without a
                            // closing ']' the rest of the line becomes the name, and the name is
                            // not trimmed.
                            while ((sLine[i] != '\n') && (sLine[i] != ']'))
                            {
                                sName += sLine[i];
                                i++;
                            }

                            // If this group doesn't exist already, make it.
                            if (sName.Length > 0)
                            {
                                if (_groups.ContainsKey(sName) == false)
                                {
                                    _groups.Add(sName, new Dictionary<string, string>());
                                }
                                // Reached only for a non-empty name, so "[]" lets later options go
                                // to the previous group.
                                sCurrentGroup = sName;
                            }
                            break;

                        default:
                            // Example: "port = 80" gives the title "port " and the option " 80",
                            // stored as port=80 after trimming. A line without '=' stores its text
                            // as the key with an empty value, and a key repeated within a group
                            // keeps its last value.
                            string sTitle = "";
                            // Line might be an option, if its formatted properly.
                            if (char.IsLetterOrDigit(sLine[i]))
                            {
                                while ((sLine[i] != '\n') && (sLine[i] != '='))
                                {
                                    sTitle += sLine[i];
                                    i++;
                                }
                                // Jump '=' char
                                if (sLine[i] == '=')
                                {
                                    i++;
                                }

                                string sOption = "";
                                // Read until line end.
                                while (sLine[i] != '\n')
                                {
                                    sOption += sLine[i];
                                    i++;
                                }

                                // The group doesn't exist, create it and add this option into it.
                                if (_groups.ContainsKey(sCurrentGroup) == false)
                                {
                                    _groups.Add(sCurrentGroup, new Dictionary<string, string>());
                                    _groups[sCurrentGroup].Add(sTitle.Trim(), sOption.Trim());
                                }
                                    // The group exists, add the option or overwrite it.
                                else
                                {
                                    if (_groups[sCurrentGroup].ContainsKey(sTitle.Trim()) == false)
                                    {
                                        _groups[sCurrentGroup].Add(sTitle.Trim(), sOption.Trim());
                                    }
                                    else
                                    {
                                        _groups[sCurrentGroup][sTitle.Trim()] = sOption.Trim();
                                    }
                                }
                            }
                                // Otherwise the INI-file is not well formed.
                            else
                            {
                                // Any character other than a letter or digit that reaches this
                                // branch sets NotWellformed, including the newline left after a
                                // header or on a blank line. Load still returns true.
                                CurrentError = Error.NotWellformed;
                                i = sLine.Length - 1; // Ignore the rest of the line
                            }
                            break;
                    }
                }
            }
            streamReader.Close();
            return true; // File loaded.
        }

        /// <summary>
        /// Deletes any existing file at the path first and then writes every group; it returns
        /// false with WritingFailed only if creating the writer throws an IOException.
        /// </summary>
        public bool Save(string sFilename)
        {
            if (File.Exists(sFilename))
            {
                File.Delete(sFilename);
            }
            StreamWriter streamWriter;
            try
            {
                streamWriter = new StreamWriter(sFilename);
            }
            catch (IOException)
            {
                CurrentError = Error.WritingFailed;
                return false;
            }

            foreach (var oSection in _groups)
            {
                var oValue = oSection.Value;

                // Anything but the empty group.
                if (oSection.Key.Length != 0)
                {
                    // Options in the empty group are written without a header, so a later Load
                    // puts them back into the empty group.
                    streamWriter.Write("[");
                    streamWriter.Write(oSection.Key);
                    streamWriter.WriteLine("]");
                }
                if (oValue != null)
                {
                    foreach (var ovOption in oValue)
                    {
                        // Comment values already end with the newline kept by Load, so they are
                        // written unchanged.
                        if (ovOption.Key.StartsWith(";"))
                        {
                            // Comment.
                            streamWriter.Write(ovOption.Value);
                        }
                        else
                        {
                            // Write Title
                            streamWriter.Write(ovOption.Key);
                            // Seperator and value
                            streamWriter.Write("=");
                            streamWriter.WriteLine(ovOption.Value);
                        }
                    }
                }
                // A blank line follows every group in the output.
                streamWriter.WriteLine();
            }
            streamWriter.Close();
            return true; // File saved.
        }
    }
}
