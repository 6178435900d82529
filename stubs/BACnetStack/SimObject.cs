// Stand-in for an object of a simulated BACnet device: its properties and, for trend logs and
// event logs, its log records; for files, their records (a stream file is one record).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

internal class SimObject
{
    public int Type;
    public uint Instance;
    public SortedDictionary<int, SimProperty> Properties = new SortedDictionary<int, SimProperty>();
    public List<XElement> Records = new List<XElement>();
    public List<byte[]> FileRecords = new List<byte[]>();

    /// <summary>
    /// The file's contents as a stream: its records one after the other.
    /// </summary>
    public byte[] FileData
    {
        get { return FileRecords.SelectMany(r => r).ToArray(); }
        set { FileRecords = new List<byte[]> { value }; }
    }
}
