// Stand-in for a property value held by a simulated BACnet device: its data type and the
// EPICS text of each element.
using System.Collections.Generic;

internal class SimProperty
{
    public int DataType;
    public bool IsArray;
    public List<string> Elements = new List<string>();
}
