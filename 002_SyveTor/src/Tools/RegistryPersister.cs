/*
 * Keeps the recent-file list under the HKEY_CURRENT_USER subkey named by the static RegistryKey
 * string. Write deletes that subkey tree, then reopens or recreates it and stores each entry's
 * FileName as a value named by its list index. Load reads those values back in index order. The
 * subkey name must be set before either call, and registry errors are shown in a message box
 * rather than thrown to the caller.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Globalization;
using System.Collections.ObjectModel;
using SyveTor.StringTables;
using SyveTor.Views;

namespace SyveTor.Tools
{
    public class RegistryPersister
    {
        /// <summary>
        /// Path relative to HKEY_CURRENT_USER; Write and Load do nothing when it is an empty
        /// string.
        /// </summary>
        public static string RegistryKey { get; set; }
        public static void Write(ObservableCollection<RecentFileListEntry> recentFileList)
        {
            if (!RegistryKey.Equals(string.Empty))
            {
                // Deleting first removes values left over from a longer earlier list; if the
                // delete fails, nothing is written.
                if (DeleteSubKeyTree())
                {
                    RegistryKey registryKey = OpenRegistryKey();

                    if (registryKey != null)
                    {
                        WriteRecentFileListToRegistry(recentFileList, registryKey);
                    }
                }
            }
        }

        private static void WriteRecentFileListToRegistry(IEnumerable<RecentFileListEntry> recentFileList, RegistryKey registryKey)
        {
            try
            {
                // Value names are the invariant-culture index, so three entries become "0", "1"
                // and "2" in the order the collection yields them.
                int i = 0;
                foreach (RecentFileListEntry fle in recentFileList)
                {
                    registryKey.SetValue(i.ToString(CultureInfo.InvariantCulture), fle.FileName);
                    ++i;
                }

                // Close is reached only when every SetValue succeeded.
                registryKey.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.ProductName);
            }
        }

        public static ObservableCollection<RecentFileListEntry> Load()
        {
            var result = new ObservableCollection<RecentFileListEntry>();

            if (!RegistryKey.Equals(string.Empty))
            {
                RegistryKey registryKey = OpenRegistryKey();
                if (registryKey != null)
                {
                    try
                    {
                        // Names are probed from "0" up to ValueCount minus one, so a list stored
                        // by Write comes back in its original order; a value under any other name
                        // is counted but never read.
                        for (int i = 0; i < registryKey.ValueCount; i++)
                        {
                            object value = registryKey.GetValue(i.ToString(CultureInfo.InvariantCulture));
                            if (value != null)
                            {
                                // A value that is not a string makes this cast throw, which shows
                                // the message and returns the entries added so far.
                                result.Add(new RecentFileListEntry((string)value));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, Resources.ProductName);
                    }
                }
            }

            return result;
        }

        private static bool DeleteSubKeyTree()
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(RegistryKey);

                if (registryKey != null)
                {
                    // Deletion is only attempted when the key could be opened; a missing key still
                    // counts as success.
                    Registry.CurrentUser.DeleteSubKeyTree(RegistryKey);
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.ProductName);
                return false;
            }
        }

        private static RegistryKey OpenRegistryKey()
        {
            RegistryKey registryKey = null;

            try
            {
                // Opens the key for writing, or creates it when it does not exist yet; null is
                // returned only after an exception.
                registryKey = Registry.CurrentUser.OpenSubKey(RegistryKey, true) ?? Registry.CurrentUser.CreateSubKey(RegistryKey);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.ProductName);
            }

            return registryKey;
        }
    }
}
