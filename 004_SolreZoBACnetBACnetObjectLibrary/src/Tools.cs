using System;
using System.IO;
using System.IO.Compression;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// Helpers for the backup archives.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Packs a folder into a zip archive.
        /// </summary>
        /// <param name="folder">Folder to pack.</param>
        /// <param name="zipFile">Archive to write; an existing one is replaced.</param>
        /// <param name="includeBaseDirectory">True to put the folder itself at the root of the archive.</param>
        /// <param name="password">Archive password; only archives without one can be written.</param>
        /// <returns>True if the archive has been written.</returns>
        public static bool ZipFolder(string folder, string zipFile, bool includeBaseDirectory, string password)
        {
            // System.IO.Compression has no encryption, so a password cannot be honoured.
            if (!string.IsNullOrEmpty(password)) return false;
            try
            {
                if (File.Exists(zipFile)) File.Delete(zipFile);
                ZipFile.CreateFromDirectory(folder, zipFile, CompressionLevel.Optimal, includeBaseDirectory);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Unpacks a zip archive into a folder.
        /// </summary>
        /// <param name="zipFile">Archive to read.</param>
        /// <param name="folder">Target folder; it is created if missing; files already there are replaced.</param>
        /// <param name="password">Archive password; encrypted entries cannot be read and fail.</param>
        /// <returns>True if every entry has been unpacked.</returns>
        public static bool UnzipFolder(string zipFile, string folder, string password)
        {
            try
            {
                // Entry by entry, since ExtractToDirectory refuses files that exist; as there, an
                // entry that would land outside the folder fails the archive.
                string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                using (ZipArchive archive = ZipFile.OpenRead(zipFile))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string path = Path.GetFullPath(Path.Combine(root, entry.FullName));
                        if (!path.StartsWith(root, StringComparison.OrdinalIgnoreCase)) throw new IOException(entry.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        if (entry.Name.Length > 0) entry.ExtractToFile(path, true);
                    }
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
