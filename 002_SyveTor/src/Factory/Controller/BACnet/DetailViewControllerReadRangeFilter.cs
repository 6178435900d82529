/*
 * Holds the parameters for a filtered range read in a detail view: a range type, reference indices
 * for the position and sequence-number filters, a count, and begin and end date-times. The two
 * date-time property objects come in through the constructor and are kept privately. The public
 * date-time getters first look for an edited value through the base class's changed-value lookup,
 * and only then fall back to the property object's own value. Only FilterRangeType raises a change
 * notification; the index and count properties are plain auto-properties.
 */
using System;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Factory.Controller;
using SyveTor.Factory;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerReadRangeFilter : DetailViewControllerBACnet
    {
        private BACnetPropertyObjectBACnetDateTime BeginDateTime { get; set; }
        private BACnetPropertyObjectBACnetDateTime EndDateTime { get; set; }
        /// <summary>
        /// Backing field for FilterRangeType; it holds the enum's default value until the setter is
        /// used.
        /// </summary>
        private eBACnetRangeType _filterRangeType;

        /// <summary>
        /// Stores both property objects exactly as given, without checking them; the date-time
        /// getters below check for null before reading Value.
        /// </summary>
        public DetailViewControllerReadRangeFilter(BACnetPropertyObjectBACnetDateTime beginDateTime, BACnetPropertyObjectBACnetDateTime endDateTime)
        {
            this.BeginDateTime = beginDateTime;
            this.EndDateTime = endDateTime;
        }

        public eBACnetRangeType FilterRangeType
        {
            get
            {
                return this._filterRangeType;
            }
            set
            {
                this._filterRangeType = value;
                // Bindings on the range type are refreshed only through this call.
                this.NotifyPropertyChanged("FilterRangeType");
            }
        }

        //×××××××××××××××××××Filter by Position×××××××××××××××××××

        public UInt32 FilterByPositionRefIdx { get; set; }

        //××××××××××××××××××× Filter by Sequence Number  ×××××××××××××××××××

        public UInt32 FilterBySeqNrRefIdx { get; set; }


        //×××××××××××××××××××Filter Time Begin Ref Time×××××××××××××××××××

        public BACnetPropertyObjectBACnetDateTime PropertyFilterByTimeBeginRefTime
        {
            get
            {
                return this.BeginDateTime;
            }
        }

        /// <summary>
        /// Lets check, if there any changed values for this property
        /// </summary>
        public BACnetDateTime FilterByTimeBeginRefTime
        {
            get
            {
                BACnetDateTime curValue = null;

                //Ok, have a look, if there is a changed value
                if (!TryGetChangedValueBACnetDateTime(this.PropertyFilterByTimeBeginRefTime, out curValue))
                {
                    // No changed value was found, so the getter uses the stored value, leaving
                    // null when the property object or its value is missing.
                    if (this.PropertyFilterByTimeBeginRefTime != null && this.PropertyFilterByTimeBeginRefTime.Value != null)
                    {
                        curValue = this.PropertyFilterByTimeBeginRefTime.Value;
                    }
                }
                return curValue;
            }
        }

        //×××××××××××××××××××Filter Time End Ref Time×××××××××××××××××××

        public BACnetPropertyObjectBACnetDateTime PropertyFilterByTimeEndRefTime
        {
            get
            {
                return this.EndDateTime;
            }
        }

        /// <summary>
        /// Lets check, if there any changed values for this property
        /// </summary>
        public BACnetDateTime FilterByTimeEndRefTime
        {
            get
            {
                BACnetDateTime curValue = null;

                //Ok, have a look, if there is a changed value
                if (!TryGetChangedValueBACnetDateTime(this.PropertyFilterByTimeEndRefTime, out curValue))
                {
                    // Same fallback as for the begin time: the stored value is used, or null if
                    // there is none.
                    if (this.PropertyFilterByTimeEndRefTime != null && this.PropertyFilterByTimeEndRefTime.Value != null)
                    {
                        curValue = this.PropertyFilterByTimeEndRefTime.Value;
                    }
                }

                return curValue;
            }
        }

        //×××××××××××××××××××Filter Count  ×××××××××××××××××××
        public Int32 FilterCount { get; set; }



    }
}
