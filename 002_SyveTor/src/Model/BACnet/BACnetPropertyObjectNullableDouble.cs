/*
 * Holds an optional double-valued property under a caption and produces its display text through
 * the base class's formatting helper.
 */
using System.Windows.Controls;

namespace SyveTor.Model.BACnet
{
    public class BACnetPropertyObjectNullableDouble : BACnetPropertyObject
    {
        #region ctor.

        public BACnetPropertyObjectNullableDouble(string caption)
            : base(caption)
        {
        }

        #endregion ctor.

        #region Properties.

        /// <summary>
        /// Null is allowed and is passed unchanged to GetTextForValue when ValueAsString is read.
        /// </summary>
        public double? Value { get; set; }

        public override string ValueAsString
        {
            get
            {
                return GetTextForValue(Value);
            }
        }

        #endregion Properties.
    }
}
