/*
 * Groups nested enumerations for BACnet primitive value types, the protocol in use, how a send
 * dialog behaves, and the steps and kind of a backup or restore run.
 */
using System;

namespace SyveTor.Tools
{
    public class Enums
    {
        public Enums() { }

        // DataTypes
        public enum PrimitiveBACnetDataTypes : int { Undefined = 0, Boolean, UnsignedInteger, SignedInteger, Real, Double, OctetString, CharacterString, BitString, Enumerated, Date, Time, BacnetObjectIdentifier }
        public enum Protocols { Unspecified = 0, BACnet }

        public enum SendDialogMode { DialogAndConfirmation = 0, DialogWithoutConfirmation, CloseDialogAfterSending }

        /// <summary>
        /// Backup members come before restore members, and each half has its own Done,
        /// DoneCancelled and Failed members.
        /// </summary>
        public enum eBackupRestoreSteps { Undefined, BackupInit, BackupReadingFileList, BackupReadingFile, BackupDeinit, BackupDone, BackupDoneCancelled, BackupFailed, RestoreInit, RestoreReadingFileList, RestoreUploadFile, RestoreWaitForCompletion, RestoreEnd, RestoreCancel, RestoreDone, RestoreDoneCancelled, RestoreFailed };
        public enum eBackupRestoreType { None, Backup, Restore };
    }
}
