using System;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
  /// <summary>
  /// EventsArgs for the read object id array progress event.
  /// </summary>
  public class BACnetReadObjIdArrayProgressEventArgs : EventArgs
  {

    private readonly int _totalNumberOfObjectIds;
    private readonly int _numberOfObjectIdsRead;
    private readonly BACnetErrorReply _err;
    /// <summary>
    /// This is the only field that is not readonly, because the listener sets it through IsCanceled
    /// to ask for the read to stop.
    /// </summary>
    private bool _IsCanceled;

    /// <summary>
    /// Counts are stored as given, with no cap or range check. A listener that computes a
    /// percentage must guard against a total of zero. For example, 25 read of 200 gives 12%.
    /// </summary>
    internal BACnetReadObjIdArrayProgressEventArgs(int numberOfObjectIdsRead, int totalNumberOfObjectIds, BACnetErrorReply err)
    {
      _totalNumberOfObjectIds = totalNumberOfObjectIds;
      _numberOfObjectIdsRead = numberOfObjectIdsRead;
      _err = err;
    }

    /// <summary>
    /// GET: Total number of ObjectIds to be read.
    /// </summary>
    public int TotalNumberOfObjectIds
    {
      get
      {
        return _totalNumberOfObjectIds;
      }
    }

    /// <summary>
    /// GET: Number of ObjectIds already read.
    /// </summary>
    public int NumberOfObjectIdsRead
    {
      get
      {
        return _numberOfObjectIdsRead;
      }
    }

    /// <summary>
    /// GET: Error message.
    /// </summary>
    public BACnetErrorReply Error
    {
      get
      {
        return _err;
      }
    }

    /// <summary>
    /// SET: Set canceled to TRUE to stop reading.
    /// </summary>
    public bool IsCanceled
    {
      get { return _IsCanceled; }
      set { _IsCanceled = value; }
    }
  }
}
