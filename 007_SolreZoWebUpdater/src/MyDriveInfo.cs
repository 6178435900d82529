namespace SolreZo.WebUpdater {
    using System;
    using System.IO;

    public static class MyDriveInfo {

        /// <summary>
        /// Bytes free for the current user on the drive (e.g. "C:\"); Result 0 where the drive
        /// cannot be read.
        /// </summary>
        public static MyDriveInfoSystem GetInfo(string drive) {
            try {
                return new MyDriveInfoSystem(1, new DriveInfo(drive).AvailableFreeSpace);
            }
            catch (IOException) {
            }
            catch (ArgumentException) {
            }
            catch (UnauthorizedAccessException) {
            }
            return new MyDriveInfoSystem(0, 0);
        }
    }
}
