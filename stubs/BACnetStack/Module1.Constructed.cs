// Stand-in for the native BACnet stack's constructed values: date ranges, date-times, the daily
// schedules of a weekly schedule, the special events of an exception schedule, calendar entries
// and the destinations of a recipient list. Their EPICS text is read into the native structs (time values go into the spare room
// that Encode leaves after the elements) and printed back from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public static unsafe partial class Module1
{
    static readonly string[] DayNames = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };

    static bool IsConstructed(int dataType)
    {
        return dataType >= (int)tagBACNET_DATA_TYPE.BACNET_DATE_RANGE;
    }

    /// <summary>
    /// The constructed types that a property holds as a list (a weekly schedule's days, an
    /// exception schedule's events, a date list, a recipient list): "(a, b)" is read as "{a, b}".
    /// </summary>
    static bool IsList(int dataType)
    {
        return dataType >= (int)tagBACNET_DATA_TYPE.BACNET_DAILY_SCHEDULE;
    }

    /// <summary>
    /// EPICS text read from a position on; blanks before each piece are skipped, and a piece that
    /// is not there throws FormatException.
    /// </summary>
    class EpicsText
    {
        readonly string _s;
        int _pos;

        public EpicsText(string s)
        {
            _s = s;
        }

        public bool AtEnd
        {
            get { Skip(); return _pos >= _s.Length; }
        }

        void Skip()
        {
            while (_pos < _s.Length && char.IsWhiteSpace(_s[_pos]))
                _pos++;
        }

        public bool Take(char c)
        {
            Skip();
            if (_pos >= _s.Length || _s[_pos] != c)
                return false;
            _pos++;
            return true;
        }

        public void Expect(char c)
        {
            if (!Take(c))
                throw new FormatException();
        }

        /// <summary>
        /// The word up to the next blank or one of , - ( ) [ ] { }.
        /// </summary>
        public string Word()
        {
            Skip();
            int start = _pos;
            while (_pos < _s.Length && ",-()[]{}".IndexOf(_s[_pos]) < 0 && !char.IsWhiteSpace(_s[_pos]))
                _pos++;
            if (_pos == start)
                throw new FormatException();
            return _s.Substring(start, _pos - start);
        }

        /// <summary>
        /// A value up to the comma or the closing bracket that ends it.
        /// </summary>
        public string Value()
        {
            Skip();
            int start = _pos, depth = 0;
            for (; _pos < _s.Length; _pos++)
            {
                char c = _s[_pos];
                if (c == '(' || c == '{')
                    depth++;
                else if ((c == ')' || c == '}') && depth-- == 0 || c == ',' && depth == 0)
                    break;
            }
            return _s.Substring(start, _pos - start).Trim();
        }

        /// <summary>
        /// A context tag, [n].
        /// </summary>
        public int Tag()
        {
            Expect('[');
            int n = int.Parse(Word(), CultureInfo.InvariantCulture);
            Expect(']');
            return n;
        }
    }

    /// <summary>
    /// Reads the whole text; false when it does not fit.
    /// </summary>
    static bool Scan(string s, Action<EpicsText> read)
    {
        var t = new EpicsText(s);
        try
        {
            read(t);
            return t.AtEnd;
        }
        catch (FormatException)
        {
            return false;
        }
        catch (OverflowException)
        {
            return false;
        }
    }

    static bool ParseConstructed(int dataType, string s, byte* e, ref byte* spare)
    {
        byte* free = spare;
        bool ok = Scan(s, t =>
        {
            switch ((tagBACNET_DATA_TYPE)dataType)
            {
                case tagBACNET_DATA_TYPE.BACNET_DATE_RANGE:
                    ReadDateRange(t, (tagBACNET_DATE_RANGE*)e);
                    break;
                case tagBACNET_DATA_TYPE.BACNET_DATE_TIME:
                    t.Expect('(');
                    ReadDate(t, &((tagBACNET_DATE_TIME*)e)->date);
                    t.Expect(',');
                    Read(tagBACNET_DATA_TYPE.BACNET_TIME, t.Word(), (byte*)&((tagBACNET_DATE_TIME*)e)->time);
                    t.Expect(')');
                    break;
                case tagBACNET_DATA_TYPE.BACNET_DAILY_SCHEDULE:
                    ((tagBACNET_DAILY_SCHEDULE*)e)->time = (int)free;
                    ((tagBACNET_DAILY_SCHEDULE*)e)->valueCount = ReadTimeValues(t, ref free);
                    break;
                case tagBACNET_DATA_TYPE.BACNET_SPECIAL_EVENT:
                    var ev = (tagBACNET_SPECIAL_EVENT*)e;
                    t.Expect('(');
                    ev->periodTag = t.Tag();
                    if (ev->periodTag == 0)
                        ReadCalendarEntry(t, &ev->calendarEntry);
                    else
                        ReadObjectId(t, &ev->calendarReference);
                    t.Expect(',');
                    ev->timeValues = (int)free;
                    ev->valueCount = ReadTimeValues(t, ref free);
                    t.Expect(',');
                    ev->priority = uint.Parse(t.Word(), CultureInfo.InvariantCulture);
                    t.Expect(')');
                    break;
                case tagBACNET_DATA_TYPE.BACNET_CALENDAR_ENTRY:
                    ReadCalendarEntry(t, (tagBACNET_CALENDAR_ENTRY*)e);
                    break;
                case tagBACNET_DATA_TYPE.BACNET_DESTINATION:
                    ReadDestination(t, (tagBACNET_DESTINATION*)e);
                    break;
                default:
                    throw new FormatException();
            }
        });
        spare = free;
        return ok;
    }

    static string PrintConstructed(int dataType, byte* e)
    {
        switch ((tagBACNET_DATA_TYPE)dataType)
        {
            case tagBACNET_DATA_TYPE.BACNET_DATE_RANGE:
                return "(" + PrintDate(&((tagBACNET_DATE_RANGE*)e)->startDate) + ", " + PrintDate(&((tagBACNET_DATE_RANGE*)e)->endDate) + ")";
            case tagBACNET_DATA_TYPE.BACNET_DATE_TIME:
                return "(" + PrintDate(&((tagBACNET_DATE_TIME*)e)->date) + ", " + PrintElement((int)tagBACNET_DATA_TYPE.BACNET_TIME, (byte*)&((tagBACNET_DATE_TIME*)e)->time) + ")";
            case tagBACNET_DATA_TYPE.BACNET_DAILY_SCHEDULE:
                return PrintTimeValues(((tagBACNET_DAILY_SCHEDULE*)e)->time, ((tagBACNET_DAILY_SCHEDULE*)e)->valueCount);
            case tagBACNET_DATA_TYPE.BACNET_SPECIAL_EVENT:
                var ev = (tagBACNET_SPECIAL_EVENT*)e;
                string period = ev->periodTag == 0 ? "[0] " + PrintConstructed((int)tagBACNET_DATA_TYPE.BACNET_CALENDAR_ENTRY, (byte*)&ev->calendarEntry)
                                                   : "[1] " + PrintElement((int)tagBACNET_DATA_TYPE.BACNET_OBJECT_ID, (byte*)&ev->calendarReference);
                return "(" + period + ", " + PrintTimeValues(ev->timeValues, ev->valueCount) + ", " + ev->priority.ToString(CultureInfo.InvariantCulture) + ")";
            case tagBACNET_DATA_TYPE.BACNET_CALENDAR_ENTRY:
                var c = (tagBACNET_CALENDAR_ENTRY*)e;
                if (c->tag == 0)
                    return "[0] " + PrintDate(&c->date);
                if (c->tag == 1)
                    return "[1] " + PrintConstructed((int)tagBACNET_DATA_TYPE.BACNET_DATE_RANGE, (byte*)&c->dateRange);
                return "[2] " + MonthText(c->weekNDay.month) + "-" + (c->weekNDay.weekOfMonth == 255 ? "*" : c->weekNDay.weekOfMonth.ToString("00", CultureInfo.InvariantCulture))
                     + "-" + DayText(c->weekNDay.dayOfWeek);
            case tagBACNET_DATA_TYPE.BACNET_DESTINATION:
                var d = (tagBACNET_DESTINATION*)e;
                string recipient = d->recipientTag == 0 ? "[0] " + PrintElement((int)tagBACNET_DATA_TYPE.BACNET_OBJECT_ID, (byte*)&d->device)
                                 : "[1] (" + d->address.net.ToString(CultureInfo.InvariantCulture) + ", " + string.Concat(Enumerable.Range(0, d->address.len).Select(i => d->address.adr[i].ToString("X2"))) + ")";
                return "(" + string.Join(", ", PrintBitsOf(d->validDays, 7), PrintElement((int)tagBACNET_DATA_TYPE.BACNET_TIME, (byte*)&d->fromTime),
                                         PrintElement((int)tagBACNET_DATA_TYPE.BACNET_TIME, (byte*)&d->toTime), recipient, d->processId.ToString(CultureInfo.InvariantCulture),
                                         d->issueConfirmedNotifications != 0 ? "TRUE" : "FALSE", PrintBitsOf(d->transitions, 3)) + ")";
        }
        return "NULL";
    }

    static void Read(tagBACNET_DATA_TYPE dataType, string s, byte* e)
    {
        if (!ParseElement((int)dataType, s, e))
            throw new FormatException();
    }

    /// <summary>
    /// A date, "(weekday,day-month-year)"; the brackets and the weekday may be left out, the
    /// month is its name or number; * leaves a field unspecified (255).
    /// </summary>
    static void ReadDate(EpicsText t, tagBACNET_DATE* d)
    {
        bool inBrackets = t.Take('(');
        string day = t.Word();
        d->dayOfWeek = 255;
        if (t.Take(','))
        {
            d->dayOfWeek = NameIndex(DayNames, day);
            day = t.Word();
        }
        t.Expect('-');
        d->day = Number(day);
        d->month = Month(t.Word());
        t.Expect('-');
        string year = t.Word();
        int y = year == "*" ? 255 : int.Parse(year, CultureInfo.InvariantCulture) - 1900;
        d->year = y >= 0 && y < 255 ? (byte)y : (byte)255;
        if (inBrackets)
            t.Expect(')');
    }

    static string PrintDate(tagBACNET_DATE* d)
    {
        return "(" + DayText(d->dayOfWeek) + "," + PrintElement((int)tagBACNET_DATA_TYPE.BACNET_DATE, (byte*)d) + ")";
    }

    static void ReadDateRange(EpicsText t, tagBACNET_DATE_RANGE* r)
    {
        t.Expect('(');
        ReadDate(t, &r->startDate);
        t.Expect(',');
        ReadDate(t, &r->endDate);
        t.Expect(')');
    }

    /// <summary>
    /// [0] date, [1] date range or [2] month-week-weekday.
    /// </summary>
    static void ReadCalendarEntry(EpicsText t, tagBACNET_CALENDAR_ENTRY* c)
    {
        c->tag = t.Tag();
        if (c->tag == 0)
            ReadDate(t, &c->date);
        else if (c->tag == 1)
            ReadDateRange(t, &c->dateRange);
        else if (c->tag == 2)
        {
            c->weekNDay.month = Month(t.Word());
            t.Expect('-');
            c->weekNDay.weekOfMonth = Number(t.Word());
            t.Expect('-');
            c->weekNDay.dayOfWeek = NameIndex(DayNames, t.Word());
        }
        else
            throw new FormatException();
    }

    /// <summary>
    /// (type, instance); the type is its number or "calendar".
    /// </summary>
    static void ReadObjectId(EpicsText t, tagBACNET_OBJECT_ID* id)
    {
        t.Expect('(');
        string type = t.Word();
        id->type = (tagBACNET_OBJECT_TYPE)(char.IsDigit(type[0]) ? int.Parse(type, CultureInfo.InvariantCulture)
                 : string.Equals(type, "calendar", StringComparison.OrdinalIgnoreCase) ? 6 : throw new FormatException());
        t.Expect(',');
        id->instance = uint.Parse(t.Word(), CultureInfo.InvariantCulture);
        t.Expect(')');
    }

    /// <summary>
    /// Time values, "((time, [data type] value), ...)", into spare; returns their count. A value
    /// is NULL or one of the types that fit its 8 bytes.
    /// </summary>
    static uint ReadTimeValues(EpicsText t, ref byte* spare)
    {
        var tv = (tagBACNET_TIME_VALUE*)spare;
        uint n = 0;
        t.Expect('(');
        if (!t.Take(')'))
        {
            do
            {
                t.Expect('(');
                Read(tagBACNET_DATA_TYPE.BACNET_TIME, t.Word(), (byte*)&tv[n].time);
                t.Expect(',');
                int type = tv[n].dataType = t.Tag();
                if (type == (int)tagBACNET_DATA_TYPE.BACNET_DATE)
                    ReadDate(t, (tagBACNET_DATE*)&tv[n].doubleValue);
                else if (type == 0 ? t.Value() != "NULL" : ElementSize(type) > 8 || !ParseElement(type, t.Value(), (byte*)&tv[n].doubleValue))
                    throw new FormatException();
                t.Expect(')');
                n++;
            } while (t.Take(','));
            t.Expect(')');
        }
        spare += n * sizeof(tagBACNET_TIME_VALUE);
        return n;
    }

    /// <summary>
    /// A recipient list's destination: "(valid days, from time, to time, [0] (8, device) or
    /// [1] (network, MAC in hex), process id, confirmed, transitions)".
    /// </summary>
    static void ReadDestination(EpicsText t, tagBACNET_DESTINATION* d)
    {
        t.Expect('(');
        d->validDays = ReadBits(t);
        t.Expect(',');
        Read(tagBACNET_DATA_TYPE.BACNET_TIME, t.Word(), (byte*)&d->fromTime);
        t.Expect(',');
        Read(tagBACNET_DATA_TYPE.BACNET_TIME, t.Word(), (byte*)&d->toTime);
        t.Expect(',');
        d->recipientTag = t.Tag();
        if (d->recipientTag == 0)
            ReadObjectId(t, &d->device);
        else
        {
            t.Expect('(');
            d->address.net = ushort.Parse(t.Word(), CultureInfo.InvariantCulture);
            t.Expect(',');
            string mac = t.Word();
            d->address.len = (byte)Math.Min(mac.Length / 2, 8);
            for (int i = 0; i < d->address.len; i++)
                d->address.adr[i] = byte.Parse(mac.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            t.Expect(')');
        }
        t.Expect(',');
        d->processId = uint.Parse(t.Word(), CultureInfo.InvariantCulture);
        t.Expect(',');
        uint confirmed;
        Read(tagBACNET_DATA_TYPE.BACNET_BOOLEAN, t.Word(), (byte*)&confirmed);
        d->issueConfirmedNotifications = (byte)confirmed;
        t.Expect(',');
        d->transitions = ReadBits(t);
        t.Expect(')');
    }

    /// <summary>
    /// The first eight bits of a bit string, the first one as 0x80.
    /// </summary>
    static byte ReadBits(EpicsText t)
    {
        var bits = new tagBACNET_BIT_STRING();
        Read(tagBACNET_DATA_TYPE.BACNET_BIT_STRING, t.Value(), (byte*)&bits);
        return bits.bits[0];
    }

    static string PrintBitsOf(byte bits, int count)
    {
        return "{" + string.Join(",", Enumerable.Range(0, count).Select(i => (bits & (0x80 >> i)) != 0 ? "T" : "F")) + "}";
    }

    static string PrintTimeValues(int p, uint count)
    {
        var tv = (tagBACNET_TIME_VALUE*)p;
        return "(" + string.Join(", ", Enumerable.Range(0, (int)count).Select(i => "(" + PrintElement((int)tagBACNET_DATA_TYPE.BACNET_TIME, (byte*)&tv[i].time) + ", ["
            + tv[i].dataType.ToString(CultureInfo.InvariantCulture) + "] " + (tv[i].dataType == (int)tagBACNET_DATA_TYPE.BACNET_DATE ? PrintDate((tagBACNET_DATE*)&tv[i].doubleValue)
            : tv[i].dataType == 0 ? "NULL" : PrintElement(tv[i].dataType, (byte*)&tv[i].doubleValue)) + ")")) + ")";
    }

    /// <summary>
    /// Calendar entries whose date has a weekday ("[0] Monday,24-January-2011") were split at its
    /// comma: each piece without a tag goes back to the entry before it.
    /// </summary>
    static List<string> JoinUntagged(List<string> items)
    {
        var joined = new List<string>();
        foreach (string item in items)
            if (item.StartsWith("[") || joined.Count == 0)
                joined.Add(item);
            else
                joined[joined.Count - 1] += "," + item;
        return joined;
    }

    /// <summary>
    /// The 1-based place of the name that the word's first three letters begin; * is 255.
    /// </summary>
    static byte NameIndex(string[] names, string word)
    {
        int i = word.Length < 3 ? -1 : Array.FindIndex(names, n => string.Compare(n, 0, word, 0, 3, StringComparison.OrdinalIgnoreCase) == 0);
        if (word == "*")
            return 255;
        if (i < 0)
            throw new FormatException();
        return (byte)(i + 1);
    }

    static byte Number(string word)
    {
        return word == "*" ? (byte)255 : byte.Parse(word, CultureInfo.InvariantCulture);
    }

    static byte Month(string word)
    {
        return char.IsDigit(word[0]) ? Number(word) : NameIndex(MonthNames, word);
    }

    static string MonthText(byte month)
    {
        return month >= 1 && month <= MonthNames.Length ? MonthNames[month - 1] : "*";
    }

    static string DayText(byte day)
    {
        return day >= 1 && day <= 7 ? DayNames[day - 1] : "*";
    }
}
