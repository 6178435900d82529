// Stand-in for the native BACnet stack that 005 wraps: its C entry points (BACnet*), the C
// runtime helpers the wrapper calls (malloc, free, memset, memcpy, new/delete, fclose) and the
// wrapper's table of native entry points (NativeEntryPoints). The devices on the network are
// simulated from an XML file (SimNetwork). All native memory lies below 2 GB (LowMemory). This part: memory, the
// property database and the text forms (EPICS) of values; Module1.Services.cs: the services;
// Module1.Constructed.cs: the constructed values (schedules, calendar entries, recipients...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

public static unsafe partial class Module1
{
    // Months 13 and 14 are BACnet's odd and even months.
    static readonly string[] MonthNames = CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames.Take(12).Concat(new[] { "Odd", "Even" }).ToArray();
    static readonly Dictionary<long, IntPtr> _descriptions = new Dictionary<long, IntPtr>();

    /// <summary>
    /// The wrapper's table of native entry points; the stack gets its entries as opaque ids
    /// (entry 3 is the communication-state callback).
    /// </summary>
    public static int* NativeEntryPoints = MakeEntryTable();

    static int* MakeEntryTable()
    {
        int* table = (int*)LowMemory.Alloc(16 * sizeof(int));
        for (int i = 0; i < 16; i++)
            table[i] = i + 1;
        return table;
    }

    #region C runtime
    public static void* malloc(uint size)
    {
        return LowMemory.Alloc(size);
    }

    public static void free(void* p)
    {
        LowMemory.Free(p);
    }

    public static void free(int p)
    {
        LowMemory.Free((void*)p);
    }

    public static void* memset(void* p, int value, uint size)
    {
        for (uint i = 0; i < size; i++)
            ((byte*)p)[i] = (byte)value;
        return p;
    }

    public static void* memcpy(void* dst, void* src, uint size)
    {
        Buffer.MemoryCopy(src, dst, size, size);
        return dst;
    }

    /// <summary>operator new</summary>
    public static void* OperatorNew(uint size)
    {
        return LowMemory.Alloc(size);
    }

    /// <summary>operator delete[]</summary>
    public static void OperatorDeleteArray(void* p)
    {
        LowMemory.Free(p);
    }

    public static void delete(void* p)
    {
        LowMemory.Free(p);
    }

    /// <summary>
    /// Opens a file; the handle is a GCHandle of its stream.
    /// </summary>
    public static void* fopen(string path, string mode)
    {
        try
        {
            // Any mode that does not start with "r" creates or truncates the file, so an "a" mode
            // loses the old contents here, whereas C's fopen appends. An "r+" mode opens the file
            // for reading only here, whereas C's fopen also allows writing.
            FileStream stream = mode.StartsWith("r") ? File.OpenRead(path) : File.Create(path);
            return GCHandle.ToIntPtr(GCHandle.Alloc(stream)).ToPointer();
        }
        catch (IOException)
        {
            // Only an IOException gives null here. Other failures, such as denied access
            // (UnauthorizedAccessException), throw instead, whereas C's fopen returns NULL for
            // them.
            return null;
        }
    }

