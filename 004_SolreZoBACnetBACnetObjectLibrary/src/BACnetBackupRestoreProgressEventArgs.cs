using System;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
  /// <summary>
  /// EventsArgs for the backup and restore progress event.
  /// </summary>
  public class BACnetBackupRestoreProgressEventArgs : EventArgs
  {
    /// <summary>
    /// Internal, so only this library creates these arguments; every property has a private setter,
    /// so a listener sees a fixed snapshot of one report.
    /// </summary>
    internal BACnetBackupRestoreProgressEventArgs(eBackupRestoreSteps step, uint overallProgress, uint stepProgress, BACnetErrorReply err, string fileObjName, string fileObjDescription, BACnetObjectId fileObjId)
    {
      Step = step;
      // Percentages are capped at 100 so listeners can feed them straight to a progress bar. For
      // example, 130 becomes 100 and 42 stays 42. Since the type is uint, negative values cannot
      // occur.
      OverallProgress = Math.Min(overallProgress, 100);
      StepProgress = Math.Min(stepProgress, 100);
      Error = err;
      FileObjName = fileObjName;
      FileObjDescription = fileObjDescription;
      FileObjId = fileObjId;
    }

    /// <summary>
    /// GET: The backup or restore step.
    /// </summary>
    /// <remarks>
    /// <see cref="eBackupRestoreSteps"/>
    /// </remarks>
    public eBackupRestoreSteps Step { get; private set; }
    /// <summary>
    /// GET: Current percentage of overall backup or restore process.
    /// </summary>
    public uint OverallProgress { get; private set; }
    /// <summary>
    /// GET: Current percentage of current step.
    /// </summary>
    public uint StepProgress { get; private set; }
    /// <summary>
    /// GET: Error message.
    /// </summary>
    public BACnetErrorReply Error { get; private set; }
    /// <summary>
    /// GET: Name of the File Object involved in the backup or restore process.
    /// </summary>
    public String FileObjName { get; private set; }
    /// <summary>
    /// GET: Description of the File Object involved in the backup or restore process.
    /// </summary>
    public String FileObjDescription { get; private set; }
    /// <summary>
    /// GET: Object Identifier of the File Object involved in the backup or restore process.
    /// </summary>
    public BACnetObjectId FileObjId { get; private set; }
  }
}
