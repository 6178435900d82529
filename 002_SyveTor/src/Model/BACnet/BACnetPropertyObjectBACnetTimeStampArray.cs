/*
 * Wraps a BACnet timestamp-array property and exposes three text parts of its EPICs string as
 * OffNormal, Fault and Normal. SplitEpicsString cuts those parts out of EPICs and assigns them
 * through the setters, so each assignment raises PropertyChanged and bound views refresh.
 */
using System;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace SyveTor.Model.BACnet
{
    public class BACnetPropertyObjectBACnetTimeStampArray : BACnetPropertyObject, INotifyPropertyChanged
    {
        #region --Properties--

        public BACnetTimeStamp[] Value { set; get; }

        string m_offNormal;
        string m_fault;
        string m_normal;
 

        #endregion //--Properties--

        public event PropertyChangedEventHandler PropertyChanged;

        public BACnetPropertyObjectBACnetTimeStampArray(string caption)
            : base (caption)
        {

        }

        public override string ValueAsString
        {
            get
            {
                return GetTextForValue(Value);
            }
        }

        public string OffNormal
        {
            get { return m_offNormal; }
            set { m_offNormal = value; NotifyPropertyChanged("OffNormal"); }
        }

        public string Fault
        {
            get { return m_fault; }
            set { m_fault = value; NotifyPropertyChanged("Fault"); }

        }

        public string Normal
        {
            get { return m_normal; }
            set { m_normal = value; NotifyPropertyChanged("Normal"); }
        }

 

        /// <summary>
        /// Does nothing unless EPICs is non-empty and holds at least three '[', the last one after
        /// the second; otherwise the three properties keep their values.
        /// </summary>
        public void SplitEpicsString()
        {
            if (!string.IsNullOrEmpty(EPICs))
            {
                int lowLimitindex = EPICs.IndexOf('[');
                int highLimitindex = EPICs.IndexOf('[', lowLimitindex + 1);
                int endIndex = EPICs.LastIndexOf('[');
                if ((lowLimitindex != -1) && (highLimitindex != -1) && (endIndex != -1) && (endIndex > highLimitindex))
                {
                    // Each part starts four characters past its '[' and stops one character before
                    // the next '['; with '[' at 0, 20 and 40, OffNormal is the 15 characters from
                    // index 4.
                    int lenLow = highLimitindex - lowLimitindex - 4 - 1;
                    OffNormal = EPICs.Substring(lowLimitindex + 4, lenLow);

                    int lenHigh = endIndex - highLimitindex - 4 - 1;
                    Fault = EPICs.Substring(highLimitindex + 4, lenHigh);

                    // The last part runs from four characters past the last '[' up to just before
                    // the final ')'.
                    int lenEnd = ((EPICs.LastIndexOf(')') - (endIndex + 4)));
                    Normal = EPICs.Substring(endIndex + 4, lenEnd);
                }
            }
        }


        protected void NotifyPropertyChanged(String name)
        {
            // Copying to a local keeps the null check and the call on the same delegate if a
            // handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }

        }


    }
}
