/*
 * Wraps a BACnetDestination so a grid can show it as a set of read-only text properties. The
 * constructor stores a copy built by CopyDestination, and every display property formats that held
 * Destination fresh on each read. NotifyAll raises PropertyChanged for each display property by
 * name, so a bound view re-reads them after Destination is changed or replaced.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using SolreZo.BACnet.BACnetBaseLibrary;


namespace SyveTor.Model
{
    /// <summary>
    /// A BACnetDestination Adapter for BACnetDestinations in the Grid
    /// </summary>
    public class BACnetDestinationDisplay : INotifyPropertyChanged
    {
        /// <summary>
        /// The local embedded BACnetDestination
        /// </summary>
        public BACnetDestination Destination { get; set; }

        #region Constructors

        /// <summary>
        /// Instantiates a new BACnetDestinationDisplay object from a BACnetDestination object.
        /// </summary>
        /// <param name="dest"></param>
        public BACnetDestinationDisplay(BACnetDestination dest)
        {
            // Keeps a rebuilt copy rather than dest itself, so edits made through Destination to
            // the rebuilt times, bit arrays and recipient data do not touch the caller's object.
            Destination = CopyDestination(dest);
        }

        #endregion Constructors

        /// <summary>
        /// Builds a new BACnetDestination field by field. Times and bit arrays become new objects
        /// and scalars are assigned directly. Recipient data is copied only when its runtime type
        /// matches RecipientType; otherwise RecipientData keeps the new object's default. The
        /// source's FromTime, ToTime, Transitions and ValidDaysRaw must be non-null.
        /// </summary>
        public static BACnetDestination CopyDestination(BACnetDestination destinationToCopy)
        {
            BACnetDestination retValue = new BACnetDestination();
            retValue.FromTime = new BACnetTime
            {
                Hour = destinationToCopy.FromTime.Hour,
                Hundredths = destinationToCopy.FromTime.Hundredths,
                Minute = destinationToCopy.FromTime.Minute,
                Second = destinationToCopy.FromTime.Second
            };
            retValue.ToTime = new BACnetTime
            {
                Hour = destinationToCopy.ToTime.Hour,
                Hundredths = destinationToCopy.ToTime.Hundredths,
                Minute = destinationToCopy.ToTime.Minute,
                Second = destinationToCopy.ToTime.Second
            };
            retValue.IssueConfNotification = destinationToCopy.IssueConfNotification;
            retValue.ProcessId = destinationToCopy.ProcessId;
            retValue.RecipientType = destinationToCopy.RecipientType;
            // Sizes a byte buffer by rounding the bit count up to whole bytes, which
            // BitArray.CopyTo needs. For example, 3 transition bits give (3+7)/8 = 1 byte, 7 day
            // bits give 1 byte, and 9 bits would give 2.
            var bytes = new byte[(destinationToCopy.Transitions.Length + 7) / 8];
            destinationToCopy.Transitions.CopyTo(bytes, 0);
            // new BitArray(bytes) holds bytes.Length*8 bits, so Length is trimmed back to the
            // source count; for example, 8 bits are cut back to 3.
            retValue.Transitions = new BitArray(bytes) { Length = destinationToCopy.Transitions.Length };
            bytes = new byte[(destinationToCopy.ValidDaysRaw.Length + 7) / 8];
            destinationToCopy.ValidDaysRaw.CopyTo(bytes, 0);
            retValue.ValidDaysRaw = new BitArray(bytes) { Length = destinationToCopy.ValidDaysRaw.Length };

            // A device recipient gets a fresh BACnetObjectId carrying the same instance number and
            // type.
            if (destinationToCopy.RecipientType == eBACnetRecipientType.RecipientDevice &&
                destinationToCopy.RecipientData is BACnetObjectId)
            {
                BACnetObjectId objId = (BACnetObjectId)destinationToCopy.RecipientData;
                var retOId = new BACnetObjectId { instNumber = objId.instNumber, type = objId.type };
                retValue.RecipientData = retOId;
            }

            if (destinationToCopy.RecipientType == eBACnetRecipientType.RecipientAddress &&
                destinationToCopy.RecipientData is BACnetAddress)
            {
                var address = (BACnetAddress)destinationToCopy.RecipientData;
                // An address recipient copies net and len, and the adr bytes are duplicated into a
                // new array so the copy does not share the source's array.
                var retAddress = new BACnetAddress { net = address.net, len = address.len };
                bytes = new byte[address.adr.Length];
                address.adr.CopyTo(bytes, 0);
                retAddress.adr = bytes;
                retValue.RecipientData = retAddress;
            }

            return retValue;
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises one change notification per display property. Each string must match a property
        /// name for its binding to refresh, and any display property added later needs its name
        /// added here.
        /// </summary>
        public void NotifyAll()
        {
            NotifyPropertyChanged("FromTime");
            NotifyPropertyChanged("ToTime");
            NotifyPropertyChanged("ValidDays");
            NotifyPropertyChanged("RecType");
            NotifyPropertyChanged("Recipient");
            NotifyPropertyChanged("ProcessId");
            NotifyPropertyChanged("IssueConfNotification");
            NotifyPropertyChanged("Transitions");
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Members

        #region Properties

        /// <summary>
        /// Formatted through TimeToString on every read; the result is not cached.
        /// </summary>
        public string FromTime
        {
            get
            { return Destination.FromTime.TimeToString(); }
        }

        public string ToTime
        {
            get
            { return Destination.ToTime.TimeToString(); }
        }

        /// <summary>
        /// Joins the resource-table abbreviations of the days marked true in ValidDays with commas,
        /// in the order the collection enumerates them. For example, Monday and Friday set give the
        /// Mo text, a comma, then the Fr text. If no day is set, the result is an empty string.
        /// </summary>
        public string ValidDays
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                var validDays = Destination.ValidDays;
                foreach (var v in validDays)
                {
                    if (v.Value)
                    {
                        switch (v.Key)
                        {
                            case DayOfWeek.Monday:
                                sb.Append(StringTables.Resources.Mo + ",");
                                break;
                            case DayOfWeek.Tuesday:
                                sb.Append(StringTables.Resources.Tu + ",");
                                break;
                            case DayOfWeek.Wednesday:
                                sb.Append(StringTables.Resources.We + ",");
                                break;
                            case DayOfWeek.Thursday:
                                sb.Append(StringTables.Resources.Th + ",");
                                break;
                            case DayOfWeek.Friday:
                                sb.Append(StringTables.Resources.Fr + ",");
                                break;
                            case DayOfWeek.Saturday:
                                sb.Append(StringTables.Resources.Sa + ",");
                                break;
                            case DayOfWeek.Sunday:
                                sb.Append(StringTables.Resources.Su + ",");
                                break;
                            default:
                                break;
                        }
                    }
                }
                //remove the last char if the string isn't empty
                if (sb.ToString().Length > 0)
                {
                    // Drops the comma left after the last appended day.
                    sb.Remove(sb.ToString().Length - 1, 1);
                }
                return sb.ToString();

            }
        }

        /// <summary>
        /// Gives a short label for the recipient kind; any RecipientType other than device or
        /// address gives an empty string.
        /// </summary>
        public string RecType
        {
            get
            {
                if (Destination.RecipientType == eBACnetRecipientType.RecipientDevice)
                {
                    return "device";
                }
                else if (Destination.RecipientType == eBACnetRecipientType.RecipientAddress)
                {
                    return "MAC-adr";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// A device recipient shows only its instance number. An address recipient shows the
        /// network number in parentheses, then the MAC bytes as uppercase hex with no separators.
        /// For example, net 5 with adr {0x0A, 0x01} gives "(5) 0A01". The result is empty when
        /// RecipientType and the data type do not match.
        /// </summary>
        public string Recipient
        {
            get
            {
                string retVal = string.Empty;
                if (Destination.RecipientType == eBACnetRecipientType.RecipientDevice
                    && Destination.RecipientData is BACnetObjectId)
                {
                    BACnetObjectId recipientobjId = (BACnetObjectId)Destination.RecipientData;
                    retVal = recipientobjId.instNumber.ToString();
                }
                else if (Destination.RecipientType == eBACnetRecipientType.RecipientAddress
                        && Destination.RecipientData is BACnetAddress)
                {
                    BACnetAddress recipientAdr = (BACnetAddress)Destination.RecipientData;
                    string address = BitConverter.ToString(recipientAdr.adr);
                    // BitConverter.ToString joins bytes with dashes, as in "0A-01"; removing them
                    // leaves "0A01".
                    address = address.Replace("-", "");
                    retVal = string.Format("({0}) {1}", recipientAdr.net.ToString(), address);
                }
                return retVal;
            }
        }

        public string ProcessId
        {
            get
            { return Destination.ProcessId.ToString(); }
        }

        public string IssueConfNotification
        {
            // A bool's ToString, so the column reads "True" or "False".
            get
            { return Destination.IssueConfNotification.ToString(); }
        }

        public string Transitions
        {
            get
            {
                string retVal = string.Empty;
                // Builds three flag letters in the fixed order to-offnormal, to-fault, to-normal,
                // using T for set and F for clear; for example, only ToFault set gives "FTF".
                retVal = Destination.ToOffNormal ? "T" : "F";
                retVal += Destination.ToFault ? "T" : "F";
                retVal += Destination.ToNormal ? "T" : "F";
                return retVal;
            }
        }
        #endregion Properties
    }
}
