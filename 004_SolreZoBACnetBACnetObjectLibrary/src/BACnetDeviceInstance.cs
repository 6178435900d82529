using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.CliBACnetWrapper;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// A BACnet device on the network, with its objects and the requests that concern the whole
    /// device (object list, multiple reads, backup and restore).
    /// </summary>
    public class BACnetDeviceInstance : BACnetDeviceInstanceBase
    {
        /// <summary>
        /// Raised for each element while the object list is read element by element.
        /// </summary>
        public event EventHandler<BACnetReadObjIdArrayProgressEventArgs> ReadObjIdArrayProgress;

        /// <summary>
        /// Raised with the reply of ReadPropertyMultiple.
        /// </summary>
        public event EventHandler<BACnetReadPropertyMultipleCompleteEventArgs> ReceivedReadPropertyMultipleComplete;

        /// <summary>
        /// Raised for each step of a backup or restore.
        /// </summary>
        public event EventHandler<BACnetBackupRestoreProgressEventArgs> BackupRestoreProgress;

        /// <summary>
        /// Invoke id of the running backup or restore.
        /// </summary>
        private IntPtr _backupRestoreInvokeId;

        /// <summary>
        /// True while a backup (not a restore) runs.
        /// </summary>
        private bool _isBackup;

        public BACnetDeviceInstance() { }

        /// <summary>
        /// Copies the settings (number, address, APDU) of a device, not its objects.
        /// </summary>
        public BACnetDeviceInstance(BACnetDeviceInstanceBase device)
        {
            device.CopyTo(this);
        }

        /// <summary>
        /// GET: The id of the device object.
        /// </summary>
        public BACnetObjectId DeviceObjectId
        {
            get { return new BACnetObjectId(eBACnetObjectType.Device, InstNumber); }
        }

        /// <summary>
        /// GET: The UDP end point of a BACnet/IP address (6 bytes), else null.
        /// </summary>
        public IPEndPoint IpEndPoint
        {
            get
            {
                if (Addr.adr == null || Addr.len != 6) return null;
                return new IPEndPoint(new IPAddress(Addr.adr.Take(4).ToArray()), Addr.adr[4] << 8 | Addr.adr[5]);
            }
        }

        /// <summary>
        /// GET: True while a backup or restore runs.
        /// </summary>
        public bool BackupRestoreInProgress { get; private set; }

        /// <summary>
        /// Creates the object of the class its type maps to and adds it to the device.
        /// </summary>
        public BACnetObject CreateNewBaseObject(BACnetObjectId objectId)
        {
            var obj = (BACnetObject) Activator.CreateInstance(BACnetObject.GetInstanceType(objectId.type),
                                                               BindingFlags.Instance | BindingFlags.NonPublic, null,
                                                               new object[] { objectId, string.Empty }, null);
            AddObject(obj, true);
            return obj;
        }

        /// <summary>
        /// Creates the device object if missing and reads its name from the device.
        /// </summary>
        /// <returns>True if the name has been read.</returns>
        public bool LoadDeviceObject()
        {
            var devObj = this[DeviceObjectId] as BACnetObject ?? CreateNewBaseObject(DeviceObjectId);
            if (!devObj.ReadProperty((int) eBACnetPropertyId.ObjectName)) return false;
            devObj.ObjectName = ((BACnetProperty) devObj[(BACnetPropertyId) eBACnetPropertyId.ObjectName]).DataToString;
            return true;
        }

        #region Object list

        public List<BACnetObjectId> ReadAllObjectIds()
        {
            return ReadAllObjectIds(BACnetObjectFactory.WaitTurns, SegmentationSupported, (int) MaxAPDULengthAccepted);
        }

        /// <summary>
        /// Reads the object list of the device object: whole, or element by element when the whole
        /// list cannot be read (e.g. too long for an unsegmented reply).
        /// </summary>
        /// <param name="waitTurns">Turns to wait for each reply.</param>
        /// <param name="segmentation">Segmentation the device supports.</param>
        /// <param name="maxApduLength">Longest APDU the device accepts.</param>
        /// <returns>The object ids, or null if the list could not be read.</returns>
        public List<BACnetObjectId> ReadAllObjectIds(int waitTurns, eBACnetSegmentation segmentation, int maxApduLength)
        {
            SegmentationSupported = segmentation;
            MaxAPDULengthAccepted = (uint) maxApduLength;
            var devObj = this[DeviceObjectId] as BACnetObject ?? CreateNewBaseObject(DeviceObjectId);
            var listId = (BACnetPropertyId) eBACnetPropertyId.ObjectList;

            List<BACnetObjectId> ids = null;
            if (devObj.ReadProperty((int) eBACnetPropertyId.ObjectList, waitTurns))
                ids = ((BACnetProperty) devObj[listId]).DataToObjectList;
            else if (BACnetObjectFactory.IsConnected)
                ids = ReadObjectIdsByIndex(devObj, waitTurns);
            LastError = devObj.LastError;
            return ids;
        }

        private List<BACnetObjectId> ReadObjectIdsByIndex(BACnetObject devObj, int waitTurns)
        {
            var listId = (int) eBACnetPropertyId.ObjectList;
            int count = 0;
            if (!devObj.ReadPropertyArrayIndex(listId, 0, waitTurns, ref count)) return null;

            var ids = new List<BACnetObjectId>(count);
            EventHandler<BACnetReceiveReadPropertyAnswerEventArgs> onElement = (sender, e) =>
            {
                if (e.Error == null && e.ArrayIndex > 0)
                    ids.AddRange(new BACnetProperty(e.PropertyReceived).DataToObjectList);
            };
            devObj.ReceivedReadPropertyAnswer += onElement;
            try
            {
                for (var i = 1; i <= count; i++)
                {
                    bool ok = devObj.ReadPropertyArrayIndex(listId, i, waitTurns, ref count);
                    var progress = new BACnetReadObjIdArrayProgressEventArgs(i, count, devObj.LastError);
                    if (ReadObjIdArrayProgress != null) ReadObjIdArrayProgress(this, progress);
                    if (!ok || progress.IsCanceled) return null;
                }
            }
            finally
            {
                devObj.ReceivedReadPropertyAnswer -= onElement;
            }
            return ids;
        }
        #endregion Object list

        #region ReadPropertyMultiple

        /// <summary>
        /// Reads all properties of the device object in one request.
        /// </summary>
        public bool ReadPropertyMultipleAll(int waitTurns)
        {
            return ReadPropertyMultiple(new List<ReadPropertyCall>
                                            {
                                                new ReadPropertyCall(this, DeviceObjectId, (BACnetPropertyId) eBACnetPropertyId.All)
                                            }, waitTurns);
        }

        /// <summary>
        /// Reads properties of objects of this device in one request. Results for objects of the
        /// device are stored in them; all come with ReceivedReadPropertyMultipleComplete.
        /// </summary>
        public bool ReadPropertyMultiple(List<ReadPropertyCall> propertyCalls, int waitTurns)
        {
            if (!BACnetObjectFactory.IsConnected) return false;

            var invokeInfo = new BACnetInvoke
                {
                    InvokeId = BACnetClient.GetInvokeId(),
                    Timestamp = DateTime.UtcNow,
                    WaitTurns = waitTurns,
                    DeviceInstNumber = InstNumber
                };
            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                    throw new BACnetObjectLibraryException(string.Format("Duplicate Invoke-Id {0}.", invokeInfo.InvokeId));

                IntPtr curInvokeId = BACnetClient.ReadPropertyMultiple(invokeInfo.InvokeId, this, this, propertyCalls);
                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, "BACnetDeviceInstance.ReadPropertyMultiple()", LastError);
                    return false;
                }
                bool success = invokeInfo.Wait() && invokeInfo.Error == null;
                LastError = invokeInfo.Error;
                return success;
            }
        }

        public override void ReceiveReadPropertyMultipleComplete(IntPtr invokeId, List<ReadPropertyCall> readProps, BACnetErrorReply err)
        {
            Task.Factory.StartNew(() => DoReceiveReadPropertyMultipleComplete(invokeId, readProps, err));
        }

        private void DoReceiveReadPropertyMultipleComplete(IntPtr invokeId, List<ReadPropertyCall> readProps, BACnetErrorReply err)
        {
            BACnetInvoke invokeInfo;
            if (BACnetInvoke.TryGetAndRemoveInvoke(invokeId, out invokeInfo)) Monitor.Enter(invokeInfo);
            try
            {
                LastError = err;
                if (err != null)
                    BACnetObjectFactory.ReportError(this, "BACnetDeviceInstance.ReceiveReadPropertyMultipleComplete", err);
                else if (readProps != null)
                {
                    foreach (var call in readProps.Where(c => c.Result != null && this[c.ObjectId] != null))
                        this[call.ObjectId][call.PropertyId] = new BACnetProperty(call.Result);
                }
                if (invokeInfo != null) invokeInfo.SignalReply(err);
                if (ReceivedReadPropertyMultipleComplete != null)
                    ReceivedReadPropertyMultipleComplete(this, new BACnetReadPropertyMultipleCompleteEventArgs { Results = readProps, Error = err });
            }
            finally
            {
                if (invokeInfo != null) Monitor.Exit(invokeInfo);
            }
            BACnetClient.ReleaseInvokeId(invokeId);
        }
        #endregion ReadPropertyMultiple

        #region Backup and restore

        /// <summary>
        /// Backs the device's configuration files up into a folder; waits until done or cancelled.
        /// </summary>
        public bool Backup(string backupPath, string password)
        {
            return BackupRestore(true, backupPath, password);
        }

        /// <summary>
        /// Restores the device from a folder written by Backup; waits until done or cancelled.
        /// </summary>
        public bool Restore(string backupPath, string password)
        {
            return BackupRestore(false, backupPath, password);
        }

        private bool BackupRestore(bool backup, string backupPath, string password)
        {
            if (!BACnetObjectFactory.IsConnected || BackupRestoreInProgress) return false;

            var invokeInfo = new BACnetInvoke
                {
                    InvokeId = BACnetClient.GetInvokeId(),
                    Timestamp = DateTime.UtcNow,
                    WaitTurns = -1,
                    DeviceInstNumber = InstNumber
                };
            bool success;
            lock (invokeInfo)
            {
                if (!BACnetInvoke.AddInvoke(invokeInfo.InvokeId, invokeInfo))
                    throw new BACnetObjectLibraryException(string.Format("Duplicate Invoke-Id {0}.", invokeInfo.InvokeId));
                _backupRestoreInvokeId = invokeInfo.InvokeId;
                _isBackup = backup;
                BackupRestoreInProgress = true;
                RaiseBackupRestoreProgress(backup ? eBackupRestoreSteps.eBackupInit : eBackupRestoreSteps.eRestoreInit, 0, 0, null, null, null, new BACnetObjectId());

                IntPtr curInvokeId = backup
                                         ? BACnetClient.BackupDevice(invokeInfo.InvokeId, this, this, password, backupPath)
                                         : BACnetClient.RestoreDevice(invokeInfo.InvokeId, this, this, password, backupPath);
                if (curInvokeId != invokeInfo.InvokeId)
                {
                    BACnetInvoke.RemoveInvoke(invokeInfo);
                    BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
                    LastError = BACnetObjectFactory.LastDirectError;
                    BACnetObjectFactory.ReportError(this, "BACnetDeviceInstance.BackupRestore()", LastError);
                    BackupRestoreInProgress = false;
                    return false;
                }
                success = invokeInfo.Wait() && invokeInfo.Error == null;
                LastError = invokeInfo.Error;
            }
            // A cancelled invoke gets no final reply, so its id is released here.
            if (invokeInfo.IsCanceled) BACnetClient.ReleaseInvokeId(invokeInfo.InvokeId);
            BackupRestoreInProgress = false;
            return success;
        }

        /// <summary>
        /// Stops the running backup or restore; it then reports eBackupCancelled or eRestoreCancelled.
        /// </summary>
        /// <param name="backup">True for a backup, which at once counts as no longer in progress.</param>
        public void CancelBackupRestore(bool backup)
        {
            BACnetInvoke invokeInfo;
            if (!BACnetInvoke.TryGetInvoke(_backupRestoreInvokeId, out invokeInfo)) return;
            lock (invokeInfo)
            {
                if (!invokeInfo.Cancel()) return;
                BACnetClient.CancelInvoke(invokeInfo.InvokeId, false);
                // Reported while the waiting Backup or Restore still cannot return, so its caller
                // finds this step when it does.
                RaiseBackupRestoreProgress(backup ? eBackupRestoreSteps.eBackupCancelled : eBackupRestoreSteps.eRestoreCancelled,
                                           100, 100, null, null, null, new BACnetObjectId());
                if (backup) BackupRestoreInProgress = false;
            }
        }

        /// <summary>
        /// Progress of a backup or restore, from the client; the last one has finished set.
        /// </summary>
        /// <returns>True to go on.</returns>
        public override bool ReceiveBackupRestoreProgress(IntPtr invokeId, BACnetObjectId devId, string fileObj,
                                                          string fileObjDescription, BACnetObjectId fileId,
                                                          uint totalFileNumber, uint actualFileNumber,
                                                          uint totalFileSize, uint actualFileSize,
                                                          BACnetErrorReply err, bool finished)
        {
            eBackupRestoreSteps step;
            if (!finished)
                step = _isBackup ? eBackupRestoreSteps.eBackupReadFile : eBackupRestoreSteps.eRestoreWriteFile;
            else if (err == null)
                step = _isBackup ? eBackupRestoreSteps.eBackupCompleted : eBackupRestoreSteps.eRestoreComplete;
            else
                step = _isBackup ? eBackupRestoreSteps.eBackupFailed : eBackupRestoreSteps.eRestoreFailed;
            RaiseBackupRestoreProgress(step, Percent(actualFileNumber, totalFileNumber), Percent(actualFileSize, totalFileSize),
                                       err, fileObj, fileObjDescription, fileId);
            BACnetInvoke invokeInfo;
            // A cancelled invoke is no longer registered, which stops the client.
            if (!finished) return BACnetInvoke.TryGetInvoke(invokeId, out invokeInfo);
            if (!BACnetInvoke.TryGetAndRemoveInvoke(invokeId, out invokeInfo)) return false;
            lock (invokeInfo)
            {
                invokeInfo.SignalReply(err);
            }
            BACnetClient.ReleaseInvokeId(invokeId);
            return false;
        }

        private static uint Percent(uint part, uint total)
        {
            return total == 0 ? 100 : (uint) (100UL * part / total);
        }

        private void RaiseBackupRestoreProgress(eBackupRestoreSteps step, uint overall, uint stepProgress, BACnetErrorReply err,
                                                string fileObjName, string fileObjDescription, BACnetObjectId fileObjId)
        {
            if (BackupRestoreProgress != null)
                BackupRestoreProgress(this, new BACnetBackupRestoreProgressEventArgs(step, overall, stepProgress, err, fileObjName,
                                                                                     fileObjDescription, fileObjId));
        }
        #endregion Backup and restore
    }
}
