using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.Tools;
using SyveTor.Tools.ObservableCollectionMt;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller
{
    /// <summary>
    /// Base of the detail view controllers. Edits are only staged here, keyed by their property
    /// object, until the send dialog writes them; the getters of the subclasses read a staged edit
    /// before the value read from the device.
    /// </summary>
    public class DetailViewController : INotifyPropertyChanged
    {
        #region Overridables

        /// <summary>
        /// Detaches what the controller attached; the base drops the staged edits.
        /// </summary>
        public virtual void Cleanup()
        {
            FlushChangedValuesLists();
        }

        /// <summary>
        /// Reads the shown data again; the base has nothing to read.
        /// </summary>
        public virtual void RefreshData()
        {
        }

        /// <summary>
        /// Reads the given proprietary properties; the base has no object to read from.
        /// </summary>
        public virtual void ReadProprietaryProperties(List<int> propertyIds, BackgroundWorker bw)
        {
        }

        /// <summary>
        /// Time of the last read. Subclasses keep it on the object they show.
        /// </summary>
        public virtual DateTime DataLoadedTimeStamp { get; set; }

        /// <summary>
        /// The object that the staged edits are written to; null when nothing can be written.
        /// </summary>
        public virtual IBacNetWritable WritableObject
        {
            get { return null; }
        }

        #endregion Overridables

        #region Changed values

        private readonly Dictionary<BACnetPropertyObject, ChangedValue> _changedValues = new Dictionary<BACnetPropertyObject, ChangedValue>();

        /// <summary>
        /// The staged edits, keyed by the property object they are written to.
        /// </summary>
        public Dictionary<BACnetPropertyObject, ChangedValue> ChangedValues
        {
            get { return _changedValues; }
        }

        public int ChangedValueCount
        {
            get { return _changedValues.Count; }
        }

        /// <summary>
        /// True while the send dialog writes the staged edits.
        /// </summary>
        public bool IsSending { get; internal set; }

        /// <summary>
        /// Stages a new value for the property, replacing an earlier edit of it. A value equal to
        /// the device's is still staged, so that it is written again (a priority change alone).
        /// A null value writes NULL, which relinquishes a priority slot.
        /// </summary>
        public void AddChangedValue(BACnetPropertyObject prop, object value)
        {
            if (prop == null)
            {
                return;
            }
            bool isNew = !_changedValues.ContainsKey(prop);
            _changedValues[prop] = new ChangedValue { PropertyId = prop.PropertyId.GetValueOrDefault(), NewValue = value };
            if (isNew && ChangedValuePropertyObjectAdded != null)
            {
                ChangedValuePropertyObjectAdded(this, new PropertyChangedEventArgs(prop.Caption));
            }
            NotifyPropertyChanged("ChangedValues");
        }

        /// <summary>
        /// Drops the staged edit of one property, e.g. once it has been written.
        /// </summary>
        internal void RemoveChangedValue(BACnetPropertyObject prop)
        {
            if (prop == null || !_changedValues.Remove(prop))
            {
                return;
            }
            if (ChangedValuePropertyObjectRemoved != null)
            {
                ChangedValuePropertyObjectRemoved(this, new PropertyChangedEventArgs(prop.Caption));
            }
            NotifyPropertyChanged("ChangedValues");
        }

        /// <summary>
        /// Drops every staged edit.
        /// </summary>
        public void FlushChangedValuesLists()
        {
            foreach (var prop in _changedValues.Keys.ToList())
            {
                RemoveChangedValue(prop);
            }
        }

        /// <summary>
        /// True when an edit of the property is staged as a T; a staged null counts for reference
        /// types only, so a relinquished value type shows the device's value.
        /// </summary>
        private bool TryGetChangedValue<T>(BACnetPropertyObject prop, out T value)
        {
            value = default(T);
            ChangedValue changedValue;
            if (prop == null || !_changedValues.TryGetValue(prop, out changedValue))
            {
                return false;
            }
            if (changedValue.NewValue is T)
            {
                value = (T)changedValue.NewValue;
                return true;
            }
            return changedValue.NewValue == null && default(T) == null;
        }

        public bool TryGetChangedValueUInt(BACnetPropertyObject prop, out uint value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueInt(BACnetPropertyObject prop, out int value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueUShort(BACnetPropertyObject prop, out ushort value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueByte(BACnetPropertyObject prop, out byte value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueBool(BACnetPropertyObject prop, out bool value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueFloat(BACnetPropertyObject prop, out float value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueDouble(BACnetPropertyObject prop, out double value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueString(BACnetPropertyObject prop, out string value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueBitArray(BACnetPropertyObject prop, out BitArray value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueListObject(BACnetPropertyObject prop, out List<object> value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueListUInt(BACnetPropertyObject prop, out List<uint> value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueListString(BACnetPropertyObject prop, out List<string> value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueBACnetDate(BACnetPropertyObject prop, out BACnetDate value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueBACnetTime(BACnetPropertyObject prop, out BACnetTime value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueBACnetDateTime(BACnetPropertyObject prop, out BACnetDateTime value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueBACnetDateRange(BACnetPropertyObject prop, out BACnetDateRange value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueBACnetObjectId(BACnetPropertyObject prop, out BACnetObjectId value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueBACnetWeeklySchedule(BACnetPropertyObject prop, out BACnetWeeklySchedule value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueBACnetExceptionSchedule(BACnetPropertyObject prop, out BACnetExceptionSchedule value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueListCalendarEntry(BACnetPropertyObject prop, out List<BACnetCalendarEntry> value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueListDevObjPropReference(BACnetPropertyObject prop, out List<BACnetDevObjPropReference> value) { return TryGetChangedValue(prop, out value); }
        public bool TryGetChangedValueDestinations(BACnetPropertyObject prop, out List<BACnetDestination> value) { return TryGetChangedValue(prop, out value); }

        /// <summary>
        /// Raised with the caption of a property whose first edit was staged; views set its label
        /// bold.
        /// </summary>
        public event PropertyChangedEventHandler ChangedValuePropertyObjectAdded;

        /// <summary>
        /// Raised with the caption of a property whose staged edit was dropped.
        /// </summary>
        public event PropertyChangedEventHandler ChangedValuePropertyObjectRemoved;

        #endregion Changed values

        #region Proprietary properties

        private ObservableCollectionMt<ProprietaryPropertyItem> _proprietaryProperties;

        /// <summary>
        /// The proprietary properties of the shown object, one item per property id.
        /// </summary>
        public ObservableCollectionMt<ProprietaryPropertyItem> ProprietaryProperties
        {
            get { return _proprietaryProperties ?? (_proprietaryProperties = new ObservableCollectionMt<ProprietaryPropertyItem>()); }
        }

        public void AddOrReplaceProprietaryProperty(uint propertyId, BACnetPropertyObject property)
        {
            var item = ProprietaryProperties.FirstOrDefault(p => p.PropertyId == propertyId);
            if (item != null)
            {
                item.BaseProperty = property;
            }
            else
            {
                ProprietaryProperties.Add(new ProprietaryPropertyItem(property));
            }
            NotifyPropertyChanged("ProprietaryProperties");
        }

        /// <summary>
        /// Follows the object's dictionary of proprietary properties, whose items are
        /// KeyValuePair&lt;uint, BACnetPropertyObject&gt;.
        /// </summary>
        protected void OnInstanceProprietaryPropertiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ProprietaryProperties.Clear();
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (KeyValuePair<uint, BACnetPropertyObject> pair in e.OldItems)
                {
                    var item = ProprietaryProperties.FirstOrDefault(p => p.PropertyId == pair.Key);
                    if (item != null)
                    {
                        ProprietaryProperties.Remove(item);
                    }
                }
            }
            else if (e.NewItems != null)
            {
                foreach (KeyValuePair<uint, BACnetPropertyObject> pair in e.NewItems)
                {
                    AddOrReplaceProprietaryProperty(pair.Key, pair.Value);
                }
            }
            NotifyPropertyChanged("ProprietaryProperties");
        }

        #endregion Proprietary properties

        #region Notifications

        /// <summary>
        /// Raised once the data of a refresh has been read.
        /// </summary>
        public event Action RefreshedDataAction;

        /// <summary>
        /// Raised with this controller as sender for errors that concern the shown object.
        /// </summary>
        public event EventHandler<BACnetErrorReportEventArgs> ErrorReport;

        protected void NotifyDataRefreshed()
        {
            var handler = RefreshedDataAction;
            if (handler != null)
            {
                handler();
            }
        }

        protected void NotifyBacNetError(BACnetErrorReportEventArgs e)
        {
            UIHelper.DispatchMulticastDelegate(this, ErrorReport, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string name)
        {
            UIHelper.DispatchPropertyChangedEvent(this, PropertyChanged, name);
        }

        #endregion Notifications
    }
}
