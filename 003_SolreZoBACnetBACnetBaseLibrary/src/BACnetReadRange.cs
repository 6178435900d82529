/*
 * Describes a BACnet ReadRange in three ways: by position, by time or by sequence number. Each
 * class passes its own eBACnetRangeType tag to the BACnetReadRangeRange base, so code holding the
 * base type can tell which one it has. Each also holds a count and one reference value, set only
 * in the constructor and exposed through read-only properties.
 */
namespace SolreZo.BACnet.BACnetBaseLibrary
{
    public class BACnetReadRangeByPosition : BACnetReadRangeRange
    {
		private int _count;

		public int Count
		{
			get
			{
				return _count;
			}
		}

		private uint _refIndex;

		public uint RefIndex
		{
			get
			{
				return _refIndex;
			}
		}


		/// <summary>
		/// The base gets the byPosition tag, and the fields are then set from the arguments
		/// unchanged.
		/// </summary>
		public BACnetReadRangeByPosition( int count, uint refIndex )
			: base( eBACnetRangeType.byPosition )
		{
			this._refIndex = refIndex;
			this._count = count;
		}
    }

	public class BACnetReadRangeByTime : BACnetReadRangeRange
	{
		private int _count;

		public int Count
		{
			get
			{
				return _count;
			}
		}

		private BACnetDateTime _time;

		public BACnetDateTime Time
		{
			get
			{
				return _time;
			}
		}

		/// <summary>
		/// The count is stored as given, with no range check.
		/// </summary>
		public BACnetReadRangeByTime( int count, BACnetDateTime time )
			: base( eBACnetRangeType.byTime )
		{
			this._time = time;
			this._count = count;
		}
	}

	public class BACnetReadRangeBySequenceNum : BACnetReadRangeRange
	{
		private int _count;

		public int Count
		{
			get
			{
				return _count;
			}
		}

		private uint _refSequenceNum;

		public uint RefSequenceNum
		{
			get
			{
				return _refSequenceNum;
			}
		}

		/// <summary>
		/// The count is stored as given, with no range check.
		/// </summary>
		public BACnetReadRangeBySequenceNum( int count, uint refSequenceNum )
			: base( eBACnetRangeType.bySequenceNum )
		{
			this._refSequenceNum = refSequenceNum;
			this._count = count;
		}
	}
}