    public static int fclose(void* file)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(file));
        ((FileStream)handle.Target).Dispose();
        handle.Free();
        return 0;
    }

    public static uint fread(void* buffer, uint size, uint count, void* file)
    {
        var bytes = new byte[size * count];
        int n = ((FileStream)GCHandle.FromIntPtr(new IntPtr(file)).Target).Read(bytes, 0, bytes.Length);
        Marshal.Copy(bytes, 0, (IntPtr)buffer, n);
        return size == 0 ? 0 : (uint)n / size;
    }

    public static uint fwrite(void* buffer, uint size, uint count, void* file)
    {
        var bytes = new byte[size * count];
        Marshal.Copy((IntPtr)buffer, bytes, 0, bytes.Length);
        ((FileStream)GCHandle.FromIntPtr(new IntPtr(file)).Target).Write(bytes, 0, bytes.Length);
        // This stub always returns count, whereas C's fwrite returns the number of items actually
        // written. A failed write throws here instead of giving a short count.
        return count;
    }
    #endregion

    #region Property database
    /// <summary>
    /// The description of a property of an object type, as the devices of the network hold it;
    /// null when none of them has it.
    /// </summary>
    public static tagBACNET_PROPERTY_DESCRIPTION* BACnetGetDatabaseObjectPropertyDescription(tagBACNET_OBJECT_TYPE objectType, tagBACNET_PROPERTY_ID propertyId, int flags)
    {
        lock (_descriptions)
        {
            long key = ((long)objectType << 32) | (uint)propertyId;
            IntPtr known;
            if (_descriptions.TryGetValue(key, out known))
                return (tagBACNET_PROPERTY_DESCRIPTION*)known;
            SimProperty p = _network == null ? null : _network.Describe((int)objectType, (int)propertyId);
            if (p == null)
                return null;
            var d = (tagBACNET_PROPERTY_DESCRIPTION*)LowMemory.Alloc((uint)sizeof(tagBACNET_PROPERTY_DESCRIPTION));
            d->propertyId = propertyId;
            d->dataType = p.DataType;
            d->structFlags = p.IsArray ? 1u : 0u;
            d->size = d->alignedSize = (uint)ElementSize(p.DataType);
            d->itemNumber = 1;
            _descriptions[key] = (IntPtr)d;
            return d;
        }
    }

    public static tagBACNET_PROPERTY_DESCRIPTION_LIST* BACnetGetDatabaseObjectDescription(tagBACNET_OBJECT_TYPE objectType)
    {
        if (_network == null)
            return null;
        var ids = _network.Devices.SelectMany(d => d.Objects).Where(o => o.Type == (int)objectType)
                          .SelectMany(SimNetwork.PropertyIds).Distinct().ToList();
        var list = (tagBACNET_PROPERTY_DESCRIPTION_LIST*)LowMemory.Alloc((uint)sizeof(tagBACNET_PROPERTY_DESCRIPTION_LIST));
        var items = (tagBACNET_PROPERTY_DESCRIPTION*)LowMemory.Alloc((uint)(ids.Count * sizeof(tagBACNET_PROPERTY_DESCRIPTION)));
        list->count = ids.Count;
        list->pItems = (int)items;
        for (int i = 0; i < ids.Count; i++)
            items[i] = *BACnetGetDatabaseObjectPropertyDescription(objectType, (tagBACNET_PROPERTY_ID)ids[i], 0);
        return list;
    }
    #endregion

    #region Values and their text
    static int ElementSize(int dataType)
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
                return 4;
        }
    }

    /// <summary>
    /// Encodes element texts into contents, in one block at pData: the elements, one NULL flag
    /// per element, the bytes of the strings, then room for the time values of constructed
    /// elements (one at most per '[' of their text). False when a text does not fit the type.
    /// </summary>
    static bool Encode(tagBACNET_PROPERTY_CONTENTS* c, int dataType, List<string> elements, List<IntPtr> owner)
    {
        int size = ElementSize(dataType);
        byte[][] texts = elements.Select(e => dataType == (int)tagBACNET_DATA_TYPE.BACNET_CHARACTER_STRING ? Encoding.UTF8.GetBytes(Unquote(e)) : new byte[0]).ToArray();
        int spareLength = IsConstructed(dataType) ? 8 + elements.Sum(e => e.Count(ch => ch == '[')) * sizeof(tagBACNET_TIME_VALUE) : 0;
        int length = elements.Count * (size + 1) + texts.Sum(t => t.Length) + spareLength;
        byte* block = (byte*)StackAlloc(owner, (uint)length);
        c->dataType = dataType;
        c->contentsCount = elements.Count;
        c->pData = (int)block;
        c->bufferLength = length;
        c->pNullMask = (int)(block + elements.Count * size);
        byte* text = block + elements.Count * (size + 1);
        byte* spare = (byte*)(((long)(text + texts.Sum(t => t.Length)) + 7) & ~7L);
        for (int i = 0; i < elements.Count; i++)
        {
            byte* e = block + i * size;
            if (elements[i] == "NULL")
                ((byte*)c->pNullMask)[i] = 1;
            else if (dataType == (int)tagBACNET_DATA_TYPE.BACNET_CHARACTER_STRING)
            {
                ((tagBACNET_STRING*)e)->length = texts[i].Length;
                ((tagBACNET_STRING*)e)->pData = (int)text;
                Marshal.Copy(texts[i], 0, (IntPtr)text, texts[i].Length);
                text += texts[i].Length;
            }
            else if (IsConstructed(dataType) ? !ParseConstructed(dataType, elements[i], e, ref spare) : !ParseElement(dataType, elements[i], e))
                return false;
        }
        return true;
    }

    static bool ParseElement(int dataType, string s, byte* e)
    {
        var inv = CultureInfo.InvariantCulture;
        s = s.Trim();
        switch ((tagBACNET_DATA_TYPE)dataType)
        {
            case tagBACNET_DATA_TYPE.BACNET_BOOLEAN:
                bool b;
                if (s == "1" || s == "0")
                    b = s == "1";
                else if (!bool.TryParse(s, out b))
                    return false;
                *(uint*)e = b ? 1u : 0u;
                return true;
            case tagBACNET_DATA_TYPE.BACNET_UNSIGNED:
            case tagBACNET_DATA_TYPE.BACNET_ENUMERATED:
                return uint.TryParse(s, NumberStyles.Integer, inv, out *(uint*)e);
            case tagBACNET_DATA_TYPE.BACNET_SIGNED:
                return int.TryParse(s, NumberStyles.Integer, inv, out *(int*)e);
            case tagBACNET_DATA_TYPE.BACNET_REAL:
                return float.TryParse(s, NumberStyles.Float, inv, out *(float*)e);
            case tagBACNET_DATA_TYPE.BACNET_DOUBLE:
                return double.TryParse(s, NumberStyles.Float, inv, out *(double*)e);
            case tagBACNET_DATA_TYPE.BACNET_BIT_STRING:
                var bits = SimNetwork.SplitList(s.Replace('(', '{').Replace(')', '}'));
                var bs = (tagBACNET_BIT_STRING*)e;
                bs->bitCount = bits.Count;
                for (int i = 0; i < bits.Count && i < 256; i++)
                    if (bits[i] == "T" || bits[i] == "1")
                        bs->bits[i / 8] |= (byte)(0x80 >> (i % 8));
                    else if (bits[i] != "F" && bits[i] != "0")
                        return false;
                return bits.Count <= 256;
            case tagBACNET_DATA_TYPE.BACNET_DATE:
                return Scan(s, r => ReadDate(r, (tagBACNET_DATE*)e));
            case tagBACNET_DATA_TYPE.BACNET_TIME:
                string[] t = s.Split(':', '.');
                var time = (byte*)e;
                for (int i = 0; i < 4; i++)
                {
                    int v;
                    if (i < t.Length && !int.TryParse(t[i], out v) && t[i] != "*")
                        return false;
                    time[i] = i >= t.Length ? (byte)0 : t[i] == "*" ? (byte)255 : byte.Parse(t[i], inv);
                }
                return true;
            case tagBACNET_DATA_TYPE.BACNET_OBJECT_ID:
                string[] o = s.Trim('(', ')').Split(',');
                uint type, inst;
                if (o.Length != 2 || !uint.TryParse(o[0].Trim(), out type) || !uint.TryParse(o[1].Trim(), out inst))
                    return false;
                ((tagBACNET_OBJECT_ID*)e)->type = (tagBACNET_OBJECT_TYPE)type;
                ((tagBACNET_OBJECT_ID*)e)->instance = inst;
                return true;
        }
        return false;
    }

    static string PrintElement(int dataType, byte* e)
    {
        var inv = CultureInfo.InvariantCulture;
        switch ((tagBACNET_DATA_TYPE)dataType)
        {
            case tagBACNET_DATA_TYPE.BACNET_BOOLEAN:
                return *(uint*)e != 0 ? "TRUE" : "FALSE";
            case tagBACNET_DATA_TYPE.BACNET_UNSIGNED:
            case tagBACNET_DATA_TYPE.BACNET_ENUMERATED:
                return (*(uint*)e).ToString(inv);
            case tagBACNET_DATA_TYPE.BACNET_SIGNED:
                return (*(int*)e).ToString(inv);
            case tagBACNET_DATA_TYPE.BACNET_REAL:
                return (*(float*)e).ToString(inv);
            case tagBACNET_DATA_TYPE.BACNET_DOUBLE:
                return (*(double*)e).ToString("R", inv);
            case tagBACNET_DATA_TYPE.BACNET_CHARACTER_STRING:
                var str = (tagBACNET_STRING*)e;
                return "\"" + Encoding.UTF8.GetString((byte*)str->pData, str->length) + "\"";
            case tagBACNET_DATA_TYPE.BACNET_BIT_STRING:
                var bs = (tagBACNET_BIT_STRING*)e;
                return "{" + string.Join(",", Enumerable.Range(0, bs->bitCount).Select(i => (bs->bits[i / 8] & (0x80 >> (i % 8))) != 0 ? "T" : "F")) + "}";
            case tagBACNET_DATA_TYPE.BACNET_DATE:
                var date = (tagBACNET_DATE*)e;
                return (date->day == 255 ? "*" : date->day.ToString(inv)) + "-" + MonthText(date->month) + "-" + (date->year == 255 ? "*" : (1900 + date->year).ToString(inv));
            case tagBACNET_DATA_TYPE.BACNET_TIME:
                return string.Join(":", Enumerable.Range(0, 3).Select(i => e[i] == 255 ? "*" : e[i].ToString("00", inv))) + "." + (e[3] == 255 ? "*" : e[3].ToString("00", inv));
            case tagBACNET_DATA_TYPE.BACNET_OBJECT_ID:
                var oid = (tagBACNET_OBJECT_ID*)e;
                return string.Format(inv, "({0}, {1})", (int)oid->type, oid->instance);
        }
        return IsConstructed(dataType) ? PrintConstructed(dataType, e) : "NULL";
    }

    static List<string> PrintElements(tagBACNET_PROPERTY_CONTENTS* c)
    {
        var items = new List<string>();
        int size = ElementSize(c->dataType);
        for (int i = 0; i < c->contentsCount; i++)
            items.Add(c->pNullMask != 0 && ((byte*)c->pNullMask)[i] != 0 ? "NULL" : PrintElement(c->dataType, (byte*)c->pData + i * size));
        return items;
    }

    static string Unquote(string s)
    {
        s = s.Trim();
        return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
    }

    static int Print(sbyte* buffer, int bufferLength, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        int n = Math.Min(bytes.Length, bufferLength - 1);
        if (n < 0)
            return 0;
        Marshal.Copy(bytes, 0, (IntPtr)buffer, n);
        buffer[n] = 0;
        return n;
    }

    /// <summary>
    /// Prints the contents as EPICS text: one element as it is, several as {a, b, ...}.
    /// </summary>
    public static int BACnetSPrintPropertyContents(sbyte* buffer, int bufferLength, tagBACNET_PROPERTY_CONTENTS* pContents)
    {
        List<string> items = PrintElements(pContents);
        return Print(buffer, bufferLength, items.Count == 1 ? items[0] : "{" + string.Join(", ", items) + "}");
    }

    /// <summary>
    /// Reads EPICS text into contents of the data type that pContents already names; the buffer
    /// at pData is the stack's (BACnetFreeStackAllocatedMemory).
    /// </summary>
    public static tagBACNET_STATUS BACnetSScanPropertyContents(tagBACNET_PROPERTY_CONTENTS* pContents, string text)
    {
        text = (text ?? "").Trim();
        if (IsList(pContents->dataType) && text.StartsWith("(") && text.EndsWith(")"))
            text = "{" + text.Substring(1, text.Length - 2) + "}";
        List<string> items = text.StartsWith("{") ? SimNetwork.SplitList(text) : new List<string> { text };
        if (pContents->dataType == (int)tagBACNET_DATA_TYPE.BACNET_CALENDAR_ENTRY)
            items = JoinUntagged(items);
        if (Encode(pContents, pContents->dataType, items, null))
            return tagBACNET_STATUS.BACNET_STATUS_OK;
        BACnetFreeStackAllocatedMemory(pContents->pData);
        pContents->pData = 0;
        pContents->contentsCount = 0;
        return tagBACNET_STATUS.BACNET_STATUS_INVALID_DATATYPE;
    }

    public static int BACnetSPrintBitString(sbyte* buffer, int bufferLength, tagBACNET_BIT_STRING* pBitString, byte bSymbolNames)
    {
        string text = PrintElement((int)tagBACNET_DATA_TYPE.BACNET_BIT_STRING, (byte*)pBitString);
        return Print(buffer, bufferLength, bSymbolNames != 0 ? text : text.Replace('T', '1').Replace('F', '0'));
    }

    public static int BACnetSPrintEventLogRecord(sbyte* buffer, int bufferLength, tagBACNET_EVENT_LOG_RECORD* pRecord, int format)
    {
        string stamp = "(" + PrintElement((int)tagBACNET_DATA_TYPE.BACNET_DATE, (byte*)&pRecord->timeStamp.date) + ","
                     + PrintElement((int)tagBACNET_DATA_TYPE.BACNET_TIME, (byte*)&pRecord->timeStamp.time) + ")";
        string datum = pRecord->logDatumType == 0
            ? "log-status: " + PrintBits(pRecord->logStatus, 3)
            : string.Format(CultureInfo.InvariantCulture, "notification: {0}, {1} -> {2}, {3}",
                            PrintElement((int)tagBACNET_DATA_TYPE.BACNET_OBJECT_ID, (byte*)&pRecord->eventObject),
                            pRecord->fromState, pRecord->toState,
                            PrintElement((int)tagBACNET_DATA_TYPE.BACNET_CHARACTER_STRING, (byte*)&pRecord->message));
        return Print(buffer, bufferLength, "{" + stamp + ", " + datum + "}");
    }

    static string PrintBits(uint bits, int count)
    {
        return "{" + string.Join(",", Enumerable.Range(0, count).Select(i => (bits & (1u << i)) != 0 ? "T" : "F")) + "}";
    }
    #endregion
}
