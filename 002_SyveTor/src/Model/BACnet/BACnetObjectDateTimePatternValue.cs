/*
 * Wraps a library BACnet object of the date-time pattern value type and keeps one property wrapper
 * for each of its six supported properties. InitExistingPropertiesDictionary marks those six ids
 * as present on top of the base set. HandlePropCall takes each incoming property, lets the base
 * class process it, then routes it by id to fill the matching wrapper and raise a change
 * notification. A priority array also marks the present value as commandable and links it to the
 * array wrapper.
 */
using System.Collections.Generic;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
  /// <summary>
  ///   This Class represents a BACnetObject of type Datetime Pattern Value
  /// </summary>
  public class BACnetObjectDateTimePatternValue : BACnetObject
  {
    /// <summary>
    /// The present value and relinquish default both hold date-time values. Each wrapper is created
    /// once and filled in place by HandlePropCall, so anything bound to the getters keeps pointing
    /// at the same instance.
    /// </summary>
    private readonly BACnetPropertyObjectBACnetDateTime _presentValue =
      new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Present_Value);

    private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(PropertyLabel.Event_State);
    private readonly BACnetPropertyObjectBool _isUtc = new BACnetPropertyObjectBool(PropertyLabel.Is_UTC);
    private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
    private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray =
      new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);

    private readonly BACnetPropertyObjectBACnetDateTime _relinquishDefault =
      new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Relinquish_Default);

    public BACnetObjectDateTimePatternValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject,
                                            bool deviceSupportsReadPropMultiple)
      : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
    {
    }

    /// <summary>
    ///   List of all Properties available in this Type of BACnetObject.
    /// </summary>
    private IEnumerable<eBACnetPropertyId> PropertyIds
    {
      // Builds a fresh list on each access, naming the six ids this type adds to whatever the base
      // class registers.
      get
      {
        return new List<eBACnetPropertyId>
                 {
                   eBACnetPropertyId.PresentValue,
                   eBACnetPropertyId.OutOfService,
                   eBACnetPropertyId.EventState,
                   eBACnetPropertyId.PriorityArray,
                   eBACnetPropertyId.RelinquishDefault,
                   eBACnetPropertyId.IsUtc
                 };
      }
    }

    public BACnetPropertyObjectBACnetDateTime PresentValue
    {
      get { return _presentValue; }
    }

    public BACnetPropertyObjectBACnetDateTime RelinquishDefault
    {
      get { return _relinquishDefault; }
    }

    public BACnetPropertyObjectBool IsUtc
    {
      get { return _isUtc; }
    }

    public BACnetPropertyObjectBool OutOfService
    {
      get { return _outOfService; }
    }

    public BACnetPropertyObjectInt EventState
    {
      get { return _eventState; }
    }

    public BACnetPropertyObjectListObjectPriorityArray PriorityArray
    {
      get { return _priorityArray; }
    }

    public override void InitExistingPropertiesDictionary()
    {
      // Base entries are registered first, then each id here is marked as present. The single
      // notification afterwards covers the whole batch.
      base.InitExistingPropertiesDictionary();
      foreach (var id in PropertyIds)
        ExistingProperties.Add(id, true);
      NotifyPropertyChanged("ExistingProperties");
    }


    /// <summary>
    ///   Handles property call for this type
    /// </summary>
    public override void HandlePropCall(BACnetProperty prop)
    {
      // The base class sees the property first. Afterwards only the six ids in the switch are
      // handled here, and any other id falls through with no action.
      base.HandlePropCall(prop);

      switch (prop.PropertyId.EnumValue)
      {
        case eBACnetPropertyId.PresentValue:
          // SetProperties runs before Value is assigned, so the wrapper already carries the raw
          // property, label and owning object when the new value arrives.
          PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj);
          PresentValue.Value = prop.DataToBACnetDateTime;
          // Each notification name matches the public getter name, so bound views refresh the
          // right member.
          NotifyPropertyChanged("PresentValue");
          break;

        case eBACnetPropertyId.RelinquishDefault:
          RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj);
          RelinquishDefault.Value = prop.DataToBACnetDateTime;
          NotifyPropertyChanged("RelinquishDefault");
          break;

        case eBACnetPropertyId.IsUtc:
          IsUtc.SetProperties(prop, PropertyLabel.Is_UTC, Obj);
          IsUtc.Value = prop.DataToBoolean;
          NotifyPropertyChanged("IsUtc");
          break;

        case eBACnetPropertyId.OutOfService:
          OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj);
          OutOfService.Value = prop.DataToBoolean;
          NotifyPropertyChanged("OutOfService");
          break;

        case eBACnetPropertyId.EventState:
          // Event state is stored as an integer and handed to a shared helper rather than decoded
          // here.
          HandleEventStateIntProperty(prop, EventState, Obj);
          break;

        case eBACnetPropertyId.PriorityArray:
          // Receiving a priority array is what marks the present value as commandable. Until this
          // id arrives, that flag is left as set elsewhere.
          PresentValue.IsCommandable = true;
          var priorityArray = prop.DataToPriorityArray;
          var priorityItemsSource = new List<KeyValueObject>();
          // The helper fills priorityItemsSource from the decoded array. The list is then passed
          // to SetProperties as the items source of the editable list.
          GetItemsSourcePriorityArray(priorityItemsSource, priorityArray);

          PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList,
                                      priorityItemsSource);
          PriorityArray.Value = priorityArray;
          // The priority array keeps a reference to the same present value wrapper that the
          // PresentValue case fills.
          PriorityArray.PresentValue = PresentValue;
          PriorityArray.UsePattern = true;
          PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo>
                                               {
                                                 new DataGridColumInfo
                                                   {
                                                     // Both columns are read-only and bind to the Key and
                                                     // Value members of each item in the items source,
                                                     // with headers taken from the string resources.
                                                     PropertyName = "Key",
                                                     Header = Resources.Prio,
                                                     IsReadOnly = true
                                                   },
                                                 new DataGridColumInfo
                                                   {
                                                     PropertyName = "Value",
                                                     Header = Resources.Wert,
                                                     IsReadOnly = true
                                                   }
                                               };
          NotifyPropertyChanged("PriorityArray");
          break;
      }
    }
  }
}
