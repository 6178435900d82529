/*
 * Wraps BACnet property values of many data types in BACnetPropertyObject subclasses, each keeping
 * a strongly typed Value and turning it into display text. SetProperties always runs the base
 * setup first. It then keeps itemsSource as the typed ItemsSource only when its runtime type
 * matches, so a null or mismatched source leaves ItemsSource unchanged. ValueAsString mostly feeds
 * Value through GetTextForValue, which renders list kinds as a count followed by
 * Resources.Elements, and scalar, date and time kinds as formatted text. Counts taken from
 * ItemsSource appear only after SetProperties has received a matching list; until then the text
 * comes from the base class.
 */
using System;
using System.Linq;
using SyveTor.StringTables;
using SyveTor.Views;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.Globalization;
using SyveTor.Model.BACnet;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Holds a list of device/object/property references; its count text comes from the list passed
    /// in, not from ItemsSource.
    /// </summary>
    public class BACnetPropertyObjectListBACnetDevObjPropReference : BACnetPropertyObject
    {
        public BACnetPropertyObjectListBACnetDevObjPropReference( string caption ) : base( caption )
        {
        }

        /// <summary>
        /// Raw references; ValueAsString counts this list directly.
        /// </summary>
        public System.Collections.Generic.List<SolreZo.BACnet.BACnetBaseLibrary.BACnetDevObjPropReference> Value { get; set; }

        /// <summary>
        /// Grid rows for display; only SetProperties assigns them, and the count text here does not
        /// read them.
        /// </summary>
        public System.Collections.Generic.List<BACnetDevObjPropRefGridDisplay> ItemsSource { get; set; }

        public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
                                      SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
        {
			// Base setup runs first so shared state is in place before the typed source is
			// captured.
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			// The as cast yields null for any other list type or a null source, and in that case a
			// previously set ItemsSource is kept.
			var testVal = itemsSource as System.Collections.Generic.List<BACnetDevObjPropRefGridDisplay>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
        }

        public override string GetTextForValue( object value )
        {
			// Counts the passed list itself, so an empty list gives 0 followed by
			// Resources.Elements, while a null or non-list value falls through to the base text.
			var testVal = value as System.Collections.Generic.List<SolreZo.BACnet.BACnetBaseLibrary.BACnetDevObjPropReference>;
			if ( testVal != null )
			{
				// With three references this yields 3, a space, then the localized
				// Resources.Elements text.
				return testVal.Count + " " + Resources.Elements;
			}

		    return base.GetTextForValue( value );
        }

		/// <summary>
		/// Passes the typed list on as object; a null Value fails the cast in GetTextForValue and
		/// reaches the base text.
		/// </summary>
		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}
	}
	#region BACnetPropertyObjectListBACnetAdressBinding

	/// <summary>
	/// Address-binding list whose count text is taken from ItemsSource, ignoring the value
	/// argument.
	/// </summary>
	public class BACnetPropertyObjectListBACnetAdressBinding : BACnetPropertyObject
	{
		public BACnetPropertyObjectListBACnetAdressBinding( string caption ) : base( caption )
		{
		}

		public System.Collections.Generic.List<SolreZo.BACnet.BACnetBaseLibrary.BACnetAddressBinding> Value { get; set; }

		public System.Collections.Generic.List<KeyValueObjectBACnetAdressBinding> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<KeyValueObjectBACnetAdressBinding>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}

		public override string GetTextForValue( object value )
		{
			// Once a matching ItemsSource is set, the count follows the display list even if Value
			// holds a different number of bindings; with no source the base text is used.
			if ( ItemsSource != null )
			{
				// LINQ Count() over a List returns the same number as its Count property.
				int devInstancesCount = ItemsSource.Count( );
				return devInstancesCount + " " + Resources.Elements;
			}
			return base.GetTextForValue( value );
		}

		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}

	}
	#endregion

	#region BACnetPropertyObjectListBACnetObjectId
	/// <summary>
	/// Object identifier list; the summary text counts the KeyValueObjectUInt display entries in
	/// ItemsSource.
	/// </summary>
	public class BACnetPropertyObjectListBACnetObjectId : BACnetPropertyObject
	{
	    public BACnetPropertyObjectListBACnetObjectId( string caption ) : base( caption )
	    {
	    }

		public System.Collections.Generic.List<SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId> Value { get; set; }

		public System.Collections.Generic.List<KeyValueObjectUInt> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<KeyValueObjectUInt>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}

		public override string GetTextForValue( object value )
		{
			// A null ItemsSource, for example before SetProperties or after a non-matching source,
			// sends the raw list to the base text.
			if ( ItemsSource != null )
			{
				return ItemsSource.Count + " " + Resources.Elements;
			}
			return base.GetTextForValue( value );
		}

		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}
	}
	#endregion

    #region BACnetPropertyObjectListBACnetCOVSubscription
    /// <summary>
    /// COV subscription list shown through BACnetCovSubscriptionDisplay rows; the count text
    /// follows those rows.
    /// </summary>
    public class BACnetPropertyObjectListBACnetCOVSubscription : BACnetPropertyObject
	{
		public BACnetPropertyObjectListBACnetCOVSubscription( string caption ) : base( caption )
	    {
	    }

		/// <summary>
		/// Raw subscriptions; ValueAsString passes them on, but GetTextForValue reads them only
		/// when ItemsSource is null.
		/// </summary>
		public System.Collections.Generic.List<SolreZo.BACnet.BACnetObjectLibrary.BACnetCOVSubscription> Value { get; set; }


		public System.Collections.Generic.List<BACnetCovSubscriptionDisplay> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<BACnetCovSubscriptionDisplay>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}

		public override string GetTextForValue( object value )
		{
			if ( ItemsSource != null )
			{
				int devInstancesCount = ItemsSource.Count( );
				return devInstancesCount + " " + Resources.Elements;
			}
			return base.GetTextForValue( value );
		}

		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}

    }
    #endregion

	#region BACnetPropertyObjectListBACnetVTClass

	/// <summary>
	/// VT class list; GetTextForValue is not overridden here, so ValueAsString relies on the base
	/// class to render the enum list.
	/// </summary>
	public class BACnetPropertyObjectListBACnetVTClass : BACnetPropertyObject
	{
		public BACnetPropertyObjectListBACnetVTClass( string caption ) : base( caption )
		{
		}

		public System.Collections.Generic.List<SolreZo.BACnet.BACnetBaseLibrary.eBacnetVtClass> Value { get; set; }


		public System.Collections.Generic.List<KeyValueObject> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			// Accepts only a List<KeyValueObject>; other source types are ignored.
			var testVal = itemsSource as System.Collections.Generic.List<KeyValueObject>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}


		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}

	}
	#endregion

	#region BACnetPropertyObjectListBACnetVtSession
	/// <summary>
	/// VT session list whose text counts the BACnetVtSessionDisplay rows in ItemsSource.
	/// </summary>
	public class BACnetPropertyObjectListBACnetVtSession : BACnetPropertyObject
	{
		public BACnetPropertyObjectListBACnetVtSession( string caption ) : base( caption )
		{
		}

		public System.Collections.Generic.List<SolreZo.BACnet.BACnetObjectLibrary.BACnetVtSession> Value { get; set; }


		public System.Collections.Generic.List<BACnetVtSessionDisplay> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<BACnetVtSessionDisplay>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}

		public override string GetTextForValue( object value )
		{
			// Same ItemsSource-first rule as the other display-backed lists: the count when rows
			// are present, the base text otherwise.
			if ( ItemsSource != null )
			{
				int devInstancesCount = ItemsSource.Count( );
				return devInstancesCount + " " + Resources.Elements;
			}
			return base.GetTextForValue( value );
		}

		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}

	}
	#endregion

    #region BACnetPropertyObjectListAlarm

    /// <summary>
    /// Alarm list; its text comes from the base class, and ItemsSource holds KeyValueObject entries
    /// for display.
    /// </summary>
    public class BACnetPropertyObjectListAlarm : BACnetPropertyObject
    {
        public BACnetPropertyObjectListAlarm( string caption ) : base( caption )
        {
			
        }

		public System.Collections.Generic.List<Alarm> Value { get; set; }


		public System.Collections.Generic.List<KeyValueObject> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<KeyValueObject>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }

    }
    #endregion

    #region BACnetPropertyObjectListBACnetDestination
    /// <summary>
    /// Destination list counted from the value itself, like the device/object/property reference
    /// list.
    /// </summary>
    public class BACnetPropertyObjectListBACnetDestination : BACnetPropertyObject
	{
		public BACnetPropertyObjectListBACnetDestination( string caption ) : base( caption )
		{
		}

		public System.Collections.Generic.List<SolreZo.BACnet.BACnetBaseLibrary.BACnetDestination> Value { get; set; }


		public System.Collections.Generic.List<BACnetDestinationDisplay> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<BACnetDestinationDisplay>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}

		public override string GetTextForValue( object value )
		{
			// The value argument, not ItemsSource, decides the count, so ValueAsString reflects
			// Value even when the display rows differ.
			var testVal = value as System.Collections.Generic.List<SolreZo.BACnet.BACnetBaseLibrary.BACnetDestination>;
			if ( testVal != null )
			{
				return testVal.Count + " " + Resources.Elements;
			}

			return base.GetTextForValue( value );
		}

		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}
	}
    #endregion
	
	#region BACnetPropertyObjectListInt


	#region UInt
	#region BACnetPropertyObjectListInt
	/// <summary>
	/// Signed integer list; only SetProperties is specialized, and the text is left to the base
	/// class.
	/// </summary>
	public class BACnetPropertyObjectListInt : BACnetPropertyObject
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="BACnetPropertyObjectListInt">BACnetPropertyObjectListInt</see> class.
		/// </summary>
		public BACnetPropertyObjectListInt( string caption ) : base( caption )
		{
		}

		public System.Collections.Generic.List<int> Value { get; set; }


		public System.Collections.Generic.List<KeyValueObject> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<KeyValueObject>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}


		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}
	}
	#endregion 
	#endregion	
	#endregion
	#region BACnetPropertyObjectListUInt

	/// <summary>
	/// Unsigned integer list whose text counts the passed list of uint.
	/// </summary>
	public class BACnetPropertyObjectListUInt : BACnetPropertyObject
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="BACnetPropertyObjectListUInt">BACnetPropertyObjectListUInt</see> class.
		/// </summary>
		public BACnetPropertyObjectListUInt( string caption ) : base( caption )
		{
		}

		public System.Collections.Generic.List<uint> Value { get; set; }

		public uint DefaultEntryValue { get; set; }


		public System.Collections.Generic.List<KeyValueObjectUInt> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<KeyValueObjectUInt>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}


		public override string GetTextForValue( object value )
		{
			// Only a List<uint> matches; a List<int> or an array goes to the base text.
			var testVal = value as System.Collections.Generic.List<uint>;
			if ( testVal != null )
			{
				return testVal.Count + " " + Resources.Elements;
			}

			return base.GetTextForValue( value );
		}

		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}
	}
	#endregion

    #region BACnetPropertyObjectListUIntPriority

    /// <summary>
    /// Priority-tagged unsigned list; the count comes from the KeyValueObjectUIntPriority rows
    /// rather than from Value.
    /// </summary>
    public class BACnetPropertyObjectListUIntPriority : BACnetPropertyObject
    {
        public BACnetPropertyObjectListUIntPriority( string caption ) : base( caption )
        {
        }

		/// <summary>
		/// Value as unsigned int. 
		/// </summary>
		public System.Collections.Generic.List<uint> Value { get; set; }

		/// <summary>
		/// Smallest possible value. 
		/// </summary>
		public uint MinValue { get; set; }

		/// <summary>
		/// Biggest possible value. 
		/// </summary>
		public uint MaxValue { get; set; }


		public System.Collections.Generic.List<KeyValueObjectUIntPriority> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<KeyValueObjectUIntPriority>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}


		public override string GetTextForValue( object value )
		{
			// Reports the number of display rows; without a rows list, the uint values go to the
			// base text.
			if ( ItemsSource != null )
			{
				return ItemsSource.Count + " " + Resources.Elements;
			}
			return base.GetTextForValue( value );
		}

		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}
    }
    #endregion

	#region BACnetPropertyObjectListBACnetLogRecord
	/// <summary>
	/// Log record list; the count shown is the number of LogRecordDisplayView rows.
	/// </summary>
	public class BACnetPropertyObjectListBACnetLogRecord : BACnetPropertyObject
	{
	    public BACnetPropertyObjectListBACnetLogRecord( string caption ) : base( caption )
	    {
	    }

		public System.Collections.Generic.List<SolreZo.BACnet.BACnetBaseLibrary.BACnetLogRecord> Value { get; set; }


		public System.Collections.Generic.List<LogRecordDisplayView> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<LogRecordDisplayView>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}

		public override string GetTextForValue( object value )
		{
			if ( ItemsSource != null )
			{
				return ItemsSource.Count + " " + Resources.Elements;
			}
			return base.GetTextForValue( value );
		}

		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}
	}
	#endregion

	#region BACnetPropertyObjectListBACnetLogMultipleRecord
	/// <summary>
	/// Multiple-record log list that uses the same LogRecordDisplayView row type as the
	/// single-record class, so both report the same kind of count.
	/// </summary>
	public class BACnetPropertyObjectListBACnetLogMultipleRecord : BACnetPropertyObject
	{
		public BACnetPropertyObjectListBACnetLogMultipleRecord( string caption ) : base( caption )
	    {
	    }

		public System.Collections.Generic.List<SolreZo.BACnet.BACnetBaseLibrary.BACnetLogMultipleRecord> Value { get; set; }


		public System.Collections.Generic.List<LogRecordDisplayView> ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as System.Collections.Generic.List<LogRecordDisplayView>;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}

		public override string GetTextForValue( object value )
		{
			if ( ItemsSource != null )
			{
				return ItemsSource.Count + " " + Resources.Elements;
			}
			return base.GetTextForValue( value );
		}

		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}

	}
    #endregion

	#region BACnetPropertyObjectListBACnetEventLogRecord
	/// <summary>
	/// Event log record list with only a typed Value; SetProperties, GetTextForValue and
	/// ValueAsString all come from the base class.
	/// </summary>
	public class BACnetPropertyObjectListBACnetEventLogRecord : BACnetPropertyObject
	{
		public BACnetPropertyObjectListBACnetEventLogRecord( string caption ) : base( caption )
	    {
	    }

		public System.Collections.Generic.List<SolreZo.BACnet.BACnetBaseLibrary.BACnetEventLogRecord> Value { get; set; }
    }
    #endregion
    #region BACnetPropertyObjectDouble

    /// <summary>
    /// Double property formatted to the configured number of decimals.
    /// </summary>
    public class BACnetPropertyObjectDouble : BACnetPropertyObject
    {
        public BACnetPropertyObjectDouble( string caption ) : base( caption )
        {
        }

		public override string GetTextForValue( object value )
		{
			// The is test alone already rejects null; the null case is then caught by the next
			// branch.
			if ( ( value != null ) && ( value is double ) )
			{
				// Settings.Resolution sets the fixed-point digits: with 2 the format is F2 and
				// 3.14159 becomes 3.14; the invariant culture keeps a dot as decimal separator
				// whatever the UI culture.
				return ( ( double ) value ).ToString( string.Format( "F{0}" , SyveTor.Tools.Settings.Resolution ) , CultureInfo.InvariantCulture );
			}
			else if ( value == null )
			{
				// Literal text shown for a missing value.
				return "NULL";
			}
			return base.GetTextForValue( value );
		}

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public Double Value { get; set; }


        /// <summary>
        /// Value is a double, so the boxed argument is never null here and the NULL branch is
        /// reached only by direct callers.
        /// </summary>
        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }
    }

    #endregion

    #region BACnetPropertyObjectReal

    /// <summary>
    /// Single-precision counterpart of the double class, using the same Resolution-based format.
    /// </summary>
    public class BACnetPropertyObjectReal : BACnetPropertyObject
    {
        public BACnetPropertyObjectReal( string caption ) : base( caption )
        {
        }

		public override string GetTextForValue( object value )
		{
			if ( ( value != null ) && ( value is float ) )
			{
				// For example, 0.75f with Resolution 3 gives the format F3 and the text 0.750.
				return ( ( float ) value ).ToString( string.Format( "F{0}" , SyveTor.Tools.Settings.Resolution ) , CultureInfo.InvariantCulture );
			}
			else if ( value == null )
			{
				return "NULL";
			}
			return base.GetTextForValue( value );
		}

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public float Value { get; set; }


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }
    }
    #endregion

    #region BACnetPropertyObjectEventState

    /// <summary>
    /// Event state enum property; its text comes from the base GetTextForValue.
    /// </summary>
    public class BACnetPropertyObjectEventState : BACnetPropertyObject
    {
        public BACnetPropertyObjectEventState( string caption ) : base( caption )
        {
        }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public eBacnetEventState Value { get; set; }


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }
    }
    #endregion

    #region BACnetPropertyObjectNotifyType

    /// <summary>
    /// Notify type enum property; its text comes from the base GetTextForValue.
    /// </summary>
    public class BACnetPropertyObjectNotifyType : BACnetPropertyObject
    {
        public BACnetPropertyObjectNotifyType( string caption ) : base( caption )
        {
        }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public eBacnetNotifyType Value { get; set; }


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }

    }
    #endregion

    #region BACnetPropertyObjectBACnetObjectId

    /// <summary>
    /// Single object identifier; besides the base text it offers a static helper for EPICS-style
    /// output.
    /// </summary>
    public class BACnetPropertyObjectBACnetObjectId : BACnetPropertyObject
    {
        public BACnetPropertyObjectBACnetObjectId( string caption ) : base( caption )
        {
        }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public BACnetObjectId Value { get; set; }


		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}

	    /// <summary>
	    /// Builds the text from the identifier's type and instance number, then lowercases the
	    /// whole string, so any upper-case letters in the type's text come out in lower case while
	    /// the digits are unaffected.
	    /// </summary>
	    public static string CreateEpicsStringFromBACnetObjectId(
		    BACnetObjectId bacnetObjectId )
	    {
		    var epicsValueString = string.Empty;
		    // Composite formatting with the current culture; an instance number of 5 makes the
		    // string end in ,5).
		    epicsValueString = String.Format( "[12] ({0},{1})" , bacnetObjectId.type , bacnetObjectId.instNumber );
		    return epicsValueString.ToLower( );
	    }
    }
    #endregion

    #region BACnetPropertyObjectBACnetDateTime

    /// <summary>
    /// Date-time property shown through BACnetObject.BacnetDateTimeToString.
    /// </summary>
    public class BACnetPropertyObjectBACnetDateTime : BACnetPropertyObject
    {
        public BACnetPropertyObjectBACnetDateTime( string caption ) : base( caption )
        {
        }

		public override string GetTextForValue( object value )
		{
			// Null becomes the literal NULL before any type test.
			if ( value == null )
			{
				return "NULL";
			}
			else if ( ( value != null ) && ( value is BACnetDateTime ) )
			{
				// After the is check the as cast cannot fail, so testVal is non-null.
				var testVal = value as BACnetDateTime;
				return BACnetObject.BacnetDateTimeToString( testVal );
			}
			return base.GetTextForValue( value );
		}


        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public BACnetDateTime Value { get; set; }


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }

    }
    #endregion

	#region BACnetPropertyObjectBACnetDateRange

	/// <summary>
	/// Date range shown as the start date, a spaced hyphen, then the end date.
	/// </summary>
	public class BACnetPropertyObjectBACnetDateRange : BACnetPropertyObject
	{
		public BACnetPropertyObjectBACnetDateRange( string caption ) : base( caption )
		{
		}

		public override string GetTextForValue( object value )
		{
			// There is no NULL branch here, unlike the single date and time classes, so a null
			// range goes to the base text.
			if ( ( value != null ) && ( value is BACnetDateRange ) )
			{
				var testVal = value as BACnetDateRange;
				// Both ends use the same BacnetDateToString routine, so they share one format.
				return BACnetObject.BacnetDateToString( testVal.Start ) +
					" - " + BACnetObject.BacnetDateToString( testVal.End );
			}
			return base.GetTextForValue( value );
		}


		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public BACnetDateRange Value { get; set; }


		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}

	}
    #endregion

	#region BACnetPropertyObjectBACnetWeeklySchedule

	/// <summary>
	/// Weekly schedule property; its text counts the daily schedules of the schedule captured from
	/// itemsSource.
	/// </summary>
	public class BACnetPropertyObjectBACnetWeeklySchedule : BACnetPropertyObject
	{
		public BACnetPropertyObjectBACnetWeeklySchedule( string caption ) : base( caption )
		{
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public BACnetWeeklySchedule Value { get; set; }


		public BACnetWeeklySchedule ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			// Here itemsSource is a single BACnetWeeklySchedule, not a list.
			var testVal = itemsSource as BACnetWeeklySchedule;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}

		public override string GetTextForValue( object value )
		{
			if ( ItemsSource != null )
			{

				// Counts the DailySchedules entries; a BACnet weekly schedule with one daily
				// schedule per weekday gives 7.
				int devInstancesCount = ItemsSource.DailySchedules.Count( );
				return devInstancesCount + " " + Resources.Elements;
			}
			return base.GetTextForValue( value );
		}


		public override string ValueAsString
		{
			get
			{
				return GetTextForValue( Value );
			}
		}

	}
    #endregion

    #region BACnetPropertyObjectBACnetExceptionSchedule

    /// <summary>
    /// Exception schedule property whose text counts its special events.
    /// </summary>
    public class BACnetPropertyObjectBACnetExceptionSchedule : BACnetPropertyObject
    {
        public BACnetPropertyObjectBACnetExceptionSchedule( string caption ) : base( caption )
        {
        }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public BACnetExceptionSchedule Value { get; set; }


		public BACnetExceptionSchedule ItemsSource { get; set; }

		public override void SetProperties( SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop , string caption ,
									  SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj , eListType listType = eListType.None , object itemsSource = null )
		{
			base.SetProperties( prop , caption , Obj , listType , itemsSource );
			var testVal = itemsSource as BACnetExceptionSchedule;
			if ( testVal != null )
			{
				ItemsSource = ( testVal );
			}
		}

		public override string GetTextForValue( object value )
		{
			if ( ItemsSource != null )
			{
				// An exception schedule with no special events shows 0 elements.
				return ItemsSource.SpecialEvents.Count + " " + Resources.Elements;
			}
			return base.GetTextForValue( value );
		}

        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }
    }
    #endregion

    #region BACnetPropertyObjectBACnetDate

    /// <summary>
    /// Single date rendered by BACnetObject.BacnetDateToString, with NULL for a null value.
    /// </summary>
    public class BACnetPropertyObjectBACnetDate : BACnetPropertyObject
    {
        public BACnetPropertyObjectBACnetDate( string caption ) : base( caption )
        {
        }

		public override string GetTextForValue( object value )
		{
			if (value == null)
			{
				return "NULL";
			}
			else if ((value != null) && (value is BACnetDate))
			{
				var testVal = value as BACnetDate;
				return BACnetObject.BacnetDateToString(testVal);
			}
			return base.GetTextForValue(value);
		}

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public BACnetDate Value { get; set; }


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }
    }
    #endregion

    #region BACnetPropertyObjectBACnetTime

    /// <summary>
    /// Time property rendered by the time's own TimeToString.
    /// </summary>
    public class BACnetPropertyObjectBACnetTime : BACnetPropertyObject
    {
        public BACnetPropertyObjectBACnetTime( string caption ) : base( caption )
        {
        }

		public override string GetTextForValue( object value )
		{
			if ( value == null )
			{
				return "NULL";
			}
			else if ( ( value != null ) && ( value is BACnetTime ) )
			{
				var testVal = value as BACnetTime;
				// TimeToString belongs to BACnetTime itself, unlike the date classes, which go
				// through static BACnetObject helpers.
				return testVal.TimeToString( );
			}
			return base.GetTextForValue( value );
		}
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public SolreZo.BACnet.BACnetBaseLibrary.BACnetTime Value { get; set; }


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }
    }
    #endregion

    #region BACnetPropertyObjectReliability

    /// <summary>
    /// Reliability enum property; its text comes from the base GetTextForValue.
    /// </summary>
    public class BACnetPropertyObjectReliability : BACnetPropertyObject
    {
        public BACnetPropertyObjectReliability( string caption ) : base( caption )
        {
        }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public eBacnetReliability Value { get; set; }


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }

    }
    #endregion

    #region BACnetPropertyObjectPolarity

    /// <summary>
    /// Polarity enum property; its text comes from the base GetTextForValue.
    /// </summary>
    public class BACnetPropertyObjectPolarity : BACnetPropertyObject
    {
        public BACnetPropertyObjectPolarity( string caption ) : base( caption )
        {
        }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public eBacnetPolarity Value { get; set; }


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }

    }
    #endregion

    #region BACnetPropertyObjectBaseLibProperty


    /// <summary>
    /// Wraps a whole BACnetProperty as the value; its text comes from the base GetTextForValue.
    /// </summary>
    public class BACnetPropertyObjectBaseLibProperty : BACnetPropertyObject
    {
        public BACnetPropertyObjectBaseLibProperty( string caption ) : base( caption )
        {
        }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty Value { get; set; }


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }

    }
    #endregion

    #region BACnetPropertyObjectBACnetDevObjPropReference

    /// <summary>
    /// Single device/object/property reference, rendered through ToString rather than a
    /// ValueAsString override.
    /// </summary>
    public class BACnetPropertyObjectBACnetDevObjPropReference : BACnetPropertyObject
    {
        public BACnetPropertyObjectBACnetDevObjPropReference( string caption ) : base( caption )
        {
        }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public BACnetDevObjPropReference Value { get; set; }

		public override string ToString()
		{
			// The device part is included only when DeviceId has the Device object type; any other
			// type prints just the object and the property.
			if (Value.DeviceId.type == (BACnetObjectType)eBACnetObjectType.Device)
			{

				// Shape: device label and instance, slash, object label with type and instance,
				// slash, property label and property; the object instance uses the invariant
				// culture, and the device instance uses default conversion.
				return SyveTor.StringTables.Resources.Device + ": " + Value.DeviceId.instNumber + " / " +
					SyveTor.StringTables.Resources.Object + ": " + Value.ObjectId.type.EnumValue + " " +
					Value.ObjectId.instNumber.ToString(CultureInfo.InvariantCulture) + " / " + SyveTor.StringTables.Resources.Property + ": " + Value.PropertyId.EnumValue;


			}
			else
			{
				return SyveTor.StringTables.Resources.Object + ": " + Value.ObjectId.type.EnumValue + " " +
					Value.ObjectId.instNumber.ToString(CultureInfo.InvariantCulture) + " / " + SyveTor.StringTables.Resources.Property + ": " + Value.PropertyId.EnumValue;

			}
		}
    }
    #endregion

    #region BACnetPropertyObjectBACnetClientCOV

    /// <summary>
    /// Client COV increment property shown as its RealIncrement number.
    /// </summary>
    public class BACnetPropertyObjectBACnetClientCOV : BACnetPropertyObject
    {
        public BACnetPropertyObjectBACnetClientCOV( string caption ) : base( caption )
        {
        }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
		public BACnetClientCOV Value { get; set; }

		public override string GetTextForValue( object value )
		{
			if ( ( value != null ) && ( value is BACnetClientCOV ) )
			{
				var testVal = ( BACnetClientCOV ) value;
				// Doubled braces escape literal braces, so Resolution 2 gives the format {0:F2}.
				var format = string.Format( "{{0:F{0}}}" , SyveTor.Tools.Settings.Resolution );
				// No culture is passed, so the current culture picks the decimal separator;
				// RealIncrement 0.5 with Resolution 2 gives 0.50 or 0,50.
				return string.Format( string.Format( format , testVal.RealIncrement ) );
			}
			return base.GetTextForValue( value );
		}


        public override string ValueAsString
        {
			get
			{
				return GetTextForValue( Value );
			}
        }
    }
    #endregion

    #region BACnetPropertyObjectProprietary

    /// <summary>
    /// Proprietary property whose display text is the EPICs string from the base class.
    /// </summary>
    public class BACnetPropertyObjectProprietary : BACnetPropertyObject
    {
        public BACnetPropertyObjectProprietary( string caption ) : base( caption )
        {
        }

        public override string ValueAsString
        {
            // Bypasses GetTextForValue entirely, so no count or NULL handling applies.
            get { return EPICs; }
        }
    }
    #endregion
}
