// Stand-in for the BACnet network behind the native stack: the devices read from an XML file,
// and what a device does with a read or a write of one of its properties.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

internal class SimNetwork
{
    public const int ErrorClassObject = 1, ErrorClassProperty = 2, ErrorClassSecurity = 4, ErrorClassServices = 5;
    public const int ErrorInvalidDataType = 9, ErrorPasswordFailure = 26, ErrorUnknownObject = 31, ErrorUnknownProperty = 32,
                     ErrorWriteAccessDenied = 40, ErrorInvalidArrayIndex = 42, ErrorPropertyIsNotAnArray = 50;

    public List<SimDevice> Devices = new List<SimDevice>();

    /// <summary>
    /// Reads the network file: &lt;network&gt; with &lt;device instance net mac vendor maxApdu
    /// segmentation password&gt;, each with &lt;object type instance&gt;, each with &lt;property id
    /// type array&gt;EPICS text&lt;/property&gt;, &lt;record .../&gt; log records and, for a file,
    /// one &lt;data&gt;hex&lt;/data&gt; per record.
    /// </summary>
    public static SimNetwork Load(string path)
    {
        var net = new SimNetwork();
        foreach (var d in XDocument.Load(path).Root.Elements("device"))
        {
            var dev = new SimDevice
            {
                Instance = (uint)d.Attribute("instance"),
                Net = (ushort)((uint?)d.Attribute("net") ?? 0),
                Mac = ParseHex((string)d.Attribute("mac") ?? ""),
                VendorId = (uint?)d.Attribute("vendor") ?? 0,
                MaxApdu = (uint?)d.Attribute("maxApdu") ?? 1476,
                Segmentation = (int?)d.Attribute("segmentation") ?? 3,
                Password = (string)d.Attribute("password")
            };
            foreach (var o in d.Elements("object"))
            {
                var obj = new SimObject { Type = (int)o.Attribute("type"), Instance = (uint)o.Attribute("instance") };
                foreach (var p in o.Elements("property"))
                {
                    var prop = new SimProperty { DataType = (int)p.Attribute("type"), IsArray = (bool?)p.Attribute("array") ?? false };
                    prop.Elements.AddRange(prop.IsArray ? SplitList(p.Value) : new List<string> { p.Value.Trim() });
                    obj.Properties[(int)p.Attribute("id")] = prop;
                }
                obj.Records.AddRange(o.Elements("record"));
                obj.FileRecords.AddRange(o.Elements("data").Select(e => ParseHex(e.Value.Trim())));
                dev.Objects.Add(obj);
            }
            net.Devices.Add(dev);
        }
        return net;
    }

    public SimDevice Find(uint instance)
    {
        return Devices.Find(d => d.Instance == instance);
    }

    /// <summary>
    /// Data type and array flag of a property, as the devices of this network hold it.
    /// </summary>
    public SimProperty Describe(int objectType, int propertyId)
    {
        foreach (var dev in Devices)
            foreach (var obj in dev.Objects)
                if (obj.Type == objectType)
                {
                    SimProperty p = Read(dev, obj, propertyId);
                    if (p != null)
                        return p;
                }
        return null;
    }

    /// <summary>
    /// The property as the object holds it, with the identifier, the type and the device's
    /// object list made from the object itself; null when the object has no such property.
    /// </summary>
    public static SimProperty Read(SimDevice dev, SimObject obj, int propertyId)
    {
        SimProperty p;
        if (obj.Properties.TryGetValue(propertyId, out p))
            return p;
        switch (propertyId)
        {
            case 75:
                return new SimProperty { DataType = 12, Elements = { ObjectIdText(obj) } };
            case 79:
                return new SimProperty { DataType = 9, Elements = { obj.Type.ToString(CultureInfo.InvariantCulture) } };
            case 76:
                if (obj.Type == 8)
                {
                    p = new SimProperty { DataType = 12, IsArray = true };
                    p.Elements.AddRange(dev.Objects.Select(ObjectIdText));
                    return p;
                }
                break;
        }
        return null;
    }

    /// <summary>
    /// Property ids of every property the object has (for a read of 'all').
    /// </summary>
    public static List<int> PropertyIds(SimObject obj)
    {
        var ids = new List<int> { 75, 79 };
        if (obj.Type == 8)
            ids.Add(76);
        ids.AddRange(obj.Properties.Keys.Where(k => !ids.Contains(k)));
        return ids;
    }

    /// <summary>
    /// Writes element texts into a property: a commandable present value goes into its slot of
    /// the priority array, and the present value becomes the first slot that is not NULL, or the
    /// relinquish default. Returns 0 or the error code (class in errorClass).
    /// </summary>
    public static int Write(SimObject obj, int propertyId, int arrayIndex, int dataType, List<string> elements, uint priority, out int errorClass)
    {
        errorClass = ErrorClassProperty;
        SimProperty p;
        if (!obj.Properties.TryGetValue(propertyId, out p))
            return propertyId == 75 || propertyId == 79 || propertyId == 76 ? ErrorWriteAccessDenied : ErrorUnknownProperty;
        bool isNull = elements.Count == 1 && elements[0] == "NULL";
        if (dataType != p.DataType && !isNull)
            return ErrorInvalidDataType;
        SimProperty prio;
        if (propertyId == 85 && arrayIndex < 0 && obj.Properties.TryGetValue(87, out prio) && priority >= 1 && priority <= prio.Elements.Count)
        {
            prio.Elements[(int)priority - 1] = elements[0];
            string active = prio.Elements.FirstOrDefault(e => e != "NULL");
            SimProperty def;
            if (active == null && obj.Properties.TryGetValue(104, out def))
                active = def.Elements[0];
            if (active != null)
                p.Elements[0] = active;
            return 0;
        }
        if (isNull)
            return ErrorInvalidDataType;
        if (arrayIndex >= 0)
        {
            if (!p.IsArray)
                return ErrorPropertyIsNotAnArray;
            if (arrayIndex == 0 || arrayIndex > p.Elements.Count)
                return ErrorInvalidArrayIndex;
            p.Elements[arrayIndex - 1] = elements[0];
            return 0;
        }
        p.Elements.Clear();
        p.Elements.AddRange(elements);
        return 0;
    }

    public static string ObjectIdText(SimObject obj)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", obj.Type, obj.Instance);
    }

    /// <summary>
    /// Splits "{a, b, {c, d}}" into its top-level elements.
    /// </summary>
    public static List<string> SplitList(string text)
    {
        var items = new List<string>();
        text = text.Trim();
        if (text.StartsWith("{") && text.EndsWith("}"))
            text = text.Substring(1, text.Length - 2);
        int depth = 0, start = 0;
        bool quoted = false;
        for (int i = 0; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : ',';
            if (c == '"')
                quoted = !quoted;
            else if (!quoted && (c == '{' || c == '('))
                depth++;
            else if (!quoted && (c == '}' || c == ')'))
                depth--;
            else if (!quoted && depth == 0 && c == ',')
            {
                string item = text.Substring(start, i - start).Trim();
                if (item.Length > 0 || i < text.Length)
                    items.Add(item);
                start = i + 1;
            }
        }
        return items;
    }

    static byte[] ParseHex(string hex)
    {
        var bytes = new byte[hex.Length / 2];
        for (int i = 0; i < bytes.Length; i++)
            bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
        return bytes;
    }
}
