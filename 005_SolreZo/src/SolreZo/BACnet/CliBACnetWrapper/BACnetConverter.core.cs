/*
 * Converts the native property contents that the BACnet stack returns into managed property
 * objects, and turns managed values back into EPICS text. When reading,
 * InitializeBACnetPropertyBase calls ElementsOf. ElementsOf walks the native element array, steps
 * through it by ElementSize and decodes each element with ElementOf. ElementBytes then turns
 * numeric and boolean elements into bytes, and PrintContents asks the stack for the EPICS text.
 * When writing, ToEpics chooses either a property's data or its bytes and formats them with
 * ElementEpics, which recurses into constructed values and uses ObjectIdEpics for identifiers
 * given as text. Every method is static and works only on its arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace SolreZo.BACnet.CliBACnetWrapper
{
   public static partial class BACnetConverter
   {
      /// <summary>
      /// Builds the managed property from native contents. Numbers and booleans become bytes in
      /// machine order (REAL 4, DOUBLE 8, UNSIGNED/SIGNED/ENUMERATED 4, BOOLEAN 1); strings
      /// become UTF-8 bytes with the string as property data; other single values and every
      /// array become property data (an array as a list of its elements, NULL as null). The EPICS
      /// text comes from the stack.
      /// </summary>
      /// <param name="objType">Object type</param>
      /// <param name="propId">Property ID</param>
      /// <param name="pContents">Property contents</param>
      /// <param name="arrayIndex">Array index that was read, -1 for the whole property</param>
      /// <returns>Managed counterpart of the native contents</returns>
      internal static unsafe BACnetBaseLibrary.BACnetPropertyBase InitializeBACnetPropertyBase(
         BACnetBaseLibrary.BACnetObjectType objType,
         BACnetBaseLibrary.BACnetPropertyId propId,
         tagBACNET_PROPERTY_CONTENTS* pContents,
         Int32 arrayIndex)
      {
         // The description decides whether a single element still counts as a list: an array
         // property read whole (arrayIndex -1) stays a list even when it holds one element.
         BACnetBaseLibrary.BACnetPropertyDescription descr = GetPropertyDescription(objType, propId);
         List<Object> elements = ElementsOf(pContents);
         // Example: one element of an array property read at index 3 gives false. Zero elements
         // give true, because Count != 1, so an empty read becomes an empty list. elements[0] is
         // therefore only reached when there is exactly one element.
         Boolean isList = elements.Count != 1 || (descr.IsArray && arrayIndex == -1);
         Byte[] data = null;
         Object propertyData = isList ? elements : elements[0];
         // single is null both for multi-element lists and for a lone NULL element, so neither of
         // these takes the byte branches below.
         Object single = elements.Count == 1 ? elements[0] : null;
         // Strings and object identifiers keep their managed value as property data and also get
         // bytes. Numbers and booleans keep only bytes.
         if (single is String)
            data = Encoding.UTF8.GetBytes((String)single);
         else if (single is BACnetBaseLibrary.BACnetObjectId)
            data = ElementBytes(single);
         else if (single != null && ElementBytes(single) != null)
         {
            // Example: a lone REAL 21.5 gives 4 bytes, and its property data is cleared so that
            // readers use the bytes.
            data = ElementBytes(single);
            propertyData = null;
         }
         // This overrides any bytes set above. It joins each element's bytes, and elements without
         // bytes (strings, dates, NULL) add nothing. Three REALs give 12 bytes, and an array of
         // strings gives an empty array.
         if (isList)
            data = elements.SelectMany(e => ElementBytes(e) ?? new Byte[0]).ToArray();

         // The element count and the index that was read are stored with the property, whether it
         // is a list or a single value.
         var res = new BACnetBaseLibrary.BACnetPropertyBase(descr, data, objType, elements.Count, arrayIndex, propertyData);
         // The EPICS text is printed from the native contents, not from the managed values built
         // above.
         res.EpicsString = PrintContents(pContents);
         return res;
      }

      /// <summary>
      /// Converts a native string to a managed one (UTF-8 text).
      /// </summary>
      public static unsafe String PrintBACnetString(tagBACNET_STRING str)
      {
         // A non-positive length or a zero data pointer gives an empty string. length counts
         // bytes, so multi-byte UTF-8 text decodes to fewer characters than length.
         if (str.length <= 0 || str.pData == 0)
            return String.Empty;
         return new String((sbyte*)str.pData, 0, str.length, Encoding.UTF8);
      }

      /// <summary>
      /// The stack prints into an 8192-byte heap buffer. The text is read up to the first zero byte
      /// as UTF-8, and the buffer is freed before returning.
      /// </summary>
      internal static unsafe String PrintContents(tagBACNET_PROPERTY_CONTENTS* pContents)
      {
         const Int32 bufferLength = 8192;
         sbyte* buffer = (sbyte*)Module1.malloc(bufferLength);
         Module1.BACnetSPrintPropertyContents(buffer, bufferLength, pContents);
         String ret = new String(buffer, 0, StrLen(buffer), Encoding.UTF8);
         Module1.free(buffer);
         return ret;
      }

      /// <summary>
      /// Counts the bytes before the terminating zero, so the buffer must contain one.
      /// </summary>
      static unsafe Int32 StrLen(sbyte* s)
      {
         Int32 n = 0;
         while (s[n] != 0)
            n++;
         return n;
      }

      /// <summary>
      /// The elements of native contents as managed values.
      /// </summary>
      internal static unsafe List<Object> ElementsOf(tagBACNET_PROPERTY_CONTENTS* c)
      {
         // Builds one entry for each of contentsCount elements, in order; a count of zero or less
         // gives an empty list.
         var ret = new List<Object>();
         for (Int32 i = 0; i < c->contentsCount; i++)
         {
            // The null mask holds one byte per element, and a nonzero byte marks that element as
            // NULL without its slot in pData being read. A zero mask pointer means no element is
            // NULL.
            if (c->pNullMask != 0 && ((Byte*)c->pNullMask)[i] != 0)
               ret.Add(null);
            else
               ret.Add(ElementOf(c->dataType, (Byte*)c->pData + i * ElementSize(c->dataType)));
         }
         return ret;
      }

      /// <summary>
      /// The stride between elements in pData. It must match the native layout of each type, or
      /// every element after the first is read from the wrong place.
      /// </summary>
      static unsafe Int32 ElementSize(Int32 dataType)
      {
         switch ((tagBACNET_DATA_TYPE)dataType)
         {
            case tagBACNET_DATA_TYPE.BACNET_DOUBLE:
            case tagBACNET_DATA_TYPE.BACNET_OBJECT_ID:
               return 8;
            case tagBACNET_DATA_TYPE.BACNET_CHARACTER_STRING:
               return sizeof(tagBACNET_STRING);
            case tagBACNET_DATA_TYPE.BACNET_BIT_STRING:
               return sizeof(tagBACNET_BIT_STRING);
            case tagBACNET_DATA_TYPE.BACNET_DATE_RANGE:
               return sizeof(tagBACNET_DATE_RANGE);
            case tagBACNET_DATA_TYPE.BACNET_DATE_TIME:
               return sizeof(tagBACNET_DATE_TIME);
            case tagBACNET_DATA_TYPE.BACNET_DAILY_SCHEDULE:
               return sizeof(tagBACNET_DAILY_SCHEDULE);
            case tagBACNET_DATA_TYPE.BACNET_SPECIAL_EVENT:
               return sizeof(tagBACNET_SPECIAL_EVENT);
            case tagBACNET_DATA_TYPE.BACNET_CALENDAR_ENTRY:
               return sizeof(tagBACNET_CALENDAR_ENTRY);
            case tagBACNET_DATA_TYPE.BACNET_DESTINATION:
               return sizeof(tagBACNET_DESTINATION);
            default:
               // Covers BOOLEAN, UNSIGNED, SIGNED, ENUMERATED, REAL, DATE and TIME, and also any
               // type not listed above.
               return 4;
         }
      }

      /// <summary>
      /// One element as its managed value: constructed ones as the 003 types that 004's DataTo*
      /// and the app read (a daily schedule's and a special event's time values through
      /// BACnetClient.GetBACnetTimeValue, a special event's period as its date, date range, week
      /// and day or calendar identifier).
      /// </summary>
      internal static unsafe Object ElementOf(Int32 dataType, Byte* e)
      {
         // Types that are not listed fall through to null at the end.
         switch ((tagBACNET_DATA_TYPE)dataType)
         {
            case tagBACNET_DATA_TYPE.BACNET_BOOLEAN:
               // A BOOLEAN is stored as a 4-byte word, and any nonzero value counts as true.
               return *(UInt32*)e != 0;
            case tagBACNET_DATA_TYPE.BACNET_UNSIGNED:
            case tagBACNET_DATA_TYPE.BACNET_ENUMERATED:
               // Boxed as UInt32, so ElementBytes later gives 4 bytes for UNSIGNED and ENUMERATED
               // alike.
               return *(UInt32*)e;
            case tagBACNET_DATA_TYPE.BACNET_SIGNED:
               return *(Int32*)e;
            case tagBACNET_DATA_TYPE.BACNET_REAL:
               return *(Single*)e;
            case tagBACNET_DATA_TYPE.BACNET_DOUBLE:
               return *(Double*)e;
            case tagBACNET_DATA_TYPE.BACNET_CHARACTER_STRING:
               return PrintBACnetString(*(tagBACNET_STRING*)e);
            case tagBACNET_DATA_TYPE.BACNET_BIT_STRING:
               var bs = (tagBACNET_BIT_STRING*)e;
               var bits = new BitArray(bs->bitCount);
               // Bit 0 is the high bit of the first byte; for example, bit 9 is byte 1 tested with
               // 0x80 >> 1 = 0x40.
               for (Int32 i = 0; i < bs->bitCount; i++)
                  bits[i] = (bs->bits[i / 8] & (0x80 >> (i % 8))) != 0;
               return bits;
            case tagBACNET_DATA_TYPE.BACNET_DATE:
               var d = (tagBACNET_DATE*)e;
               // The native year is stored as an offset from 1900, with 255 meaning unspecified;
               // for example, 99 gives 1999.
               return new BACnetBaseLibrary.BACnetDate { Year = d->year == 255 ? BACnetBaseLibrary.BACnetConstants.UnspecifiedYear : 1900 + d->year, Month = d->month, DayOfMonth = d->day, DayOfWeek = d->dayOfWeek };
            case tagBACNET_DATA_TYPE.BACNET_TIME:
               var t = (tagBACNET_TIME*)e;
               return new BACnetBaseLibrary.BACnetTime { Hour = t->hour, Minute = t->minute, Second = t->second, Hundredths = t->hundredths };
            case tagBACNET_DATA_TYPE.BACNET_OBJECT_ID:
               var o = (tagBACNET_OBJECT_ID*)e;
               return new BACnetBaseLibrary.BACnetObjectId((BACnetBaseLibrary.BACnetObjectType)(Int32)o->type, o->instance);
            case tagBACNET_DATA_TYPE.BACNET_DATE_RANGE:
               // A date range is two native dates packed side by side, with the start at e and the
               // end 4 bytes later.
               return new BACnetBaseLibrary.BACnetDateRange { Start = (BACnetBaseLibrary.BACnetDate)ElementOf((Int32)tagBACNET_DATA_TYPE.BACNET_DATE, e), End = (BACnetBaseLibrary.BACnetDate)ElementOf((Int32)tagBACNET_DATA_TYPE.BACNET_DATE, e + 4) };
            case tagBACNET_DATA_TYPE.BACNET_DATE_TIME:
               // The date comes first, and the time follows 4 bytes later.
               return new BACnetBaseLibrary.BACnetDateTime { Date = (BACnetBaseLibrary.BACnetDate)ElementOf((Int32)tagBACNET_DATA_TYPE.BACNET_DATE, e), Time = (BACnetBaseLibrary.BACnetTime)ElementOf((Int32)tagBACNET_DATA_TYPE.BACNET_TIME, e + 4) };
            case tagBACNET_DATA_TYPE.BACNET_DAILY_SCHEDULE:
               var ds = (tagBACNET_DAILY_SCHEDULE*)e;
               // The time values are copied out by BACnetClient.GetBACnetTimeValue, valueCount of
               // them.
               return new BACnetBaseLibrary.BACnetDailySchedule { EntryCount = ds->valueCount, Entries = BACnetClient.GetBACnetTimeValue(ds->time, ds->valueCount) };
            case tagBACNET_DATA_TYPE.BACNET_CALENDAR_ENTRY:
               // The first 4 bytes hold the choice tag, and the choice itself starts 4 bytes in.
               return new BACnetBaseLibrary.BACnetCalendarEntry { Tag = *(Int32*)e, Entry = CalendarEntryOf(*(Int32*)e, e + 4) };
            case tagBACNET_DATA_TYPE.BACNET_SPECIAL_EVENT:
               var se = (tagBACNET_SPECIAL_EVENT*)e;
               // With period tag 0, the calendar entry's tag is read from the struct and its
               // choice from 8 bytes in. Any other tag reads a calendar's object identifier from 4
               // bytes in.
               var ev = new BACnetBaseLibrary.BACnetSpecialEvent
               {
                  Tag = (BACnetBaseLibrary.BACnetSpecialEvent.eBACnetPeriodType)se->periodTag,
                  Period = se->periodTag == 0 ? CalendarEntryOf(se->calendarEntry.tag, e + 8) : ElementOf((Int32)tagBACNET_DATA_TYPE.BACNET_OBJECT_ID, e + 4),
                  EntryCount = se->valueCount,
                  EventPriority = (Byte)se->priority
               };
               // The time values are appended to the Entries list that the new object already
               // holds.
               ev.Entries.AddRange(BACnetClient.GetBACnetTimeValue(se->timeValues, se->valueCount));
               return ev;
            case tagBACNET_DATA_TYPE.BACNET_DESTINATION:
               var dst = (tagBACNET_DESTINATION*)e;
               // Valid days take 7 bits and transitions take 3, each starting at the high bit.
               // Recipient tag 0 reads a device identifier; any other tag copies len bytes of the
               // MAC address.
               return new BACnetBaseLibrary.BACnetDestination
               {
                  ValidDaysRaw = BitsOf(dst->validDays, 7),
                  FromTime = (BACnetBaseLibrary.BACnetTime)ElementOf((Int32)tagBACNET_DATA_TYPE.BACNET_TIME, (Byte*)&dst->fromTime),
                  ToTime = (BACnetBaseLibrary.BACnetTime)ElementOf((Int32)tagBACNET_DATA_TYPE.BACNET_TIME, (Byte*)&dst->toTime),
                  IssueConfNotification = dst->issueConfirmedNotifications != 0,
                  Transitions = BitsOf(dst->transitions, 3),
                  ProcessId = dst->processId,
                  RecipientType = (BACnetBaseLibrary.eBACnetRecipientType)dst->recipientTag,
                  RecipientData = dst->recipientTag == 0 ? ElementOf((Int32)tagBACNET_DATA_TYPE.BACNET_OBJECT_ID, (Byte*)&dst->device)
                     : new BACnetBaseLibrary.BACnetAddress { net = dst->address.net, len = dst->address.len, adr = Enumerable.Range(0, dst->address.len).Select(i => dst->address.adr[i]).ToArray() }
               };
         }
         // An unknown type becomes null, which ElementsOf stores just like a NULL element.
         return null;
      }

      /// <summary>
      /// The first count bits of a byte, the first one 0x80 (a destination's valid days and
      /// transitions).
      /// </summary>
      static BitArray BitsOf(Byte bits, Int32 count)
      {
         // Example: bits 0xA0 with count 3 gives true, false, true.
         return new BitArray(Enumerable.Range(0, count).Select(i => (bits & (0x80 >> i)) != 0).ToArray());
      }

      /// <summary>
      /// A calendar entry's choice: a date (tag 0), a date range (1) or a week and day.
      /// </summary>
      static unsafe Object CalendarEntryOf(Int32 tag, Byte* e)
      {
         // Tags 0 and 1 reuse ElementOf's DATE and DATE_RANGE cases. Any other tag reads three
         // bytes: month, week of month and day of week.
         if (tag == 0 || tag == 1)
            return ElementOf((Int32)(tag == 0 ? tagBACNET_DATA_TYPE.BACNET_DATE : tagBACNET_DATA_TYPE.BACNET_DATE_RANGE), e);
         return new BACnetBaseLibrary.BACnetWeekNDay { Month = (BACnetBaseLibrary.eBACnetMonth)e[0], WeekOfMonth = e[1], DayOfWeek = (BACnetBaseLibrary.eBACnetDayOfWeek)e[2] };
      }

      internal static Byte[] ElementBytes(Object e)
      {
         // An identifier becomes its type value's bytes followed by its instance's bytes, in
         // machine order.
         if (e is BACnetBaseLibrary.BACnetObjectId)
         {
            var id = (BACnetBaseLibrary.BACnetObjectId)e;
            return BitConverter.GetBytes(id.type.Value).Concat(BitConverter.GetBytes(id.instNumber)).ToArray();
         }
         if (e is Single) return BitConverter.GetBytes((Single)e);
         if (e is Double) return BitConverter.GetBytes((Double)e);
         if (e is UInt32) return BitConverter.GetBytes((UInt32)e);
         if (e is Int32) return BitConverter.GetBytes((Int32)e);
         // A boolean gives a single byte. Strings, dates and other values give null, which callers
         // treat as having no bytes.
         if (e is Boolean) return BitConverter.GetBytes((Boolean)e);
         return null;
      }

      /// <summary>
      /// The EPICS text of a managed property's value, for the stack to read: its property data
      /// if it has some, else its bytes read as its data type.
      /// </summary>
      internal static String ToEpics(BACnetBaseLibrary.BACnetPropertyBase prop)
      {
         // Property data that was read comes first, then data set for writing. A byte array is an
         // IList, but it is handled as raw bytes below.
         Object value = prop.ProperyData ?? prop.WritePropertyData;
         var list = value as IList;
         if (list != null && !(value is Byte[]))
            return "{" + String.Join(", ", list.Cast<Object>().Select(ElementEpics)) + "}";
         if (value != null && !(value is Byte[]))
            return ElementEpics(value);
         // Raw bytes are read as the declared type: 8 or more bytes as a 64-bit value, otherwise
         // as 32-bit. For REAL, 8 bytes are a double narrowed to a float.
         Byte[] data = prop.DataToByteArray;
         if (data == null)
            return "NULL";
         switch (prop.DataType.EnumValue)
         {
            case BACnetBaseLibrary.eBACnetDataType.Real:
               return ElementEpics(data.Length >= 8 ? (Single)BitConverter.ToDouble(data, 0) : BitConverter.ToSingle(data, 0));
            case BACnetBaseLibrary.eBACnetDataType.Double:
               return ElementEpics(data.Length >= 8 ? BitConverter.ToDouble(data, 0) : BitConverter.ToSingle(data, 0));
            case BACnetBaseLibrary.eBACnetDataType.Signed:
               return ElementEpics(data.Length >= 8 ? BitConverter.ToInt64(data, 0) : BitConverter.ToInt32(data, 0));
            case BACnetBaseLibrary.eBACnetDataType.Boolean:
               // Any nonzero byte counts as true, so both 1-byte and 4-byte booleans read
               // correctly.
               return ElementEpics(data.Any(b => b != 0));
            case BACnetBaseLibrary.eBACnetDataType.CharString:
               return ElementEpics(Encoding.UTF8.GetString(data));
            default:
               // Example on a little-endian machine: the bytes 2A 00 00 00 give 42, and a single
               // byte gives its own value.
               return ElementEpics(data.Length >= 8 ? BitConverter.ToUInt64(data, 0) : data.Length >= 4 ? BitConverter.ToUInt32(data, 0) : data[0]);
         }
      }

      /// <summary>
      /// "type,instance", the type by its number or by its EPICS name (analog-input, event-enrollment),
      /// as the EPICS text of that identifier; text that names none stays as it is, for the stack
      /// to refuse.
      /// </summary>
      private static String ObjectIdEpics(String text)
      {
         // Only the first comma splits the text. Hyphens are dropped from the type part, and it is
         // compared, ignoring case, with enum member names that have their underscores removed.
         var parts = text.Split(',');
         String name = parts[0].Trim().Replace("-", "");
         UInt32 type, instance;
         var named = Enum.GetValues(typeof(BACnetBaseLibrary.eBACnetObjectType)).Cast<BACnetBaseLibrary.eBACnetObjectType>()
            .Where(t => String.Equals(t.ToString().Replace("_", ""), name, StringComparison.OrdinalIgnoreCase)).ToList();
         // NumberStyles.None accepts only plain digits. Because && binds tighter than ||, the text
         // is returned unchanged when the type is neither a number nor a name, when there are not
         // exactly two parts, or when the instance is not plain digits.
         Boolean isNumber = UInt32.TryParse(name, NumberStyles.None, CultureInfo.InvariantCulture, out type);
         if (!isNumber && named.Count == 0 || parts.Length != 2 || !UInt32.TryParse(parts[1].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out instance))
            return text;
         // When several members match, the first one in enum order is used.
         if (!isNumber)
            type = (UInt32)named[0];
         // The identifier goes back through ElementEpics, so it prints as "(type, instance)", the
         // same as identifiers read from devices.
         return ElementEpics(new BACnetBaseLibrary.BACnetObjectId(new BACnetBaseLibrary.BACnetObjectType(type), instance));
      }

      /// <summary>
      /// The EPICS text of one value; dates, date ranges and calendar entries as 003 prints them,
      /// schedules' time values as "(time, [data type] value)", special events as "([0] calendar
      /// entry or [1] calendar, (time values), priority)", destinations as "(valid days, from, to,
      /// [0] device or [1] (network, MAC), process id, confirmed, transitions)".
      /// </summary>
      internal static String ElementEpics(Object e)
      {
         // The invariant culture keeps decimal points and digits the same whatever the machine's
         // locale is.
         var inv = CultureInfo.InvariantCulture;
         if (e == null) return "NULL";
         if (e is String) return "\"" + e + "\"";
         if (e is Boolean) return (Boolean)e ? "TRUE" : "FALSE";
         // A bit string prints as "{T,F,T}", without the spaces used between list elements.
         if (e is BitArray) return "{" + String.Join(",", ((BitArray)e).Cast<Boolean>().Select(b => b ? "T" : "F")) + "}";
         // The type is printed as its number; for example, "(0, 12)".
         if (e is BACnetBaseLibrary.BACnetObjectId)
            return String.Format(inv, "({0}, {1})", ((BACnetBaseLibrary.BACnetObjectId)e).type.Value, ((BACnetBaseLibrary.BACnetObjectId)e).instNumber);
         if (e is BACnetBaseLibrary.BACnetTime)
            return ((BACnetBaseLibrary.BACnetTime)e).TimeToString();
         if (e is BACnetBaseLibrary.BACnetDate)
            return ((BACnetBaseLibrary.BACnetDate)e).CreateEPICSWithoutType();
         // The date and time are joined by a comma with no space and wrapped in parentheses.
         if (e is BACnetBaseLibrary.BACnetDateTime)
            return "(" + ElementEpics(((BACnetBaseLibrary.BACnetDateTime)e).Date) + "," + ElementEpics(((BACnetBaseLibrary.BACnetDateTime)e).Time) + ")";
         if (e is BACnetBaseLibrary.BACnetDateRange)
            return ((BACnetBaseLibrary.BACnetDateRange)e).CreateEPICS();
         if (e is BACnetBaseLibrary.BACnetCalendarEntry)
            return ((BACnetBaseLibrary.BACnetCalendarEntry)e).BuildEpicsString();
         if (e is BACnetBaseLibrary.BACnetTimeValueObject)
         {
            var tv = (BACnetBaseLibrary.BACnetTimeValueObject)e;
            // A text buffer is printed as it is, without quotes, while any other buffer goes
            // through ElementEpics.
            var text = tv.Value.Buffer as String;
            // An object identifier as the time value editor takes it, "analog-input,12", is sent as
            // the identifier it names; one read from a device is already "(0, 12)".
            if (tv.Value.Tag == BACnetBaseLibrary.eBACnetDataType.ObjectIdentifier && text != null && !text.StartsWith("(", StringComparison.Ordinal))
               text = ObjectIdEpics(text);
            // The bracketed number is the data type's enum value, which tells the stack how to
            // read the value that follows.
            return "(" + tv.Time.TimeToString() + ", [" + (Int32)tv.Value.Tag + "] " + (text ?? ElementEpics(tv.Value.Buffer)) + ")";
         }
         if (e is BACnetBaseLibrary.BACnetDailySchedule)
            return "(" + String.Join(", ", ((BACnetBaseLibrary.BACnetDailySchedule)e).Entries.Select(ElementEpics)) + ")";
         if (e is BACnetBaseLibrary.BACnetWeeklySchedule)
            return "(" + String.Join(", ", ((BACnetBaseLibrary.BACnetWeeklySchedule)e).DailySchedules.Select(ElementEpics)) + ")";
         if (e is BACnetBaseLibrary.BACnetExceptionSchedule)
            return "(" + String.Join(", ", ((BACnetBaseLibrary.BACnetExceptionSchedule)e).SpecialEvents.Select(ElementEpics)) + ")";
         if (e is BACnetBaseLibrary.BACnetSpecialEvent)
         {
            var se = (BACnetBaseLibrary.BACnetSpecialEvent)e;
            // A calendar reference prints as [1] and its identifier. Otherwise the period is
            // wrapped in a calendar entry whose tag comes from its runtime type: a date is 0, a
            // range is 1 and anything else is 2, matching CalendarEntryOf.
            String period = se.Tag == BACnetBaseLibrary.BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarReference ? "[1] " + ElementEpics(se.Period)
               : "[0] " + ElementEpics(new BACnetBaseLibrary.BACnetCalendarEntry { Tag = se.Period is BACnetBaseLibrary.BACnetDate ? 0 : se.Period is BACnetBaseLibrary.BACnetDateRange ? 1 : 2, Entry = se.Period });
            return "(" + period + ", (" + String.Join(", ", se.Entries.Select(ElementEpics)) + "), " + se.EventPriority.ToString(inv) + ")";
         }
         if (e is BACnetBaseLibrary.BACnetDestination)
         {
            var d = (BACnetBaseLibrary.BACnetDestination)e;
            // The device form is assumed first. An address prints its network number and its MAC
            // bytes as uppercase hex with no separators; for example, network 5 with bytes 0A 01
            // gives "[1] (5, 0A01)".
            String recipient = "[0] " + ElementEpics(d.RecipientData);
            if (d.RecipientType == BACnetBaseLibrary.eBACnetRecipientType.RecipientAddress)
            {
               var a = (BACnetBaseLibrary.BACnetAddress)d.RecipientData;
               recipient = String.Format(inv, "[1] ({0}, {1})", a.net, BitConverter.ToString(a.adr, 0, a.len).Replace("-", ""));
            }
            return "(" + String.Join(", ", ElementEpics(d.ValidDaysRaw), ElementEpics(d.FromTime), ElementEpics(d.ToTime), recipient,
                                     d.ProcessId.ToString(inv), ElementEpics(d.IssueConfNotification), ElementEpics(d.Transitions)) + ")";
         }
         // Numbers and enums fall back to Convert.ToString with the invariant culture; for
         // example, a Single 21.5 prints as "21.5".
         return Convert.ToString(e, inv);
      }
   }
}
