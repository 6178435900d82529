// Stand-in for the native BACnet stack: backup and restore of a simulated device, whose
// configuration files are its file objects. The stack reports each file to the progress callback
// and ends with a call that says the procedure finished.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static unsafe partial class Module1
{
    /// <summary>
    /// Copies the contents of the device's file objects into backupPath, one file each, named
    /// after the object.
    /// </summary>
    public static tagBACNET_STATUS BACnetBackupDevice(void* customer, void* hTransaction, uint deviceInstance, string password, string backupPath, BACnetBackupRestoreProgress progress)
    {
        return BackupRestore(hTransaction, deviceInstance, password, progress, obj => File.WriteAllBytes(Path.Combine(backupPath, FileNameOf(obj)), obj.FileData));
    }

    /// <summary>
    /// Writes the files in backupPath back into the device's file objects of the same name.
    /// </summary>
    public static tagBACNET_STATUS BACnetRestoreDevice(void* customer, void* hTransaction, uint deviceInstance, string password, string backupPath, BACnetBackupRestoreProgress progress)
    {
        return BackupRestore(hTransaction, deviceInstance, password, progress, obj =>
        {
            obj.FileData = File.ReadAllBytes(Path.Combine(backupPath, FileNameOf(obj)));
            SimProperty size;
            if (obj.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_FILE_SIZE, out size))
                size.Elements[0] = obj.FileData.Length.ToString();
        });
    }

    static string FileNameOf(SimObject obj)
    {
        SimProperty name;
        return obj.Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_OBJECT_NAME, out name) ? Unquote(name.Elements[0]) : "file_" + obj.Instance;
    }

    static tagBACNET_STATUS BackupRestore(void* hTransaction, uint deviceInstance, string password, BACnetBackupRestoreProgress progress, Action<SimObject> transfer)
    {
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            if (!string.IsNullOrEmpty(dev.Password) && dev.Password != password)
            {
                progress(hTransaction, deviceInstance, null, null, 0, 0, 0, 0, 0, tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR, Error(m, 2, SimNetwork.ErrorClassSecurity, SimNetwork.ErrorPasswordFailure), 1);
                return;
            }
            List<SimObject> files = dev.Objects.Where(o => o.Type == (int)tagBACNET_OBJECT_TYPE.OBJECT_FILE).ToList();
            uint totalSize = (uint)files.Sum(f => f.FileData.Length), doneSize = 0;
            // The procedure stays pending while it runs, so a cancel stops it between files.
            lock (_pending)
                _pending.Add((IntPtr)hTransaction);
            for (int n = 0; n < files.Count; n++)
            {
                SimProperty text;
                tagBACNET_STRING name = StringOf(FileNameOf(files[n]), m);
                tagBACNET_STRING description = StringOf(files[n].Properties.TryGetValue((int)tagBACNET_PROPERTY_ID.PROP_DESCRIPTION, out text) ? Unquote(text.Elements[0]) : string.Empty, m);
                try
                {
                    transfer(files[n]);
                }
                catch (IOException)
                {
                    lock (_pending)
                        _pending.Remove((IntPtr)hTransaction);
                    progress(hTransaction, deviceInstance, &name, &description, files[n].Instance, (uint)files.Count, (uint)n + 1, totalSize, doneSize, tagBACNET_STATUS.BACNET_STATUS_OBJECT_NOT_FOUND, null, 1);
                    return;
                }
                doneSize += (uint)files[n].FileData.Length;
                bool go = progress(hTransaction, deviceInstance, &name, &description, files[n].Instance, (uint)files.Count, (uint)n + 1, totalSize, doneSize, tagBACNET_STATUS.BACNET_STATUS_OK, null, 0) != 0;
                lock (_pending)
                    if (!go || !_pending.Contains((IntPtr)hTransaction))
                    {
                        _pending.Remove((IntPtr)hTransaction);
                        return;
                    }
            }
            lock (_pending)
                _pending.Remove((IntPtr)hTransaction);
            progress(hTransaction, deviceInstance, null, null, 0, (uint)files.Count, (uint)files.Count, totalSize, doneSize, tagBACNET_STATUS.BACNET_STATUS_OK, null, 1);
        }, status => progress(hTransaction, deviceInstance, null, null, 0, 0, 0, 0, 0, status, null, 1));
    }
}
