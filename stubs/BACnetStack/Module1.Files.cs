// Stand-in for the native BACnet stack: atomic reads and writes of the simulated devices' file
// objects, by stream (a position in bytes) or by record (a record number).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

public static unsafe partial class Module1
{
    const int ErrorInvalidFileStartPosition = 27;

    /// <summary>
    /// Reads count bytes from position start (stream), or record number start (record).
    /// </summary>
    public static tagBACNET_STATUS BACnetAtomicReadFile(void* customer, void* hTransaction, uint deviceInstance, tagBACNET_OBJECT_ID fileId, byte bRecordAccess, int start, uint count, BACnetAtomicReadFileComplete callback)
    {
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            SimObject file = FileOf(dev, fileId);
            byte[] data = file == null ? null : bRecordAccess != 0 ? file.FileRecords.ElementAtOrDefault(start) : file.FileData;
            if (file == null || data == null || start < 0 || (bRecordAccess == 0 && start > data.Length))
            {
                callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR, 0, start, null, file == null ? Error(m, 2, SimNetwork.ErrorClassObject, SimNetwork.ErrorUnknownObject) : Error(m, 2, SimNetwork.ErrorClassServices, ErrorInvalidFileStartPosition));
                return;
            }
            if (bRecordAccess == 0)
                data = data.Skip(start).Take((int)count).ToArray();
            bool end = bRecordAccess != 0 ? start + 1 >= file.FileRecords.Count : start + data.Length >= file.FileData.Length;
            tagBACNET_OCTET_STRING octets = new tagBACNET_OCTET_STRING { length = data.Length, pData = (int)StackAlloc(m, (uint)data.Length + 1) };
            Marshal.Copy(data, 0, (IntPtr)octets.pData, data.Length);
            callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_OK, (byte)(end ? 1 : 0), start, &octets, null);
        }, status => callback(hTransaction, status, 0, start, null, null));
    }

    /// <summary>
    /// Writes the data at position start (stream; a file is cut there first when start is 0),
    /// or as record number start (record).
    /// </summary>
    public static tagBACNET_STATUS BACnetAtomicWriteFile(void* customer, void* hTransaction, uint deviceInstance, tagBACNET_OBJECT_ID fileId, byte bRecordAccess, int start, tagBACNET_OCTET_STRING* pData, BACnetSimpleAckComplete callback)
    {
        var data = new byte[pData->length];
        Marshal.Copy((IntPtr)pData->pData, data, 0, data.Length);
        return Request(hTransaction, deviceInstance, (dev, m) =>
        {
            SimObject file = FileOf(dev, fileId);
            int length = file == null ? 0 : bRecordAccess != 0 ? file.FileRecords.Count : file.FileData.Length;
            if (file == null || start < 0 || start > length)
            {
                callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_BACNET_ERROR, file == null ? Error(m, 2, SimNetwork.ErrorClassObject, SimNetwork.ErrorUnknownObject) : Error(m, 2, SimNetwork.ErrorClassServices, ErrorInvalidFileStartPosition));
                return;
            }
            if (bRecordAccess != 0)
            {
                if (start == 0)
                    file.FileRecords.Clear();
                if (start < file.FileRecords.Count)
                    file.FileRecords[start] = data;
                else
                    file.FileRecords.Add(data);
            }
            else
                file.FileData = file.FileData.Take(start).Concat(data).ToArray();
            callback(hTransaction, tagBACNET_STATUS.BACNET_STATUS_OK, null);
        }, status => callback(hTransaction, status, null));
    }

    static SimObject FileOf(SimDevice dev, tagBACNET_OBJECT_ID fileId)
    {
        return fileId.type == tagBACNET_OBJECT_TYPE.OBJECT_FILE ? dev.Find((int)fileId.type, fileId.instance) : null;
    }
}
