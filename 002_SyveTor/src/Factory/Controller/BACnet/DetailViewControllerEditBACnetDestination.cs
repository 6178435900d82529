/*
 * Edits a BACnet notification destination for a WPF view. The constructor copies the given
 * destination and unpacks its times, valid days, transition flags and recipient into bindable
 * fields. Each property setter sets HasChanged, and most also raise PropertyChanged so bound
 * controls refresh. Save then packs the fields back into the copied Destination: it rebuilds the
 * day and transition bit arrays and the recipient object chosen by RecType. The recipient address
 * is held as a hex string, built from the stored bytes in the constructor and turned back into
 * bytes by StringToByteArray on save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using SyveTor.Model;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
  /// <summary>
  /// Property reads return only the working fields; Destination is not touched until Save runs with
  /// HasChanged set.
  /// </summary>
  public class DetailViewControllerEditBACnetDestination : INotifyPropertyChanged
  {

    /// <summary>
    /// Working copies of the from and to times, stored as separate parts; they stay 0 when the
    /// source time is null.
    /// </summary>
    int hundreth;

    int hundrethTo;

    int minute;

    int minuteTo;

    int hour;

    int hourTo;

    int second;

    int secondTo;

    /// <summary>
    /// Day flags; a day missing from ValidDays stays false.
    /// </summary>
    bool monday;

    bool tuesday;

    bool wednesday;

    bool thursday;

    bool friday;

    bool saturday;

    bool sunday;

    bool issueConfNotification;

    uint processId;

    bool toFault;

    bool toNormal;

    bool toOffNormal;

    /// <summary>
    /// Selected entry of ItemsSourceRecType; its Key (0 device, 1 address) drives the visibility
    /// properties and the recipient built in Save.
    /// </summary>
    KeyValueObject recType;

    uint instNo;

    ushort netNo;

    /// <summary>
    /// Recipient address bytes as uppercase hex without separators, for example "0A1B" for bytes
    /// 0x0A, 0x1B.
    /// </summary>
    string address;


    public DetailViewControllerEditBACnetDestination(BACnetDestination destination)
    {
      if (destination != null)
      {
        // Fields are read from the argument, but all later writes in Save go into this copy, not
        // into destination.
        Destination = BACnetDestinationDisplay.CopyDestination(destination);
        if (destination.FromTime != null)
        {
          hour = destination.FromTime.Hour;
          minute = destination.FromTime.Minute;
          second = destination.FromTime.Second;
          hundreth = destination.FromTime.Hundredths;
        }

        if (destination.ToTime != null)
        {
          hourTo = destination.ToTime.Hour;
          minuteTo = destination.ToTime.Minute;
          secondTo = destination.ToTime.Second;
          hundrethTo = destination.ToTime.Hundredths;
        }

        if (null != destination.ValidDays)
        {
          bool val;
          if (destination.ValidDays.TryGetValue(DayOfWeek.Monday, out val))
            monday = val;
          if (destination.ValidDays.TryGetValue(DayOfWeek.Tuesday, out val))
            tuesday = val;
          if (destination.ValidDays.TryGetValue(DayOfWeek.Wednesday, out val))
            wednesday = val;
          if (destination.ValidDays.TryGetValue(DayOfWeek.Thursday, out val))
            thursday = val;
          if (destination.ValidDays.TryGetValue(DayOfWeek.Friday, out val))
            friday = val;
          if (destination.ValidDays.TryGetValue(DayOfWeek.Saturday, out val))
            saturday = val;
          if (destination.ValidDays.TryGetValue(DayOfWeek.Sunday, out val))
            sunday = val;
        }

        issueConfNotification = destination.IssueConfNotification;
        processId = destination.ProcessId;
        toFault = destination.ToFault;
        toNormal = destination.ToNormal;
        toOffNormal = destination.ToOffNormal;

        ItemsSourceRecType = new List<KeyValueObject>();
        // Keys are compared with the integer value of eBACnetRecipientType here and cast back in
        // Save, so each Key must equal the enum value named in its Value.
        ItemsSourceRecType.Add(new KeyValueObject {Key = 0, Value = eBACnetRecipientType.RecipientDevice.ToString()});
        ItemsSourceRecType.Add(new KeyValueObject
                                 {
                                   Key = 1,
                                   Value = eBACnetRecipientType.RecipientAddress.ToString()
                                 });

        var  keyValue = ItemsSourceRecType.Where(p => p.Key == (int)destination.RecipientType).FirstOrDefault();
        if (null != keyValue)
          recType = keyValue;
        else
          recType = ItemsSourceRecType[0];


        // Only the field matching the recipient type is filled; the other keeps its default (0 or
        // null).
        if (destination.RecipientType == eBACnetRecipientType.RecipientDevice)
        {
          if (destination.RecipientData is BACnetObjectId)
          {
            var onj = (BACnetObjectId) destination.RecipientData;
            instNo = onj.instNumber;
          }
        }
        else if (destination.RecipientType == eBACnetRecipientType.RecipientAddress)
        {
          if (destination.RecipientData is BACnetAddress)
          {
            var onj = (BACnetAddress) destination.RecipientData;
            netNo = onj.net;
            // BitConverter gives "0A-1B" for the first len bytes of adr; removing the dashes
            // yields "0A1B", the form StringToByteArray reads back.
            var s = BitConverter.ToString(onj.adr, 0, onj.len);
            s = s.Replace("-", "");
            address = s;
          }
        }
      }
    }

    /// <summary>
    /// Address, NetNo and InstanceNo mark HasChanged but raise no change notification.
    /// </summary>
    public string Address
    {
      get { return address; }
      set
      {
        address = value;
        HasChanged = true;
      }
    }

    public ushort NetNo
    {
      get { return netNo; }
      set
      {
        netNo = value;
        HasChanged = true;
      }
    }

    public uint InstanceNo
    {
      get { return instNo; }
      set
      {
        instNo = value;
        HasChanged = true;
      }
    }

    public KeyValueObject RecType
    {
      get { return recType; }
      set
      {
        recType = value;
        HasChanged = true;
        // DeviceVisibility and AddressVisibility are computed from RecType, so they are announced
        // here to make the bound panels switch.
        NotifyPropertyChanged("RecType");
        NotifyPropertyChanged("DeviceVisibility");
        NotifyPropertyChanged("AddressVisibility");
      }
    }

    /// <summary>
    /// Holds the two recipient type choices filled in the constructor.
    /// </summary>
    public List<KeyValueObject> ItemsSourceRecType { get; set; }

    public int Hundredth
    {
      get { return hundreth; }
      set
      {
        hundreth = value;
        HasChanged = true;
        NotifyPropertyChanged("Hundredth");
      }
    }

    public int HundredthTo
    {
      get { return hundrethTo; }
      set
      {
        hundrethTo = value;
        HasChanged = true;
        NotifyPropertyChanged("HundredthTo");
      }
    }

    public int SecondTo
    {
      get { return secondTo; }
      set
      {
        secondTo = value;
        HasChanged = true;
        NotifyPropertyChanged("SecondTo");
      }
    }

    public int Second
    {
      get { return second; }
      set
      {
        second = value;
        HasChanged = true;
        NotifyPropertyChanged("Second");
      }
    }

    public int Hour
    {
      get { return hour; }
      set
      {
        hour = value;
        HasChanged = true;
        NotifyPropertyChanged("Hour");
      }
    }

    public int HourTo
    {
      get { return hourTo; }
      set
      {
        hourTo = value;
        HasChanged = true;
        NotifyPropertyChanged("HourTo");
      }
    }

    public int Minute
    {
      get { return minute; }
      set
      {
        minute = value;
        HasChanged = true;
        NotifyPropertyChanged("Minute");
      }
    }

    public int MinuteTo
    {
      get { return minuteTo; }
      set
      {
        minuteTo = value;
        HasChanged = true;
        NotifyPropertyChanged("MinuteTo");
      }
    }

    public bool Monday
    {
      get { return monday; }
      set
      {
        monday = value;
        HasChanged = true;
        NotifyPropertyChanged("Monday");
      }
    }

    public bool Tuesday
    {
      get { return tuesday; }
      set
      {
        tuesday = value;
        HasChanged = true;
        NotifyPropertyChanged("Tuesday");
      }
    }

    public bool Wednesday
    {
      get { return wednesday; }
      set
      {
        wednesday = value;
        HasChanged = true;
        NotifyPropertyChanged("Wednesday");
      }
    }

    public bool Thursday
    {
      get { return thursday; }
      set
      {
        thursday = value;
        HasChanged = true;
        NotifyPropertyChanged("Thursday");
      }
    }

    public bool Friday
    {
      get { return friday; }
      set
      {
        friday = value;
        HasChanged = true;
        NotifyPropertyChanged("Friday");
      }
    }

    public bool Saturday
    {
      get { return saturday; }
      set
      {
        saturday = value;
        HasChanged = true;
        NotifyPropertyChanged("Saturday");
      }
    }

    public bool Sunday
    {
      get { return sunday; }
      set
      {
        sunday = value;
        HasChanged = true;
        NotifyPropertyChanged("Sunday");
      }
    }

    public bool IssueConfNotification
    {
      get { return issueConfNotification; }
      set
      {
        issueConfNotification = value;
        HasChanged = true;
        NotifyPropertyChanged("IssueConfNotification");
      }
    }

    public uint ProcessId
    {
      get { return processId; }
      set
      {
        processId = value;
        HasChanged = true;
        NotifyPropertyChanged("ProcessId");
      }
    }

    public bool ToFault
    {
      get { return toFault; }
      set
      {
        toFault = value;
        HasChanged = true;
        NotifyPropertyChanged("ToFault");
      }
    }

    public bool ToNormal
    {
      get { return toNormal; }
      set
      {
        toNormal = value;
        HasChanged = true;
        NotifyPropertyChanged("ToNormal");
      }
    }

    public bool ToOffNormal
    {
      get { return toOffNormal; }
      set
      {
        toOffNormal = value;
        HasChanged = true;
        NotifyPropertyChanged("ToOffNormal");
      }
    }

    /// <summary>
    /// Shown for Key 0, the device recipient; reads RecType, so it needs RecType to be set.
    /// </summary>
    public Visibility DeviceVisibility
    {
      get
      {
        if (RecType.Key == 0)
        {
          return Visibility.Visible;
        }
        return Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Shown for Key 1, the address recipient.
    /// </summary>
    public Visibility AddressVisibility
    {
      get
      {
        if (RecType.Key == 1)
        {
          return Visibility.Visible;
        }
        return Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Set by every property setter; Save writes nothing while it is false and still returns true.
    /// </summary>
    public bool HasChanged { get; set; }

    public bool IsReadOnly { get; set; }

    /// <summary>
    /// Inverse of IsReadOnly for binding to enable flags.
    /// </summary>
    public bool IsEnabled
    {
      get { return !IsReadOnly; }
    }

    /// <summary>
    /// Destination kopie kann nicht gesetzt werden
    /// </summary>
    public BACnetDestination Destination { get; private set; }

    ///<summary>
    /// Speichert die Daten bzw. schreibt die Daten in die Eigenschaft Destination 
    ///</summary>
    /// <returns>false when the address is not whole hex bytes; the address is then not stored</returns>
    public bool Save()
    {
      // Times are written only into FromTime or ToTime objects that already exist; a null time
      // stays null.
      if (HasChanged)
      {
        //Time
        if (Destination.FromTime != null)
        {
          Destination.FromTime.Hour = Hour;
          Destination.FromTime.Minute = Minute;
          Destination.FromTime.Second = Second;
          Destination.FromTime.Hundredths = Hundredth;
        }

        if (Destination.ToTime != null)
        {
          Destination.ToTime.Hour = HourTo;
          Destination.ToTime.Minute = MinuteTo;
          Destination.ToTime.Second = SecondTo;
          Destination.ToTime.Hundredths = HundredthTo;
        }

        // BitArray index 0 is Monday through index 6 Sunday, the same order the constructor reads
        // from ValidDays.
        bool[] dayArray = {Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday};

        Destination.ValidDaysRaw = new BitArray(dayArray);

        Destination.IssueConfNotification = IssueConfNotification;
        Destination.ProcessId = ProcessId;

        // Bit 0 is to-offnormal, bit 1 to-fault and bit 2 to-normal, the BACnet event transition
        // bit order.
        bool[] ary = { ToOffNormal, ToFault, ToNormal };
        Destination.Transitions = new BitArray(ary);


        // Turns the selected Key back into the recipient type, so Key 1 selects RecipientAddress.
        Destination.RecipientType = (eBACnetRecipientType)System.Enum.ToObject(typeof(eBACnetRecipientType), RecType.Key);

        if (Destination.RecipientType == eBACnetRecipientType.RecipientDevice)
        {
          // A device recipient is stored as an object identifier of type Device with the edited
          // instance number.
          var obj = new BACnetObjectId();
          obj.instNumber = InstanceNo;
          obj.type = (BACnetObjectType) eBACnetObjectType.Device;
          Destination.RecipientData = obj;
        }
        else if (Destination.RecipientType == eBACnetRecipientType.RecipientAddress)
        {
          var ad = new BACnetAddress();
          ad.net = NetNo;
          // A null Address gives an empty array, so len becomes 0.
          ad.adr = StringToByteArray(Address);
          if (ad.adr == null)
            return false;
          // The length comes from the parsed bytes, so "0A1B" gives len 2.
          ad.len = (byte) ad.adr.Length;
          Destination.RecipientData = ad;
        }
      }
      return true;
    }

    /// <summary>
    /// Turns a hex string into bytes; null input gives an empty array, unparsable input null.
    /// </summary>
    private static byte[] StringToByteArray(string hex)
    {
      try
      {
        if (hex != null)
        {
          // Reads two hex digits at each even index, so "0A1B" becomes { 0x0A, 0x1B }. An odd
          // length or a non-hex character throws and ends in null below.
          return Enumerable.Range(0, hex.Length)
              .Where(x => x%2 == 0)
              .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
              .ToArray();
        }    
        // Reached only for null input; an empty string also yields an empty array through the
        // empty range above.
        return new byte[0];
      }
      catch (Exception)
      {
        // A FormatException or an odd final single digit both end here, and Save treats null as a
        // failed parse.
        return null;
      }
    }

    /// <summary>
    /// Helper
    /// </summary>
    /// <param name="propertyName"></param>
    private void NotifyPropertyChanged(String propertyName)
    {
      // Raising only when a handler is attached avoids invoking a null delegate before any binding
      // subscribes.
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Helper
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
  }
}
