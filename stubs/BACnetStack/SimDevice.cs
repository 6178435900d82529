// Stand-in for a BACnet device on the network: its address, I-Am data and objects.
using System;
using System.Collections.Generic;

internal class SimDevice
{
    public uint Instance;
    public ushort Net;
    public byte[] Mac;
    public uint VendorId;
    public uint MaxApdu;
    public int Segmentation;
    public string Password;
    public List<SimObject> Objects = new List<SimObject>();
    /// <summary>
    /// Until this time the device answers nothing (DeviceCommunicationControl disable).
    /// </summary>
    public DateTime SilentUntil = DateTime.MinValue;

    public bool IsSilent
    {
        get { return DateTime.UtcNow < SilentUntil; }
    }

    /// <summary>
    /// The object; the device object also under the wildcard instance 4194303 (ASHRAE 135 12.11.1).
    /// </summary>
    public SimObject Find(int type, uint instance)
    {
        return Objects.Find(o => o.Type == type && (o.Instance == instance || type == 8 && instance == 4194303 && o.Instance == Instance));
    }
}
