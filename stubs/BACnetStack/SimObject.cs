// Stand-in for an object of a simulated BACnet device: its properties and, for trend logs and
// event logs, its log records; for files, their contents.
using System.Collections.Generic;
using System.Xml.Linq;

internal class SimObject
{
    public int Type;
    public uint Instance;
    public SortedDictionary<int, SimProperty> Properties = new SortedDictionary<int, SimProperty>();
    public List<XElement> Records = new List<XElement>();
    public byte[] FileData = new byte[0];
}
