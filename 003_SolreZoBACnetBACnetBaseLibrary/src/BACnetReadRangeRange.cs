/*
 * Models the range argument of a ReadRange request as one of three subclasses: none, by time range
 * and all data. Each subclass fixes its RangeType through the base constructor, so callers can
 * switch on RangeType and then cast to reach the extra fields.
 */
namespace SolreZo.BACnet.BACnetBaseLibrary
{
    public abstract class BACnetReadRangeRange
    {
        private eBACnetRangeType _rangeType;
        public eBACnetRangeType RangeType
        {
            get { return _rangeType; }
        }

        /// <summary>
        /// The constructor is internal, so only this assembly can derive new range kinds. RangeType
        /// has no setter and never changes after construction.
        /// </summary>
        internal BACnetReadRangeRange(eBACnetRangeType type)
        {
            _rangeType = type;
        }
    }

    public class BACnetReadRangeNone : BACnetReadRangeRange
    {
        public BACnetReadRangeNone() :
            base(eBACnetRangeType.none)
        {
        }
    }

    public class BACnetReadRangeByTimeRange : BACnetReadRangeRange
    {
        private BACnetDateTime _beginTime;
        private BACnetDateTime _endTime;

        public BACnetDateTime BeginTime
        {
            get { return _beginTime; }
        }

        public BACnetDateTime EndTime
        {
            get { return _endTime; }
        }

        /// <summary>
        /// The begin and end times are stored as given, without checking their order.
        /// </summary>
        public BACnetReadRangeByTimeRange(BACnetDateTime beginTime, BACnetDateTime endTime) :
            base(eBACnetRangeType.byTimeRange)
        {
            _beginTime = beginTime;
            _endTime = endTime;
        }
    }

    public class BACnetReadRangeAllData : BACnetReadRangeRange
    {
        public BACnetReadRangeAllData() :
            base(eBACnetRangeType.allData)
        {
        }
    }
}
